/*
 * Runs a level as a chain of numbered steps. count picks the single draggable button in btns, and
 * StartStep starts the tapped button's action through UnityEvents or panels. The dress is dragged
 * as a sprite copy onto its target, and GotoNextStep raises count to unlock the next button.
 * Sounds come from the SettingsManager found on the SettingPanel object.
 */
using ExtensionMethod;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class Clean1Manager : MonoBehaviour
{
    public GameObject arrow, hand, nextBtn, moreBtn, doneBtn, hAd, runObj;
    public GameObject dress,lipStickPanel,bagPanel;
    public ParticleSystem rewP;
    public Sprite dressSpr;
    public GameObject[] btns;
    public UnityEvent StartSoap,StartShower,StartEyebrowCut;
    int curId, count;
    float dist;
    Vector3 startPos;
    Sprite curSpr;
    GameObject curObj;
    SettingsManager settingsMngr;
    void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        EnableBtn();
    }
    void Update()
    {
    }
    public void BeginDragRunObj(GameObject obj)
    {
        hand.HideHand();
        curObj = obj;
        // The dragged button is hidden while runObj, given its rotation, scale and sprite, follows
        // the pointer in its place.
        curObj.setAlpha(0);
        curSpr = obj.GetSprite();

        // curId changes only when the name passes NameCheck; otherwise it keeps the previous id.
        if (curObj.NameCheck())
            curId = int.Parse(obj.name);
        startPos = obj.transform.position;
        runObj.SetRotation(obj);
        runObj.SetScale(obj);

        // Item 3 is the dress, so the copy shows the dress sprite instead of the button's own.
        if (curId == 3)
            runObj.SetSprite(dressSpr, 40, true);
        else
            runObj.SetSprite(curSpr, 100, true);

        runObj.SetActive(true);
    }
    public void DragRunObj()
    {
        runObj.getMousePosition();
    }
    public void EndDragDress()
    {
        dist = runObj.getDistance(dress);
        // A drop within 4 world units counts as on the dress: it plays the reveal, swaps the
        // sprite and advances. In every case the button reappears and the copy hides.
        if (dist < 4)
        {
            PlayReveal(dress);
            dress.SetSprite(dressSpr, 100, true);
            GotoNextStep();
        }
        curObj.setAlpha(1);
        runObj.SetActive(false);
    }
    void PlayReveal(GameObject obj)
    {
        settingsMngr.RevealSnd();
        rewP.gameObject.SetPosition(obj);
        rewP.Play();
    }

    public void StartStep(int n)
    {
        settingsMngr.BtnClickSnd();
        btns[n].EnableDrag(false);
        // Step 3 has no case here because the dress is placed by dragging.
        if (n == 0)
            StartSoap.Invoke();
        else if (n == 1)
            StartShower.Invoke();
        else if (n == 2)
            StartEyebrowCut.Invoke();
        else if (n == 4)
            lipStickPanel.SetActive(true);
        else if (n == 5)
            bagPanel.SetActive(true);
    }
    public void GotoNextStep()
    {
        count++;
        EnableBtn();
    }
    public void EnableBtn()
    {
        // Every button is disabled, then only btns[count] is enabled. At count 3 a hint animates
        // from the dress button to the dress.
        btns.EnableDrag(false);
        btns[count].EnableDrag(true);
        if (count == 3)
        {
            hand.arrowhandAnim(btns[3], dress);
        }
    }

    public void LevelFinished1()
    {
        CommonManager.UpdateLevels("Breakup", 1);
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
        if (hAd != null)
            hAd.SetActive(true);
        moreBtn.SetActive(true);
    }

}
