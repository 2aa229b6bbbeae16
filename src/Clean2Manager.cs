/*
 * Runs the same step chain as Clean1Manager with one more step. At count 4 the drop button is
 * dragged onto each of the eyeReds. Each hit fades that eye's red overlay out through a timed
 * value update, and once every eye has had a drop the chain advances. curEyeRedId tells the update
 * callbacks which eye was just hit.
 */
using ExtensionMethod;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class Clean2Manager : MonoBehaviour
{
    public GameObject arrow, hand, nextBtn, moreBtn, doneBtn, hAd, runObj;
    public GameObject dress, animDrop, mainPanel;
    public GameObject[] btns,eyeReds;
    public ParticleSystem rewP;
    public Sprite dressSpr, dropSpr;
    public UnityEvent StartSoap, StartShower, StartEyebrowCut, StartHair;
    int curId, count, dropCount, curEyeRedId;
    float dist;
    Vector3 startPos;
    Sprite curSpr;
    GameObject curObj;
    SettingsManager settingsMngr;
    /// <summary>
    /// One flag per eye, so at most two eyeReds entries can be tracked.
    /// </summary>
    bool[] isEyeDroped = new bool[2];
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
        curObj.setAlpha(0);
        curSpr = obj.GetSprite();

        if (curObj.NameCheck())
            curId = int.Parse(obj.name);
        startPos = obj.transform.position;
        runObj.SetRotation(obj);
        runObj.SetScale(obj);

        // Item 4 is the drop bottle, shown with dropSpr while dragged.
        if (curId == 3)
            runObj.SetSprite(dressSpr, 40, true);
        else if (curId == 4)
            runObj.SetSprite(dropSpr, 50, true);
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
        if (dist < 4)
        {
            PlayReveal(dress);
            dress.SetSprite(dressSpr, 100, true);
            GotoNextStep();
        }
        // The button's saved sprite is put back as well as its alpha.
        curObj.SetSprite(curSpr, 100, true);
        curObj.setAlpha(1);
        runObj.SetActive(false);
    }
    public void EndDragDrops()
    {
        bool isFinished = false;
        for (int i = 0; i < eyeReds.Length; i++)
        {
            dist = runObj.getDistance(eyeReds[i]);
            // An eye counts only within 1 world unit and only once, and the break limits each drag
            // to a single eye.
            if (dist < 1 && !isEyeDroped[i])
            {
                dropCount++;
                isEyeDroped[i] = true;
                settingsMngr.DropSnd();
                curEyeRedId = i;
                animDrop.SetPositionAndVisible(eyeReds[i], true);
                // Starts ValueUpdate on this eye from 1 to 0. The method names FillUpdate and
                // DropCheck are passed for it to call on this object.
                eyeReds[i].ValueUpdate(1, 0, 2, gameObject, "FillUpdate", "DropCheck");
                break;
            }
        }
        curObj.SetSprite(curSpr, 100, true);
        curObj.setAlpha(1);
        runObj.SetActive(false);
    }
    void FillUpdate(float val)
    {
        // Each value becomes the alpha of the eye just hit, fading its red overlay.
        eyeReds[curEyeRedId].setAlpha(val);
    }
    void DropCheck()
    {
        // With two eyes, the first drop on eye 0 makes dropCount 1, which is below 2, so the hint
        // points to eye 1. The second drop makes it 2 and the chain advances.
        if (dropCount >= eyeReds.Length)
            GotoNextStep();
        else
        {
            if (curEyeRedId == 0)
                hand.arrowhandAnim(btns[4], eyeReds[1]);
            else
                hand.arrowhandAnim(btns[4], eyeReds[0]);
        }
        // The drop animation is hidden and the bottle shown again after each drop.
        animDrop.SetActive(false);
        curObj.SetActive(true);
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
        if (n == 0)
            StartSoap.Invoke();
        else if (n == 1)
            StartShower.Invoke();
        else if (n == 2)
            StartEyebrowCut.Invoke();
        else if (n == 5)
            StartHair.Invoke();
    }
    public void GotoNextStep()
    {
        count++;
        EnableBtn();
    }
    public void EnableBtn()
    {
        btns.EnableDrag(false);
        btns[count].EnableDrag(true);
        if (count == 3)
        {
            hand.arrowhandAnim(btns[3], dress);
        }
        else if (count == 4)
            hand.arrowhandAnim(btns[4], eyeReds[0]);
    }

    public void LevelFinished1()
    {
        // Records level 3 under "Breakup" after the panel pop-up, the sound and the end-of-level
        // buttons.
        mainPanel.popUp(1, 0, 0.7f);
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
        if (hAd != null)
            hAd.SetActive(true);
        moreBtn.SetActive(true);
        CommonManager.UpdateLevels("Breakup", 3);
    }

}
