using UnityEngine;

/// <summary>
/// Carried by a prop slot or a reward button: the item's id, whether it may be dragged, the button
/// it stands for and the linked object (a slot's reward button, a reward button's slot).
/// </summary>
public class ObjManager : MonoBehaviour
{
    public int myID;
    public bool isDragable = true;
    public GameObject btn;
    public GameObject[] myParts;
}
