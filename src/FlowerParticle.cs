using UnityEngine;

/// <summary>
/// The flowers that burst when a level is finished.
/// </summary>
public class FlowerParticle : MonoBehaviour
{
    public void PlayFlowerParticle()
    {
        GetComponent<ParticleSystem>().Play();
    }
}
