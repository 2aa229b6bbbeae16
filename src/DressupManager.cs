/*
 * Runs a drag-and-drop dress-up or cake-decoration level. Panel 2 picks a model part, panel 3
 * lists prop buttons for it, and dropping a prop close enough to that part swaps the part's
 * sprite. StartDressup (run from Start when defaultStart is set) builds the slot and reward-button
 * pools, fills in missing panel 3 sprites and loads reward unlocks from PlayerPrefs.
 * ShowPanel3Props then refills the slots through SetPanel3PropsSprites, RewardCheck and DragCheck,
 * in that order. BeginDrag must come before OnDrag and EndDrag, since they share curObj,
 * curObjMngr and startPos. Each successful drop marks its part in isPartsCompleted, and once every
 * part is marked the done button appears.
 */
using ExtensionMethod;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class DressupManager : MonoBehaviour
{
    public GameObject model;
    public GameObject panel2;
    public GameObject panel2S;
    public GameObject panel3;
    public GameObject panel3S;
    public GameObject p2BtnUp, p2BtnDown;
    public GameObject p3BtnUp,p3BtnUpS, p3BtnDown, p3BtnDownS;
    public GameObject panel2G1;
    public GameObject panel2G2;
    public GameObject panel2G3;
    public GameObject Panel3PropsParent;
    public GameObject doneBtn;
    public GameObject nextBtn;
    public GameObject extra;
    public GameObject rewardBtnsParent;
    public GameObject videoAdObj;
    public GameObject hAd;
    public GameObject moreBtn;

    public RectTransform panel2Content,panel3Content;

    /// <summary>
    /// Number of sprite slots each part owns in panel3PropsSpr in non-scroll mode; part p's props
    /// start at index p * panel3PropsCount.
    /// </summary>
    public int panel3PropsCount;
    /// <summary>
    /// Offset into panel3PropsImg used when SetPanel3PropsSprites and RewardCheck look up a slot's
    /// ObjManager; the Btns copy, DragCheck and manual layout index from zero instead.
    /// </summary>
    public int tempIndx = 0;
    public float propsGap;
    /// <summary>
    /// Largest world-space distance between a dropped prop and its target part that still counts as
    /// a hit.
    /// </summary>
    public float hitValue;
    /// <summary>
    /// Compared against "Dress" and "CakeDecor" to pick animations and rules, and used as the
    /// PlayerPrefs key prefix for reward unlocks, e.g. "Dress" plus index 2 gives "Dress2".
    /// </summary>
    public string levelMode; 
    public bool isRewardAvailable;
    public bool isRewardTestMode;
    public bool isScrollAvailable;
    public bool defaultStart;
    public bool isSpriteSetMode;
    public bool isSpriteGetMode;
    public bool isPartsHideMode;
    public bool isLastHide;

    public GameObject[] modelParts;
    public GameObject[] modelPartsDummy;
    public GameObject[] popups;
    public Image[] modelPartImgs;
    /// <summary>
    /// One string per part, one digit per panel 3 page giving how many props that page shows; "453"
    /// means pages of 4, 5 and 3 props, so each page holds at most nine.
    /// </summary>
    public string[] p3Groups;

    public ParticleSystem[] particles;
    public float[] propsGaps;
    /// <summary>
    /// Prop ids that start locked; rewardChecks is parallel to it, with 0 meaning locked and 1
    /// unlocked.
    /// </summary>
    public int[] rewardIds;
    public int[] rewardChecks;
    public int[] nonDragableIds;
    /// <summary>
    /// Per-part size passed to CommonManager.SetSprite when AutoButtonPosition is off.
    /// </summary>
    public int[] IndividualPropSize;
    /// <summary>
    /// Parts listed here only swap sprite on a hit; parts in fillPartIds run the fill animation;
    /// all other parts get popUp.
    /// </summary>
    public int[] dressPartIds;
    public int[] fillPartIds;

    /// <summary>
    /// Indexed by prop id, which is also the prop button's name; panel3PropsSpr uses the same ids
    /// for the button image and falls back to these sprites when empty.
    /// </summary>
    public Sprite[] modelPropsSpr;
    public Sprite[] panel3PropsSpr;

    public UnityEvent OnComplete;

    /// <summary>
    /// Recounted from isPartsCompleted on every check.
    /// </summary>
    int noOfPartCompleted;
    int P3PropsCount;
    int p3ContentPropsCount;
    /// <summary>
    /// Current page within p3Groups[curPartID], starting at 0.
    /// </summary>
    int curP3GID;
    int curPartID;
    /// <summary>
    /// Remembered so FillUpdate and HideDummy, which get no part argument, know which part to
    /// update.
    /// </summary>
    int fillPartID;
    int curItemCount;
    int rewardBtnCount;
             
    /// <summary>
    /// World position a draggable prop returns to after every drop.
    /// </summary>
    Vector3 startPos;

    bool isVideoAdAvailable;
    /// <summary>
    /// Cleared during a programmatic content jump so Scroll2 and Scroll3 leave the arrow buttons
    /// alone until EnableScroll runs 0.2 s later.
    /// </summary>
    bool scrollable;
            
    GameObject curObj;
    GameObject curRewardBtn;        
    public GameObject[] rewardBtns;

    /// <summary>
    /// One flag per entry in modelParts; repeated hits on the same part don't count twice.
    /// </summary>
    bool[] isPartsCompleted;

    Image[] panel3PropsImg;

    VideoAdsManager videoAdsMngr;
    ObjManager objMngr;
    ObjManager curObjMngr;    
    SettingsManager settingsMngr;

    /// <summary>
    /// CakeDecor ordering: a hit on part 1 sets isCakePlaced; part 0 sets isCake1Placed only after
    /// that; drops for other parts snap back until both are set.
    /// </summary>
    bool isCakePlaced;
    bool isCake1Placed;

    public bool AutoButtonPosition = true;

    /// <summary>
    /// Caches child counts before StartDressup needs them. The SettingPanel lookup must succeed:
    /// GameObject.Find returns null for a missing or inactive object, and GetComponent would then
    /// throw.
    /// </summary>
    void Start()
    {        
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();

        isPartsCompleted = new bool[modelParts.Length];

        P3PropsCount = Panel3PropsParent.transform.childCount;
        p3ContentPropsCount = panel3Content.transform.childCount;

        panel2.SetActive(false);
        panel2S.SetActive(false);

        panel3.SetActive(false);
        panel3S.SetActive(false);

        if (defaultStart)
        {
            StartDressup();
        }

        // With manual layout, the props parent is reset to its local origin and
        // SetPanel3PropsSprites positions each slot itself.
        if (!AutoButtonPosition)
        {
            Panel3PropsParent.SetLocalPosition(0,0,0);
        }
    }

    /// <summary>
    /// LevelInitiate runs first so the pools exist before rewards are set up.
    /// </summary>
    public void StartDressup() {       
        
        LevelInitiate();              

        if (isRewardAvailable)
        {
            InitiateVideoAds();
            RewardSetup();
        }
    }

    /// <summary>
    /// Turning the ad object off and on again re-runs its OnDisable and OnEnable in Unity, which
    /// restarts it after the manager reference has been cached.
    /// </summary>
    public void InitiateVideoAds() {

        if (videoAdObj != null)
        {
            videoAdsMngr = videoAdObj.GetComponent<VideoAdsManager>();   
            videoAdObj.SetActive(false);
            videoAdObj.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the flag UnlockReward reads to choose between the unlock popup and the failure popup.
    /// </summary>
    public void VideoAdAvailable() { 
        
        isVideoAdAvailable = true;
        print("Video Available");
    }

    /// <summary>
    /// Reads one PlayerPrefs int per reward; a missing key defaults to 0, meaning locked.
    /// </summary>
    void RewardSetup()
    {
        if (isRewardAvailable)
        {
            rewardChecks = new int[rewardIds.Length];

            for (int i = 0; i < rewardChecks.Length; i++)
            {
                rewardChecks[i] = PlayerPrefs.GetInt(levelMode + i, 0);
            }
        }
    }

    /// <summary>
    /// The lock button is stored before anything else because VideoAdComplete, possibly called much
    /// later, unlocks whatever curRewardBtn holds. Test mode skips the popup and unlocks at once.
    /// </summary>
    public void UnlockReward(GameObject obj)
    {
        curRewardBtn = obj;    
        if (isRewardTestMode)
        {
            VideoAdComplete();
        }
        else 
        {
            if (isVideoAdAvailable)
            {
                popups[0].SetActive(true); //AdUnlock Popup
            }
            else
            {
                popups[1].SetActive(true);//OoPs Popup
            }
        }
    }

    /// <summary>
    /// Closes the unlock popup; in test mode the reward is granted straight away, otherwise only if
    /// the ad manager was found by InitiateVideoAds.
    /// </summary>
    public void PlayVideoAds()
    {
        popups[0].SetActive(false); //AdUnlock Popup

        if (isRewardTestMode)
        {
            VideoAdComplete();
        }
        else if (videoAdsMngr != null)
        {                  
                videoAdsMngr.ShowRewardedAd();                
        }
    }

    /// <summary>
    /// Depends on UnlockReward having set curRewardBtn first.
    /// </summary>
    public void VideoAdComplete() {
        RewardUnlock(curRewardBtn);
    }

    /// <summary>
    /// Finds the reward's index by the lock button's id, then records it in memory and in
    /// PlayerPrefs. myParts[0] is the prop button that RewardCheck linked to this lock, so
    /// particles[1] plays there. The lock is renamed, hidden and returned to the pool parent. The
    /// prop becomes draggable, and the links are cleared both ways.
    /// </summary>
    void RewardUnlock(GameObject rewdBtn)
    {
        objMngr = rewdBtn.GetComponent<ObjManager>();
            
        for (int i = 0; i < rewardIds.Length; i++)
        {
            if (objMngr.myID == rewardIds[i])
            {
                rewardChecks[i] = 1;
                PlayerPrefs.SetInt(levelMode + i, 1);               
                break;
            }
        }

        particles[1].transform.position = objMngr.myParts[0].transform.position;
        particles[1].gameObject.SetActive(false);
        particles[1].gameObject.SetActive(true);
        particles[1].Play();
            
        objMngr.btn.name = "Reward-1";
        objMngr.btn.SetActive(false);
        objMngr.btn.transform.SetParent(rewardBtnsParent.transform);

        objMngr.myParts[0].EnableDrag(true);
        // Clears the prop's back-reference to the lock before the lock's own reference is dropped,
        // since the prop is only reachable through it.
        objMngr.myParts[0].GetComponent<ObjManager>().myParts[0] = null;
        objMngr.myParts[0] = null;
        // -1 keeps this pooled button from matching any reward id until RewardCheck reassigns it.
        objMngr.myID = -1;
        settingsMngr.RevealSnd();
    }    
    
    /// <summary>
    /// partID 0 or above selects a part and goes to its first page. -1 moves to the next page and
    /// -2 to the previous one. Any other negative value keeps the current page.
    /// </summary>
    public void ShowPanel3Props(int partID)
    {
        if (partID >= 0)
        {
            curP3GID = 0;
            curPartID = partID;
        }
        else if (partID == -1) { curP3GID++; }
        else if (partID == -2) { curP3GID--; }
        
        // Returns every pooled lock button to its parent and unlinks it, then hides all slots and
        // makes them draggable, so no state from the previous page survives.
        for (int i = 0; i < panel3PropsImg.Length; i++)
        {
            objMngr = panel3PropsImg[i].gameObject.GetComponent<ObjManager>();
            
            if (i < rewardBtns.Length)
            {
                rewardBtns[i].SetActive(false);
                rewardBtns[i].transform.SetParent(rewardBtnsParent.transform);
                rewardBtns[i].GetComponent<ObjManager>().myParts[0] = null;
            }
            objMngr.isDragable = true;
            objMngr.btn.EnableDrag(true);
            objMngr.btn.SetActive(false);
        }

        // Order matters: RewardCheck and DragCheck both match on the myID values that
        // SetPanel3PropsSprites assigns.
        SetPanel3PropsSprites(partID);
        RewardCheck();
        DragCheck();


        if (isScrollAvailable)
        {
            panel3S.SetActive(true);
            panel3S.GetComponent<Animator>().Play("Pane3Anim");
        }
        else
        {
            // Paged mode arrows: on the first page only the down arrow shows; on the last page
            // (index 2 for "453") only the up arrow shows; otherwise both show.
            if (curP3GID == 0)
            {
                p3BtnDown.SetActive(true);
                p3BtnUp.SetActive(false); 
            }
            else if (curP3GID == p3Groups[curPartID].Length-1)
            {
                p3BtnDown.SetActive(false);
                p3BtnUp.SetActive(true);
            }
            else 
            {
                p3BtnDown.SetActive(true);
                p3BtnUp.SetActive(true);
            }

            panel3.SetActive(true);
            if (levelMode == "Dress")
            {
                panel3.GetComponent<Animator>().Play("newpanel3Anim");
            }

            if (levelMode == "CakeDecor")
            {
                panel3.GetComponent<Animator>().Play("Pane3Anim");                
            }
        }

        settingsMngr.BtnClickSnd();
    }

    /// <summary>
    /// Works out how many slots to fill and the first prop id for the current part and page, gives
    /// each slot its sprite, id and name, then adds up the stack height for manual layout.
    /// </summary>
    void SetPanel3PropsSprites(int partID)
    {
        int tempID = 0;       

        if (isScrollAvailable)
        {
            // Scroll mode shows every slot, and each part owns p3ContentPropsCount consecutive
            // ids.
            curItemCount = panel3PropsImg.Length;
            tempID = curPartID * p3ContentPropsCount;

        }
        else 
        {            		
           // Paged mode: the page's digit gives the item count, and the digits of earlier pages
           // give the offset. With panel3PropsCount 12, part 2, "453" and page 1: 5 items, offset
           // 4, first id 24 + 4 = 28, so ids 28 to 32.
           curItemCount = int.Parse(p3Groups[curPartID][curP3GID].ToString());
           int tempCount = 0;
           for (int i = 0; i < curP3GID; i++)
           {
            tempCount = tempCount + int.Parse(p3Groups[curPartID][i].ToString());
           }	
           		
           tempID = curPartID * panel3PropsCount+ tempCount;            
        }
       
        // The first curItemCount slots are handed to CommonManager.SetSpriteG for automatic
        // placement.
        GameObject[] Btns = new GameObject[curItemCount];
        for (int x = 0; x < Btns.Length; x++)
        {
            Btns[x] = panel3PropsImg[x].gameObject;
        }

        // Starts one gap below zero so that n items give the sum of their heights plus n - 1 gaps;
        // three 100-high items with gap 20 give -20 + 3 * 120 = 340.
        float height = -propsGaps[curPartID];

        for (int i = 0; i < curItemCount; i++)
        {
            // Slots whose sprite is null stay hidden.
            if (panel3PropsSpr[tempID + i] != null)
            {
                objMngr = panel3PropsImg[tempIndx + i].gameObject.GetComponent<ObjManager>();
                if (AutoButtonPosition)
                {
                    CommonManager.SetSpriteG(objMngr.btn, panel3PropsSpr[tempID + i], panel3, Panel3PropsParent, Btns);
                }
                else
                {
                    CommonManager.SetSprite(objMngr.btn,panel3PropsSpr[tempID + i],IndividualPropSize[curPartID]);
                }

                objMngr.myID = tempID + i;
                // The name carries the prop id; EndDrag parses it back to pick the model sprite.
                objMngr.btn.name = (tempID + i).ToString();

                height += objMngr.GetComponent<RectTransform>().sizeDelta.y + propsGaps[curPartID];
                
                objMngr.btn.SetActive(true);
            }
        }

            if (AutoButtonPosition)
            {
                CommonManager.checkHeight();
            }
            else //AutoButtonPositioning false
            {
                // Manual layout centres the stack. The first slot's centre goes up by (height -
                // its height) / 2, and each later slot starts from the previous slot's position
                // and moves down by half of both heights plus the gap. With 340 total and 100-high
                // items, the slots land at 120, 0 and -120.
                if (!isScrollAvailable)
                {
                    RectTransform currentRT = null;
                    for (int i = 0; i < curItemCount; i++)
                    {
                        currentRT = panel3PropsImg[i].gameObject.GetComponent<RectTransform>();
                        if (i == 0)
                        {
                            currentRT.anchoredPosition = Vector2.zero;
                            currentRT.anchoredPosition = new Vector2(currentRT.anchoredPosition.x, currentRT.anchoredPosition.y + (height - currentRT.sizeDelta.y) / 2);
                        }
                        else
                        {
                            panel3PropsImg[i].transform.position = panel3PropsImg[i - 1].transform.position;

                            RectTransform prevRT = panel3PropsImg[i - 1].gameObject.GetComponent<RectTransform>();   

                            currentRT.anchoredPosition = new Vector2(currentRT.anchoredPosition.x, currentRT.anchoredPosition.y - ( currentRT.sizeDelta.y + prevRT.sizeDelta.y )/2 - propsGaps[curPartID]);
                        }
                    }
                }
            }
        }

    /// <summary>
    /// For each visible slot whose id is a still-locked reward, the next pooled lock button is
    /// placed over it and linked both ways, and the prop's drag is turned off. The pool must hold
    /// at least as many buttons as locked rewards shown at once, or the rewardBtns index runs past
    /// its end.
    /// </summary>
    void RewardCheck()
    {        
        if (isRewardAvailable)
        {
            rewardBtnCount = 0;
            for (int i = 0; i < curItemCount; i++)
            {
                objMngr = panel3PropsImg[tempIndx + i].gameObject.GetComponent<ObjManager>();

                for (int j = 0; j < rewardIds.Length; j++)
                {
                    if (objMngr.myID == rewardIds[j])
                    {
                        if (rewardChecks[j] == 0)
                        {
                            GameObject obj = rewardBtns[rewardBtnCount];

                            if (isScrollAvailable)
                            {
                               obj.transform.SetParent(panel3Content.transform);                                
                            }
                            else
                            {
                               obj.transform.SetParent(Panel3PropsParent.transform);                                
                            }

                            obj.name = "Reward" + objMngr.myID;                            
                            obj.GetComponent<ObjManager>().myID = objMngr.myID;
                            obj.GetComponent<ObjManager>().myParts[0] = objMngr.btn;
                            obj.SetActive(true);
                            // Last sibling draws on top in Unity UI, so the lock covers the prop.
                            obj.transform.SetAsLastSibling();
                            obj.transform.position = objMngr.btn.transform.position;

                            objMngr.btn.EnableDrag(false);
                            objMngr.myParts[0] = rewardBtns[rewardBtnCount];

                            rewardBtnCount++;
                        }

                        break;
                    }
                }                
            }
        }
    }

    /// <summary>
    /// Marks visible slots whose id is in nonDragableIds as not draggable; drag handlers then
    /// ignore them and only OnClick reacts.
    /// </summary>
    void DragCheck() {

        for (int i = 0; i < nonDragableIds.Length; i++)
        {
            for (int j = 0; j < curItemCount; j++)
            {
                objMngr = panel3PropsImg[j].gameObject.GetComponent<ObjManager>();
                if (objMngr.myID == nonDragableIds[i])
                {
                    objMngr.isDragable = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// CakeDecor switches among three groups and Dress among two; any other n leaves the groups as
    /// they are.
    /// </summary>
    public void ShowPanel2Group(int n)
    {
        if (levelMode == "CakeDecor")//1st Group ->Fruit for Cakedecor 
        {
            if (n == 0)
            {
                panel2G1.SetActive(true);
                panel2G2.SetActive(false);
                panel2G3.SetActive(false);
            }
            else if (n == 1)//2nth Group -> Deco for Cakedecor 
            {
                panel2G1.SetActive(false);
                panel2G2.SetActive(true);
                panel2G3.SetActive(false);
            }
            else if (n == 2)
            {
                panel2G3.SetActive(true);
                panel2G1.SetActive(false);
                panel2G2.SetActive(false);
            }
        }

        if (levelMode == "Dress")
        {
            if (n == 0)
            {

                panel2G1.SetActive(true);
                panel2G2.SetActive(false);
            }
            else if (n == 1)
            {
                panel2G1.SetActive(false);
                panel2G2.SetActive(true);
            }        
        }
        settingsMngr.BtnClickSnd();
    }

    /// <summary>
    /// Jumps the panel 2 content to the top (0) or to an offset of 500 and sets the arrows to
    /// match. scrollable stays off for 0.2 s so scrollbar callbacks caused by the jump don't
    /// overwrite the arrows.
    /// </summary>
    public void ShowPanel2Content(int n)
    {
        scrollable = false;

        if (n == 0)
        {
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x,0);
            p2BtnUp.SetActive(false);
            p2BtnDown.SetActive(true);
        }
        else
        {
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x, 500);
            p2BtnDown.SetActive(false);
            p2BtnUp.SetActive(true);
        }

        Invoke("EnableScroll", 0.2f);
        settingsMngr.BtnClickSnd();
    }

    void EnableScroll()
    {
        scrollable = true;
    }

    /// <summary>
    /// Same as ShowPanel2Content for the scrolling panel 3, with a lower offset of 470.
    /// </summary>
    public void ShowPanel3Content(int n)
    {
        scrollable = false;

        if (n == 0)
        {
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 0);
            p3BtnUpS.SetActive(false);
            p3BtnDownS.SetActive(true);
        }
        else
        {
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x,470);
            p3BtnDownS.SetActive(false);
            p3BtnUpS.SetActive(true);
        }

        Invoke("EnableScroll", 0.2f);
        settingsMngr.BtnClickSnd();
    }

    /// <summary>
    /// Maps the scrollbar value through ValueCheck: 0 hides the up arrow, 2 hides the down arrow,
    /// and a middle value shows both.
    /// </summary>
    public void Scroll2(Scrollbar scrl)
    {
        if (scrollable)
        {
            if (ValueCheck(scrl.value) == 0)
            {
                p2BtnDown.SetActive(true);
                p2BtnUp.SetActive(false);
            }
            else if (ValueCheck(scrl.value) == 2)
            {
                p2BtnDown.SetActive(false);
                p2BtnUp.SetActive(true);
            }
            else
            {
                p2BtnDown.SetActive(true);
                p2BtnUp.SetActive(true);
            }
        }
    }

    public void Scroll3(Scrollbar scrl)
    {
        if (scrollable)
        {
            if (ValueCheck(scrl.value) == 0)
            {
                p3BtnDownS.SetActive(true);
                p3BtnUpS.SetActive(false);
            }
            else if (ValueCheck(scrl.value) == 2)
            {
                p3BtnDownS.SetActive(false);
                p3BtnUpS.SetActive(true);
            }
            else
            {
                p3BtnDownS.SetActive(true);
                p3BtnUpS.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Scrollbar values above 0.7 count as top (0), values below 0.3 as bottom (2), and anything
    /// from 0.3 to 0.7 inclusive as middle (1); for example, 0.5 gives 1.
    /// </summary>
    int ValueCheck(float ft)
    {
        if (ft < 0.3f)
        {
            return 2; //Bottom
        }
        else if (ft > 0.7f)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Stores the object and manager for OnDrag and EndDrag; startPos is only recorded for
    /// draggable objects.
    /// </summary>
    public void BeginDrag(GameObject obj)
    {
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();

        if (curObjMngr.isDragable)
        {
            startPos = obj.transform.position;
        }
    }

    public void OnDrag()
    {
        if (curObjMngr.isDragable)
        {
            curObj.getMousePosition();
        }
    }

    /// <summary>
    /// Scroll mode first puts the button back under panel3Content. A hit needs the drop within
    /// hitValue of modelParts[curPartID], and CakeDecor also enforces its placement order. The prop
    /// always returns to startPos, whether or not it hit.
    /// </summary>
    public void EndDrag()
    {
        if (curObjMngr.isDragable)
        {
            if (isScrollAvailable)
            {
                curObj.transform.SetParent(panel3Content.transform);                
            }

            settingsMngr.StopSounds();
            // The name must be the numeric id SetPanel3PropsSprites gave the slot, or int.Parse
            // throws.
            int tmpID = int.Parse(curObj.name);
            float dist = Vector3.Distance(modelParts[curPartID].transform.position, curObj.transform.position);

            if (levelMode == "CakeDecor")
            {
                if (curPartID == 1)
                {
                    if (dist < hitValue)
                    {
                        isCakePlaced = true;
                    }
                }
                else if (curPartID == 0)
                {
                    if (isCakePlaced && dist < hitValue)
                    {                     
                        isCake1Placed = true;
                    }
                }
                else {                    

                    // Props for parts other than 0 and 1 are refused until both cake layers are
                    // placed.
                    if (!isCakePlaced || !isCake1Placed)
                    {
                        curObj.transform.position = startPos;
                        return;
                    }
                }
            }

            if (dist < hitValue)
            {
                bool isFillupPart = false;
                bool isDressPart = false;

                for (int i = 0; i < fillPartIds.Length; i++)
                {
                    if (curPartID == fillPartIds[i])
                    {
                        isFillupPart = true;
                    }
                }

                for (int i = 0; i < dressPartIds.Length; i++)
                {
                    if (curPartID == dressPartIds[i])
                    {
                        isDressPart = true;
                    }
                }

                if (isFillupPart)
                {
                    if (modelPartsDummy[curPartID] != null)
                    {
                        modelPartsDummy[curPartID].SetActive(true);
                        modelPartsDummy[curPartID].SetSprite(modelParts[curPartID].GetSprite(), 100, true);
                        fillPartID = curPartID;
                        // Hands ValueUpdate this object and the method names FillUpdate and
                        // HideDummy; both read fillPartID, which is why it is stored just above.
                        modelParts[curPartID].ValueUpdate(0, 1, 0.5f, this.gameObject, "FillUpdate", "HideDummy");
                    }
                }
                else if (!isDressPart)
                {
                    modelParts[curPartID].popUp(0, 1, 0.7f);
                }

                modelParts[curPartID].SetSprite(modelPropsSpr[tmpID], 100, true);

                // Dressing part 0 hides the optional extra object.
                if (curPartID == 0 && extra != null)
                {
                    extra.SetActive(false);
                }

                particles[0].gameObject.SetActive(false);
                particles[0].gameObject.SetActive(true);
                
                PlayReveal(modelParts[curPartID]);

                if (isSpriteSetMode)
                {
                    // Saves the chosen sprite per part index in the shared CommonManager.dress,
                    // which GetModelSprites reads in a level that has isSpriteGetMode set.
                    CommonManager.dress[curPartID] = modelParts[curPartID].GetComponent<Image>().sprite;
                }

                LevelDoneCheck ();
            }
            curObj.transform.position = startPos;
        }
    }

    void FillUpdate(float val)
    {
        modelParts[fillPartID].FillValue(val); 
    }

    void HideDummy()
    {
        modelPartsDummy[fillPartID].SetActive(false); 
    }

    void PlayReveal(GameObject obj) {
        settingsMngr.RevealSnd();
        particles[0].gameObject.SetPosition(obj);
        particles[0].Play();
    }

    /// <summary>
    /// Only non-draggable items react to a click, by printing their id.
    /// </summary>
    public void OnClick(GameObject obj)
    {
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();

        if (!curObjMngr.isDragable)
        {
            print("On click "+ curObjMngr.myID);
        }
    }

    /// <summary>
    /// Marks the current part and counts all marked parts. With four parts, the level completes on
    /// the drop that marks the fourth distinct part.
    /// </summary>
    void LevelDoneCheck() {
        noOfPartCompleted = 0;

        isPartsCompleted[curPartID] = true;

        for (int i = 0; i < isPartsCompleted.Length; i++)
        {
            if (isPartsCompleted[i])
            {
                noOfPartCompleted++;    
            }
        }

        if (noOfPartCompleted >= isPartsCompleted.Length)
        {
            LevelDone ();
        }
    }

    /// <summary>
    /// Builds the slot pool from the scroll content or the paged props parent and moves the reward
    /// button parent under the matching panel 3. It then collects the pooled lock buttons, fills
    /// empty panel3PropsSpr entries from modelPropsSpr, and registers the first four slots and the
    /// parent's start height with CommonManager. That needs at least four slots, and panel3PropsSpr
    /// must be at least as long as modelPropsSpr.
    /// </summary>
    void LevelInitiate()
    {
        if (isScrollAvailable)
        {
            panel3PropsImg = new Image[p3ContentPropsCount];
            for (int i = 0; i < panel3PropsImg.Length; i++)
            {
                panel3PropsImg[i] = panel3Content.transform.GetChild(i).GetComponent<Image>();
            }

            scrollable = true;

            panel2S.SetActive(true);
            panel2.SetActive(false);

            rewardBtnsParent.transform.SetParent(panel3S.transform);
        }
        else
        {
            panel3PropsImg = new Image[P3PropsCount];
            print(panel3PropsImg.Length);
            for (int i = 0; i < panel3PropsImg.Length; i++)
            {
                panel3PropsImg[i] = Panel3PropsParent.transform.GetChild(i).GetComponent<Image>();
            }

            panel2S.SetActive(false);
            panel2.SetActive(true);

            if (levelMode == "Dress")
            {                
                    panel2.GetComponent<Animator>().Play("newpanel2Anim");
            }

            if (levelMode == "CakeDecor")
            {
                panel2.GetComponent<Animator>().Play("panel2topanim");
            }

            rewardBtnsParent.transform.SetParent(panel3.transform);                     
        }

        rewardBtns = new GameObject[rewardBtnsParent.transform.childCount];
        for (int i = 0; i < rewardBtns.Length; i++)
        {
            rewardBtns[i] = rewardBtnsParent.transform.GetChild(i).gameObject;
        }    

        for (int i = 0; i < modelPropsSpr.Length; i++)
        {
             if ( panel3PropsSpr[i] == null)
             {
                 panel3PropsSpr[i] = modelPropsSpr[i];                                          
             }
        }

        CommonManager.Btns = new GameObject[4];
        CommonManager.parentStartY = Panel3PropsParent.transform.localPosition.y;

        for (int i = 0; i < CommonManager.Btns.Length; i++)
        {
            CommonManager.Btns[i] = panel3PropsImg[i].gameObject;
        }

        CommonManager.panel3 = panel3;
        CommonManager.resize = Panel3PropsParent;

        if (isSpriteGetMode)
        {
            GetModelSprites();
        }
    }

    /// <summary>
    /// modelPartImgs must line up with the part indices used in CommonManager.dress; parts with no
    /// saved sprite keep their current one.
    /// </summary>
    void GetModelSprites()
    {
        for (int i = 0; i < modelPartImgs.Length; i++)
        {
            if (CommonManager.dress[i] != null)
            {
                modelPartImgs[i].sprite = CommonManager.dress[i];
            }
        }       
    }
    
    void LevelDone()
    {
        print("Level Done");
        doneBtn.SetActive(true);
    }

    /// <summary>
    /// Plays the reverse panel animations and turns off drag on this object. It optionally
    /// deactivates the object, then fires OnComplete; the call still finishes after
    /// SetActive(false).
    /// </summary>
    public void LevelFinished()
    {               
        settingsMngr.BtnClickSnd();

        doneBtn.SetActive(false);

        panel2.GetComponent<Animator>().Play("Pane2AnimR");
        panel3.GetComponent<Animator>().Play("Pane3AnimR");
        this.gameObject.EnableDrag(false);

        if (isLastHide)
        {
            this.gameObject.SetActive(false);
        }

        OnComplete.Invoke();
    }   

    /// <summary>
    /// Shows the next and more buttons and the optional hAd object, and plays the finish sound.
    /// </summary>
    public void LevelFinished1()
    {
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();

        if (hAd != null)
        {
            hAd.SetActive(true);
        }

        moreBtn.SetActive(true);

        if (levelMode == "Dress")
        {
            CommonManager.UpdateLevels("Breakup", 4); //Set Reward
        }
    }
}
