/*
 * Reveals each entry of Dialogues word by word in InfoTxt at wordsPerSecond, repeating a typing
 * sound while the text is revealed. StartTyping begins the current entry. When an entry finishes,
 * the continue button appears, or the next button after the last entry, and calling StartTyping
 * again moves to the following entry.
 */
using ExtensionMethod;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Typewritter : MonoBehaviour {

    public float wordsPerSecond = 2.0f;

    private SettingsManager settingsMngr;
    public string levelName;
    public Popupchange pop;
    string textShownOnScreen;
    string fullText;
    public bool StartOnPlay = true;

    public Text InfoTxt;
    public string[] Dialogues;
    public int TypeSoundIndex;
    public LipControl lipCtrl;
    public GameObject continueBtn,NextBtn;
    public bool isPaused, EnableSound,isConversation;
    public UnityEvent onPaused;

    float timeElapsed;
    bool istyping;
    int InfoStep;

    void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();

        if (StartOnPlay)
        {
            StartTyping();
        }
    }

    public void StartTyping()
    {
        if (isConversation)
        {
            pop.checkCharacter();
        }
       
        if (continueBtn.activeSelf)
        {
            continueBtn.SetActive(false);
            settingsMngr.BtnClickSnd();
        }
        if (lipCtrl != null)
        {
            lipCtrl.StartAnim();
        }
        fullText = string.Empty;
        textShownOnScreen = string.Empty;
        fullText = Dialogues[InfoStep];
        istyping = true;
        timeElapsed = 0;
        // The repeat interval is ten times the frame time at the moment typing starts.
        InvokeRepeating("typeSound", 0.0f, Time.deltaTime * 10f);
    }

    void Update()
    {
        //##################### Typing Effect #####################//
        if (istyping)
        {
            timeElapsed += Time.deltaTime;
            // The word count grows with elapsed time: at 2 words per second, 1.6 seconds floors to
            // 3 words.
            textShownOnScreen = GetWords(fullText, Mathf.FloorToInt(timeElapsed * wordsPerSecond));
            InfoTxt.text = textShownOnScreen;
        }

    }
    void typeSound()
    {
        if (EnableSound)
        {
            settingsMngr.PlayAtOnce(TypeSoundIndex);
        }
    }

    /// <summary>
    /// Counts spaces and cuts before the space that uses up wordCount, so "Hello big world" with 2
    /// returns "Hello big" and 0 returns an empty string. With fewer spaces, the whole text is
    /// returned and the entry is finished; that clears istyping, so the end step runs once per
    /// entry.
    /// </summary>
    string GetWords(string text, int wordCount)
    {
        int count = wordCount;
        int i;
        for (i = 0; i < text.Length; i++)
        {
            if (text[i] == ' ')
            {
                count -= 1;
            }
            if (count <= 0)
            {                
                return text.Substring(0, i);
            }
        }
        CancelInvoke("typeSound");
        checkDailogueEnd();
        return text;
    }

    void checkDailogueEnd()
    {
        // InfoStep advances here, so the next StartTyping reads the following dialogue.
        InfoStep++;
        istyping = false;
        if (lipCtrl != null)
        {
            lipCtrl.StopAnimation();
        }
        
        if (InfoStep >= Dialogues.Length)
        {
            NextBtn.SetActive(true);
            // Levels named 1 and 4 also pass a fixed progress value for the Breakup set to
            // CommonManager.UpdateLevels.
            if (levelName == "1")
            {
                print("Update");
                CommonManager.UpdateLevels("Breakup",2);
            }
            if (levelName == "4")
            {
                print("Update");
                CommonManager.UpdateLevels("Breakup", 5);
            }
        }
        else
        {
            continueBtn.SetActive(true);
        }
    
       
    }

}
