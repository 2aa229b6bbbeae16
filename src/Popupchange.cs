using UnityEngine;
using ExtensionMethod;

/// <summary>
/// The speech popups of a conversation: each line shows the popup of the character whose turn
/// it is, in turn.
/// </summary>
public class Popupchange : MonoBehaviour
{
    public GameObject[] popups;
    int charID;

    public void checkCharacter()
    {
        popups.Active(false);
        popups[charID].SetActive(true);
        charID = (charID + 1) % popups.Length;
    }
}
