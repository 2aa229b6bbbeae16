using UnityEngine;

/// <summary>
/// The talking lips: they move while a line types.
/// </summary>
public class LipControl : MonoBehaviour
{
    public Animator lipAnim;

    public void StartAnim()
    {
        lipAnim.enabled = true;
        lipAnim.Play("Talk");
    }

    public void StopAnimation()
    {
        lipAnim.Play("Idle");
    }
}
