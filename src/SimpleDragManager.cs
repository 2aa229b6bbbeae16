/*
 * Runs drag-and-drop steps in several variants that share one set of state: a sprite copy drag
 * onto the matching target (BeginDrag, EndDrag), drags into the first free slot of one of four
 * groups (BeginDragGroup, EndDragGroup), drops onto a model or a mouth (EndDragModel,
 * EndDragFeed), and moving the real object onto the model (BeginDragObj, DragObj,
 * EndDragModelObj). A Begin method must run before Drag and the matching End method, because the
 * End methods read curObj, curId and the runObj position that Begin sets up. Successful drops play
 * the reward particle and the reveal sound through settingMngr, and finishing a step invokes
 * OnComplete.
 */
using UnityEngine;
using ExtensionMethod;
using UnityEngine.Events;
using UnityEngine.UI;

public class SimpleDragManager : MonoBehaviour{

    public SettingsManager settingMngr;
    
    public GameObject arrow, hand, runObj, dragObjsParent, dragObjsEndparent, model, mouth, animFood;
    public ParticleSystem rewP;
    public int stepId;

    public float hitValue;

    public string levelMode, stepMode;

    /// <summary>
    /// endObjs is indexed by the id parsed from a dragged object's name, so target i must belong to
    /// the object named i.
    /// </summary>
    public GameObject[] endObjs, dragObjs;
    public GameObject[] group0EndObjs, group1EndObjs, group2EndObjs, group3EndObjs;

    /// <summary>
    /// One placed flag per slot of each group; these are rebuilt in Start and cleared in StartDrag.
    /// </summary>
    public bool[] isGroup0ObjPlaced, isGroup1ObjPlaced, isGroup2ObjPlaced, isGroup3ObjPlaced;
    int curId, curGId, count, dragObjsCount;
    public int charID, curFoodId;
    bool isEating;

    float dist;

    Vector3 startPos;
    Sprite curSpr;
    GameObject curObj;

    /// <summary>
    /// curGroupEndObjs refers to the chosen group's own array, while isCurGroupObjPlaced is a
    /// separate copy of its flags, so EndDragGroup has to write both.
    /// </summary>
    GameObject[] curGroupEndObjs;
    bool[] isCurGroupObjPlaced;
    
    public UnityEvent OnComplete;
    void Start() {
        isGroup0ObjPlaced = new bool[group0EndObjs.Length];
        isGroup1ObjPlaced = new bool[group1EndObjs.Length];
        isGroup2ObjPlaced = new bool[group2EndObjs.Length];
        isGroup3ObjPlaced = new bool[group3EndObjs.Length];
        if (dragObjsParent != null) {
            // dragObjs is rebuilt from the children of dragObjsParent, replacing any array
            // assigned in the Inspector.
            dragObjsCount = dragObjsParent.transform.childCount;
            dragObjs = new GameObject[dragObjsCount];
            dragObjs.getObjectsFromGroup(dragObjsParent);
        }
    }

    
    void Update() {
        
    }

    void DoHandAnim() {
        // The hint hand animates from the first draggable to the first target, so both arrays must
        // be non-empty when StartDrag runs.
        hand.arrowhandAnim(dragObjs[0], endObjs[0], 1);
    }    

    public void StartDrag() {
        gameObject.SetActive(true);
        gameObject.VisibleObj(true);
        DoHandAnim();
        for (int i = 0; i < dragObjsCount; i++) {
            dragObjs[i].VisibleObj(true);
            dragObjs[i].SetActive(true);
        }
        for (int i = 0; i < endObjs.Length; i++) {
            endObjs[i].SetColor(Color.white);
        }

        // Every group slot is reset to white and unplaced so the step can be replayed from
        // scratch.
        for (int i = 0; i < group0EndObjs.Length; i++) {
            group0EndObjs[i].SetColor(Color.white);
            isGroup0ObjPlaced[i] = false;
        }
        for (int i = 0; i < group1EndObjs.Length; i++) {
            group1EndObjs[i].SetColor(Color.white);
            isGroup1ObjPlaced[i] = false;
        }
        for (int i = 0; i < group2EndObjs.Length; i++) {
            group2EndObjs[i].SetColor(Color.white);
            isGroup2ObjPlaced[i] = false;
        }
        for (int i = 0; i < group3EndObjs.Length; i++) {
            group3EndObjs[i].SetColor(Color.white);
            isGroup3ObjPlaced[i] = false;
        }
    }

    public void BeginDrag(GameObject obj) {
        hand.HideHand();
        curObj = obj;
        // The original is hidden rather than moved; runObj copies its rotation, scale and sprite
        // and follows the pointer instead, and a miss sets alpha back to 1.
        curObj.setAlpha(0);
        curSpr = obj.GetSprite();
        if (curObj.NameCheck()) {
            // When the name check fails, curId keeps the value from the previous drag.
            curId = int.Parse(obj.name);
        }
        startPos = obj.transform.position;
        runObj.SetRotation(obj);
        runObj.SetScale(obj);
        runObj.SetSprite(curSpr, 100, true);
        runObj.SetActive(true);
    }
    public void BeginDragGroup(GameObject obj) {
        hand.HideHand();
        curObj = obj;
        curObj.setAlpha(0);
        curSpr = obj.GetSprite();
        // Group items are named id-group, for example "2-1" gives curId 2 and curGId 1 and selects
        // group1EndObjs; a name without a dash or with non-numeric parts throws here.
        curId = int.Parse(obj.name.Split('-')[0]);
        curGId = int.Parse(obj.name.Split('-')[1]);

        // A group id outside 0 to 3 leaves curGroupEndObjs and the flag copy from the previous
        // group drag in place.
        if (curGId == 0) {
            curGroupEndObjs = group0EndObjs;
            isCurGroupObjPlaced = new bool[group0EndObjs.Length];
            for (int i = 0; i < isCurGroupObjPlaced.Length; i++) {
                isCurGroupObjPlaced[i] = isGroup0ObjPlaced[i];
            }
        } else if (curGId == 1) {
            curGroupEndObjs = group1EndObjs;
            isCurGroupObjPlaced = new bool[group1EndObjs.Length];
            for (int i = 0; i < isCurGroupObjPlaced.Length; i++) {
                isCurGroupObjPlaced[i] = isGroup1ObjPlaced[i];
            }
        } else if (curGId == 2) {
            curGroupEndObjs = group2EndObjs;
            isCurGroupObjPlaced = new bool[group2EndObjs.Length];
            for (int i = 0; i < isCurGroupObjPlaced.Length; i++) {
                isCurGroupObjPlaced[i] = isGroup2ObjPlaced[i];
            }
        } else if (curGId == 3) {
            curGroupEndObjs = group3EndObjs;
            isCurGroupObjPlaced = new bool[group3EndObjs.Length];
            for (int i = 0; i < isCurGroupObjPlaced.Length; i++) {
                isCurGroupObjPlaced[i] = isGroup3ObjPlaced[i];
            }
        }

        startPos = obj.transform.position;
        runObj.SetRotation(obj);
        runObj.SetScale(obj);
        runObj.SetSprite(curSpr, 100, true);
        runObj.SetActive(true);
    }
    public void BeginDragObj(GameObject obj) {
        hand.HideHand();

        curObj = obj;
        startPos = obj.transform.position;
        // The real object is moved under dragObjsEndparent while dragged; EndDragModelObj moves it
        // back on a miss.
        if (dragObjsEndparent != null) {
            curObj.transform.SetParent(dragObjsEndparent.transform);
        }

    }
    

    public void Drag() {
        runObj.getMousePosition();
    }
    public void DragObj() {
        curObj.getMousePosition();
    }


    public void EndDrag() {
        // A hit needs a distance below hitValue from runObj to the target with the same id; with
        // hitValue 1, a distance of 0.6 counts and 1.2 does not.
        dist = runObj.getDistance(endObjs[curId]);
        if (dist < hitValue) {
            HitActivity();
        } else {
            curObj.setAlpha(1);
        }
        // runObj is hidden after both a hit and a miss.
        runObj.SetActive(false);
    }

    void HitActivity() {
        curObj.SetActive(false);
        endObjs[curId].SetActive(true);
        rewP.gameObject.SetPosition(endObjs[curId]);
        EndCheck();
    }
    void EndCheck()
    {
        rewP.Play();
        settingMngr.RevealSnd();
        count++;

        print(endObjs.Length + group0EndObjs.Length + group1EndObjs.Length + group2EndObjs.Length + group3EndObjs.Length );

        // Completion needs one EndCheck per slot across endObjs and all four groups: with 3 end
        // objects and 2 slots in group0, the fifth successful drop resets count and ends the
        // level. EndDragModel and EndDragFeed raise count without reaching this check.
        if (count >= endObjs.Length + group0EndObjs.Length + group1EndObjs.Length + group2EndObjs.Length + group3EndObjs.Length)
        {
            count = 0;
            EndLevelActivity();
        }

    }

    public void EndDragGroup() {
        bool found = false;
        // Takes the first unplaced slot within range; the break stops one drop from filling two
        // overlapping slots.
        for (int i = 0; i < curGroupEndObjs.Length; i++) {
            dist = runObj.getDistance(curGroupEndObjs[i]);
            if (dist < hitValue && !isCurGroupObjPlaced[i]) {
                
                found = true;
                isCurGroupObjPlaced[i] = true;
                if (curGId == 0) {
                    isGroup0ObjPlaced[i] = true;
                } else if (curGId == 1) {
                    isGroup1ObjPlaced[i] = true;
                } else if (curGId == 2) {
                    isGroup2ObjPlaced[i] = true;
                } else if (curGId == 3) {
                    isGroup3ObjPlaced[i] = true;
                }
                curObj.SetActive(false);
                curGroupEndObjs[i].popUp(0, 1, 0.7f);
                curGroupEndObjs[i].SetActive(true);
                rewP.gameObject.SetPosition(curGroupEndObjs[i]);
                 
                EndCheck();
                break;
            }
        }
        if (!found) {
            curObj.setAlpha(1);
        }
        
        runObj.SetActive(false);
    }
    public void EndDragModel() {
        dist = runObj.getDistance(model);
        if (dist < hitValue) {
            
            endObjs[curId].SetActive(true);
            // The drop is counted, but this path never ends the level by itself.
            count++;
            curObj.SetActive(false);
            rewP.gameObject.SetPosition(model);
            rewP.Play();
            settingMngr.RevealSnd();
        } else {
            curObj.setAlpha(1);
        }
        runObj.SetActive(false);
    }

    public void EndDragFeed() {
        dist = runObj.getDistance(mouth);
        // Only the item whose id equals curFoodId is accepted, and not while the previous bite is
        // still animating.
        if (dist < hitValue && curId == curFoodId && !isEating) {
            isEating = true;
            count++;
            curObj.SetActive(false);

            animFood.SetSprite(curSpr, 100, true);
            animFood.SetPosition(mouth);
            animFood.SetScale(1, 1, 1);
            animFood.SetActive(true);
            // animFood is shrunk from full size, and scaleTo is passed this object and the name
            // FeedEndCheck.
            animFood.scaleTo(0, 0, 0, 5, gameObject, "FeedEndCheck");
            rewP.gameObject.SetPosition(mouth);
            rewP.Play();
            settingMngr.RevealSnd();
        } else {
            curObj.setAlpha(1);
        }
        runObj.SetActive(false);
    }
    public void FeedEndCheck() {
        // Clearing isEating lets another correct drop be fed; completion is reported through
        // OnComplete.
        isEating = false;
        animFood.SetActive(false);
        OnComplete.Invoke();
    }

    public void EndDragModelObj() {
        // Measures the real dragged object instead of runObj, because BeginDragObj does not set up
        // runObj.
        dist = curObj.getDistance(model);
        if (dist < hitValue) {
            count++;
      
            curObj.SetPosition(model);
            curObj.SetActive(true);

            rewP.gameObject.SetPosition(model);
            rewP.Play();
            settingMngr.RevealSnd();
            // A single hit on the model finishes the level.
            EndLevelActivity();
        } else {
            if (dragObjsParent != null) {
                curObj.transform.SetParent(dragObjsParent.transform);
            }
            // On a miss the object goes back to its original parent and its drag start position.
            curObj.SetPosition(startPos);
        }
    }

    void EndLevelActivity() {
        DoInvoke();
    }
    void DoInvoke() {
        // This object is hidden before the OnComplete listeners run.
        gameObject.VisibleObj(false);
        OnComplete.Invoke();
    }
}
