/*
 * Drives one cleaning sequence in which tools are used in the order given by the digit string
 * cleaningOrder. Each step either unlocks its icon in cleanIconBtn, after which EnableObj brings
 * in the tool, or calls EnableObj directly. Dragging an enabled tool changes the alpha of nearby
 * dust pieces and fills the progress bar. ProgressEndCheck ends a step once scaleVal reaches 0.98,
 * and checkCleaningEnd then moves to the next step or, after the last one, fires OnComplete.
 * curID, curStep, scaleVal and the rub flags are shared by all the drag handlers, so a begin-drag
 * call must come before onDrag or EndDrag.
 */
using ExtensionMethod;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CleanControl : MonoBehaviour
{
    public GameObject arrow, hand, loader, bar, curObjHit, runObj, cleanObjPanel, nextBtn, moreBtn, hAd, shamppastParent, animShamp;
    public ParticleSystem rewP;
    public string cleaningOrder, levelMode;
    public int soundStartIndex, cleanId;
    public bool isIconClean, isPopupAvailable, isDefaultStart, isLastHide;
    public float[] fadeValues,hitValues;
    public bool[] isParticleOnTypes;
    public GameObject[] dustMinus, dustPlus,dustPlus1, cleanObjs,cleanObjHit,cleanObjAnimators, cleanIconBtn, popups, shampPastes;
    public ParticleSystem[] cleanParticles;
    public Sprite[] cleanObjDragSprs;
    public bool[] rub;
    public UnityEvent OnComplete;
    /// <summary>
    /// curID is the tool being dragged, curStep indexes cleanOrderAry, and showerMode counts the
    /// times tool 0 finishes.
    /// </summary>
    int curID, curStep, count,charID,showerMode;
    float dist, scaleVal;
    Vector3 Pos;
    Sprite mySpr;
    GameObject curObj;
    int[] cleanOrderAry;
    SettingsManager settingMngr;
    // Use this for initialization
    void Start()
    {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        // Every tool starts inactive. With isDefaultStart the sequence begins at once; otherwise
        // StartClean must be called.
        cleanObjs.Active(false);
        if (isDefaultStart)
        {
            StartClean();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartClean()
    {
        // Each character must be a single decimal digit naming an index into cleanObjs, so "201"
        // gives steps 2, 0, 1. rub is rebuilt here, so each tool stays locked until EnableObj sets
        // its flag.
        if (cleaningOrder.Length > 0)
        {
            cleanOrderAry = new int[cleaningOrder.Length];

            for (int i = 0; i < cleaningOrder.Length; i++)
            {
                cleanOrderAry[i] = int.Parse(cleaningOrder[i].ToString());
            }
            rub = new bool[cleanObjs.Length];
            curID = cleanOrderAry[curStep];
        }
        if (isIconClean)
        {
            EnableBtn();
            cleanObjPanel.SetActive(true);
            // In icon mode every icon pops in, but EnableBtn leaves only the current step's icon
            // draggable.
            for (int i = 0; i < cleanIconBtn.Length; i++)
                cleanIconBtn[i].popUp(0, 1, 1f);
        }
        else
            EnableObj(cleanOrderAry[curStep]);
    }

    void EnableBtn()
    {
        int id = cleanOrderAry[curStep];

        for (int i = 0; i < cleanIconBtn.Length; i++)
        {
            cleanIconBtn[i].EnableDrag(false);
        }
        cleanIconBtn[id].EnableDrag(true);        
    }

    public void BeginDrag(GameObject obj)
    {
        // The object's name must parse as an integer, which is the tool's index.
        curID = int.Parse(obj.name);
        // Drags of a tool that is not yet enabled or already finished are ignored.
        if (rub[curID])
        {
            hand.HideHand();
            curObj = obj;
            // Pos is the spot EndDrag returns the tool to.
            Pos = curObj.transform.position;
            loader.SetActive(true);
            setSounds(curID);

            if (curID == 0)
                curObj.SetRotation(0,0,0);

            // Each optional feature is off when its array is empty or its entry is null.
            if (cleanParticles.Length > 0 && cleanParticles[curID] != null)
                cleanParticles[curID].gameObject.SetActive(true);

            if (cleanObjDragSprs.Length > 0 && cleanObjDragSprs[curID] != null)
            {
                // mySpr keeps the normal sprite so EndDrag can put it back.
                mySpr = curObj.GetSprite();
                curObj.SetSprite(cleanObjDragSprs[curID],100,true);
            }
            if (cleanObjAnimators.Length > 0 && cleanObjAnimators[curID] != null)
            {
                cleanObjAnimators[curID].EnableAnimation(true);
            }
            // curObjHit is the point that distances are measured from: a separate hit object when
            // one is given, otherwise the tool itself.
            if (cleanObjHit.Length > 0)
            {
                if (cleanObjHit[curID] != null)
                    curObjHit = cleanObjHit[curID];
                else
                    curObjHit = curObj;
            }
            else
                curObjHit = curObj;
        }
    }
    public void BeginDragShamp(GameObject obj)
    {
        hand.HideHand();
        curID = int.Parse(obj.name);
        curObj = obj;
        Pos = curObj.transform.position;
    }
    public void onDrag()
    {
        if (rub[curID])
        {
            curObj.getMousePosition();
                        // Only cleanId 0 has rubbing here, and tools 0, 1 and 2 each follow a
                        // different rule.
                        if (cleanId == 0)
                        {
                            if (curID == 0)
                            {
                                // Tool 0 removes dust: each dustMinus piece that is still visible
                                // and closer than hitValues[0] loses fadeValues[0] of alpha.
                                for (int i = 0; i < dustMinus.Length; i++)
                                {
                                    if (dustMinus[i].getAlpha() > 0)
                                    {
                                        dist = curObjHit.getDistance(dustMinus[i]);
                                        if (dist < hitValues[curID])
                                        {
                                            // The particle condition guards only the
                                            // three-particle burst, which isParticleOnTypes turns
                                            // off; the fade and bar update run on every hit.
                                            if (cleanParticles[curID] != null && !isParticleOnTypes[curID])
                                                cleanParticles[curID].Emit(3);
                                                dustMinus[i].setAlpha(dustMinus[i].getAlpha() - fadeValues[curID]);
                                                // Progress is one minus the mean alpha, taking the
                                                // array getAlpha as the total. Four pieces totalling
                                                // 2 give 1 − 2/4 = 0.5.
                                                scaleVal = (dustMinus.getAlpha() / dustMinus.Length);
                                                scaleVal = 1f - scaleVal;
                                                bar.transform.localScale = new Vector3(scaleVal, 1, 1);

                                        }
                                        // This runs for every visible piece, hit or not, so the
                                        // step ends as soon as the bar passes the threshold.
                                        ProgressEndCheck();
                                    }
                                    
                                }
                            }
                            if (curID == 1)
                            {
                                // Tool 1 applies instead of removing: pieces below full alpha gain
                                // alpha, and progress is the mean alpha itself.
                                for (int i = 0; i < dustPlus.Length; i++)
                                {
                                    if(dustPlus[i].getAlpha()<1)
                                    {
                                        dist=curObjHit.getDistance(dustPlus[i]);
                                        if(dist<hitValues[curID])
                                        {
                                            if (cleanParticles[curID] != null && !isParticleOnTypes[curID])
                                                cleanParticles[curID].Emit(3);
                                            dustPlus[i].setAlpha(dustPlus[i].getAlpha() + fadeValues[curID]);
                                            scaleVal =  (dustPlus.getAlpha()  / dustPlus.Length);
                                            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                                        }
                                        ProgressEndCheck();
                                    }

                                }
                            }
               if (curID == 2)
                            {
                                // Tool 2 wipes dustPlus away while fading in the dustPlus1 piece
                                // at the same index. When dustPlus1 is used it needs at least as
                                // many entries as dustPlus.
                                for (int i = 0; i < dustPlus.Length; i++)
                                {
                                    if (dustPlus[i].getAlpha() > 0)
                                    {
                                        dist = curObjHit.getDistance(dustPlus[i]);
                                        if (dist < hitValues[curID])
                                        {
                                            if (cleanParticles[curID] != null && !isParticleOnTypes[curID])
                                                cleanParticles[curID].Emit(3);
                                            dustPlus[i].setAlpha(dustPlus[i].getAlpha() - fadeValues[curID]);
                                            if(dustPlus1.Length>0)
                                                dustPlus1[i].setAlpha(dustPlus1[i].getAlpha() + fadeValues[curID]);
                                            scaleVal = (dustPlus.getAlpha() / dustPlus.Length);
                                            scaleVal = 1f - scaleVal;
                                            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                                        }
                                        ProgressEndCheck();
                                    }

                                }
                            }


                        }

        }

    }
    /// <summary>
    /// For finger rubbing, runObj follows the pointer and each shampoo paste within 1 unit loses
    /// 0.01 alpha per call. With ten full pastes, one touched paste moves the bar to 1 − 9.99/10 =
    /// 0.001.
    /// </summary>
    public void onDragFinger()
    {
        runObj.getMousePosition();
        for (int i = 0; i < shampPastes.Length; i++)
        {
            if (shampPastes[i].getAlpha() > 0)
            {
                dist = runObj.getDistance(shampPastes[i]);
                if (dist < 1f)
                {
                    shampPastes[i].setAlpha(shampPastes[i].getAlpha() - 0.01f);
                    scaleVal = shampPastes.getAlpha() / shampPastes.Length;
                    scaleVal = 1f - scaleVal;
                    bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                }
                ProgressEndCheck();
            }
        }
    }

    /// <summary>
    /// Moves the shampoo only while its flag is set, unlike BeginDragShamp, which always records
    /// it.
    /// </summary>
    public void onDragShamp()
    {
        if (rub[curID])
        {
            curObj.getMousePosition();
        }
    }
    /// <summary>
    /// ProgressEndCheck also calls this when a step finishes during a drag.
    /// </summary>
    public void EndDrag()
    {
        if (rub[curID])
        {
            StopParticle();
            settingMngr.StopSounds();
            curObj.transform.position = Pos;

            if (cleanObjDragSprs.Length > 0 && cleanObjDragSprs[curID] != null)
            {
                curObj.SetSprite(mySpr, 100, true);                
            }
            if (cleanObjAnimators.Length > 0 && cleanObjAnimators[curID] != null)
            {
                cleanObjAnimators[curID].EnableAnimation(false);
            }
        }
    }
    public void EndDragShamp()
    {
        // Within 7 units of shamppastParent the shampoo is used up: it is disabled, hidden and the
        // spreading animation starts. Otherwise it goes back. In both cases the position is reset
        // and the drop sound plays.
        dist = curObj.getDistance(shamppastParent);
        print(dist);
        if(dist < 7)
        {
            curObj.EnableDrag(false);
            curObj.SetActive(false);
            StartCoroutine(AnimShamp());
        }
        else
            curObj.SetPosition(Pos);
        settingMngr.StopSounds();
        curObj.transform.position = Pos;
        settingMngr.DropSnd();
    }
    public void EndDragZoom()
    {
        // Zoom mode (cleanId 5, tool 0) collects rather than rubs. Each active dustMinus piece
        // within 1.5 units when the drag ends is hidden with the reward effect and adds 1/count to
        // the bar.
        if (cleanId == 5)
        {
            if (curID == 0)
            {
                for (int i = 0; i < dustMinus.Length; i++)
                {
                    dist = curObj.getDistance(dustMinus[i]);
                    print(dist);
                    if (dist < 1.5f && dustMinus[i].activeSelf)
                    {
                        dustMinus[i].SetActive(false);
                        rewP.gameObject.SetPosition(dustMinus[i]);
                        rewP.Play();
                        settingMngr.RevealSnd();
                        // With five pieces each adds 0.2. The float sum may land just under 1,
                        // which the 0.98 threshold in ProgressEndCheck still accepts.
                        scaleVal += (1f / dustMinus.Length);
                        bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                        loader.SetActive(true);
                    }
                    ProgressEndCheck();
                }
            }
        }
    }


    IEnumerator AnimShamp()
    {
        // Starting at the first paste, each active paste is scaled with 0.7 followed by a 0.7 s
        // wait. The marker then moves to the next paste if that one is active, with another 0.7 s
        // wait; inactive pastes are skipped.
        animShamp.SetActive(true);
        animShamp.SetPosition(shampPastes[0]);
        for (int i = 0; i < shampPastes.Length; i++)
        {
            if (shampPastes[i].activeSelf)
            {
                shampPastes[i].scaleTo(1, 1, 1, 0.7f);
                yield return new WaitForSeconds(0.7f);
                // The bounds check comes first so the last paste never reads past the array.
                if (i + 1 != shampPastes.Length && shampPastes[i + 1].activeSelf)
                {
                    animShamp.moveTo(animShamp, shampPastes[i + 1], 0.7f);
                    yield return new WaitForSeconds(0.7f);
                }
            }
        }
        animShamp.SetActive(false);
        // checkCleaningEnd does not advance curStep here, so the current step's icon or tool is
        // offered again.
        checkCleaningEnd();
    }

    void StopParticle()
    {
        if (cleanParticles.Length > 0 && cleanParticles[curID] != null)
            cleanParticles[curID].gameObject.SetActive(false);
    }

    void setSounds(int n)
    {
               // The sound index is the tool index offset by soundStartIndex, so a start of 4 with
               // tool 2 plays particle sound 6.
               settingMngr.PlayParticleSnd(soundStartIndex + n);
    }

    void ProgressEndCheck()
    {
            // The threshold of 0.98 rather than 1 allows for float rounding in the summed alphas.
            if (scaleVal >= 0.98f)
            {
                // EndDrag runs while rub is still true, so the tool is returned and its effects
                // stopped before the flag is cleared.
                EndDrag();
            if (curID == 0)
                showerMode++;
                curStep++;
                scaleVal = 0;
                rub[curID] = false;
                loader.SetActive(false);
                // The bar is reset to a small nonzero width rather than zero.
                bar.transform.localScale = new Vector3(0.01f, 1, 1);
                curObj.SetActive(false);
                checkCleaningEnd();
            }
    }

    void checkCleaningEnd()
    {
        // After the last step curStep wraps to 0 and completion runs. Otherwise the next step is
        // unlocked by its icon or directly.
        if (curStep >= cleaningOrder.Length)
        {
            curStep = 0;
            LevelEndCheck();
        }
        else if (isIconClean)
        {
            EnableBtn();
        }
        else
            EnableObj(cleanOrderAry[curStep]);
    }
    
    public void EnableObj(int n)
    {
            cleanObjs[n].SetActive(true);
            cleanObjs[n].EnableDrag(true);
            cleanObjs[n].popUp(0,1,0.7f);
        // Setting rub unlocks drags for this tool, and its icon is disabled so it cannot be pulled
        // in twice.
        rub[n] = true;
        if (isIconClean)
            cleanIconBtn[n].EnableDrag(false);
        settingMngr.BtnClickSnd();
        // A per-tool popup appears only when isPopupAvailable is set and the entry exists.
        if (isPopupAvailable)
        {
            if (popups.Length > 0 && popups[n] != null)
                popups[n].SetActive(true);
        }
          
    }

    
    void LevelEndCheck()
    {        
        DoInvoke();
    }
    void DoInvoke()
    {
        // Dragging on this object is turned off before the OnComplete listeners run, and with
        // isLastHide the object is hidden too.
        gameObject.EnableDrag(false);
        if (isLastHide)
             gameObject.SetActive(false);
        OnComplete.Invoke();
    }
    public void LevelFinished()
    {
        // Shows the end-of-level buttons and plays the finish sound; hAd appears only if it is
        // assigned.
        nextBtn.SetActive(true);
        settingMngr.LevelFinishSnd();
        if (hAd != null)
            hAd.SetActive(true);
        moreBtn.SetActive(true);
    }
}
