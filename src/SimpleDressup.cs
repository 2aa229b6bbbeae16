/*
 * Runs one dress-up slot: dragging an item from the panel onto part swaps part's sprite for that
 * item's entry in partSprs, and a Done button then shrinks the panel and reports completion. Items
 * are identified by their numeric names, which index both partSprs and dragSprs. Flags choose the
 * reveal effect (a fill behind a dummy overlay, or a pop) and whether the chosen sprite is stored
 * in CommonManager.dress[0].
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ExtensionMethod;

public class SimpleDressup : MonoBehaviour {
    public GameObject arrow, hand, nextBtn, moreBtn, hAd, runObj, doneBtn, panel, part, partDummy, endAnimObj;
    public ParticleSystem rewP;
    public float hitValue;
    public bool isDefaultStart, isSpriteSetMode, isLastHide, isFillMode, isPopMode;
    public string levelMode;
    public Sprite[] partSprs, dragSprs;
    public UnityEvent OnComplete;

    int curId, count;
    float dist;


    Vector3 startPos;
    Sprite curSpr;
    GameObject curObj;

    SettingsManager settingsMngr;


    void Start()
    {
        // Requires an object named SettingPanel that carries a SettingsManager.
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        panel.SetActive(false);
        if (isDefaultStart)
        {
            StartPanel();
        }
    }


    void Update()
    {

    }

    public void StartPanel()
    {
        panel.SetActive(true);
        panel.popUp(0, 1, 0.7f);
        hand.arrowhandAnim(panel, part, 1);

    }
    public void BeginDrag(GameObject obj)
    {
        hand.HideHand();
        curObj = obj;
        curObj.setAlpha(0);
        curSpr = obj.GetSprite();
        if (curObj.NameCheck())
        {
            curId = int.Parse(obj.name);
        }
        startPos = obj.transform.position;
        runObj.SetRotation(obj);
        runObj.SetScale(obj);
        // A null dragSprs entry falls back to the item's own sprite; with dragSprs empty, runObj
        // keeps whatever sprite it had before.
        if (dragSprs.Length > 0)
        {
            if (dragSprs[curId] == null)
            {
                runObj.SetSprite(curSpr, 100, true);
            }
            else
            {
                runObj.SetSprite(dragSprs[curId], 100, true);
            }

        }
        runObj.SetActive(true);
    }

    public void Drag()
    {
        runObj.getMousePosition();
    }
    public void EndDrag()
    {
        dist = runObj.getDistance(part);
        if (dist < hitValue)
        {
            if (isFillMode)
            {
                if (partDummy != null)
                {
                    // The dummy takes part's old sprite before that sprite is replaced below, so
                    // it covers part while the new sprite fills in; ValueUpdate is given
                    // FillUpdate and HideDummy as callback names.
                    partDummy.SetActive(true);
                    partDummy.SetSprite(part.GetSprite(), 100, true);
                    part.ValueUpdate(0, 1, 1, gameObject, "FillUpdate", "HideDummy");
                }
            }
            else if (isPopMode)
            {
                part.popUp(0, 1, 0.7f);
            }
            if (endAnimObj != null)
            {
                endAnimObj.Play("Stick", true);
                if (dragSprs.Length > 0)
                {
                    endAnimObj.SetSprite(dragSprs[curId], 100, true);
                }
            }
            part.SetSprite(partSprs[curId], 100, true);
            if (isSpriteSetMode)
            {
                CommonManager.dress[0] = part.GetSprite();
            }
            // Items can be dropped again to pick another look; Done appears only after the first
            // hit.
            doneBtn.SetActive(true);
        }
        // The source item is restored on both hit and miss, so it stays available in the panel.
        curObj.setAlpha(1);
        runObj.SetActive(false);
    }
    void FillUpdate(float val)
    {
        part.FillValue(val);
    }
    void HideDummy()
    {
        partDummy.SetActive(false);
        if (endAnimObj != null)
        {
            endAnimObj.SetActive(false);
        }
    }
    void PlayReveal(GameObject obj)
    {
        settingsMngr.RevealSnd();
        rewP.gameObject.SetPosition(obj);
        rewP.Play();
    }
    public void FromDone()
    {
        settingsMngr.BtnClickSnd();
        doneBtn.SetActive(false);
        // The panel shrinks from full size, and DoLevelEnd is named as the finishing callback.
        panel.popUp(1, 0, 0.7f, gameObject, "DoLevelEnd");
    }
    void DoLevelEnd()
    {
        OnComplete.Invoke();

        // Listeners run first, then dragging is disabled and the object is hidden if isLastHide is
        // set.
        gameObject.EnableDrag(false);
        if (isLastHide)
        {
            gameObject.SetActive(false);
        }
    }
    

    public void LevelEnd()
    {
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
        if (hAd != null)
        {
            hAd.SetActive(true);
        }
        moreBtn.SetActive(true);
        
    }
}
