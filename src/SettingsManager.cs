/*
 * Opens and closes a settings button panel and relays music and sound requests to an AudioManager
 * component found on the object tagged Player. Start hides the panel mask and looks that manager
 * up 0.3 seconds later, and every forwarding method checks for it first. SettingsControl toggles
 * the panel, spins the gear button for 0.8 seconds and blocks further clicks until the spin ends.
 * LevelFinishSnd also triggers a FlowerParticle found by name in the same lookup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the settings panel (open and close with a spinning gear) and forwards sound requests to
/// an AudioManager. The forwards do nothing while that manager is still null.
/// </summary>
public class SettingsManager : MonoBehaviour {

    public GameObject settingsBtn, btnsMask, btns, bgmBtn, soundBtn;
    /// <summary>
    /// Needs at least four sprites: 0 and 1 for the music button's two states, 2 and 3 for the
    /// sound button's two states.
    /// </summary>
    public Sprite[] btnSprs;

    /// <summary>
    /// Degrees added each frame while isRotating is set; the sign sets the spin direction.
    /// </summary>
    float rotSpeed;
    bool isSettingsOpen, isRotating;

    FlowerParticle flowerPart;
    AudioManager audioMngr;

    void Start() {
        btnsMask.SetActive(false);
        // Until this delayed lookup runs, audioMngr is null and every forwarding call below is
        // skipped.
        Invoke("GetAudioManager", 0.3f);
    }


    void Update() {
        if (isRotating) {
            settingsBtn.transform.Rotate(Vector3.forward * rotSpeed);
        }

    }

    public void BGMControl(int n) {
        if (audioMngr != null) {
            // The manager's boolean result picks the icon, true showing btnSprs[0] and false
            // btnSprs[1]; GetAudioManager calls this with 0 right after the manager is found.
            if (audioMngr.BGMControl(n)) {
                bgmBtn.GetComponent<Image>().sprite = btnSprs[0];
            } else {
                bgmBtn.GetComponent<Image>().sprite = btnSprs[1];
            }
        }
    }
    public void SoundControl(int n) {
        if (audioMngr != null) {
            if (audioMngr.SoundControl(n)) {
                soundBtn.GetComponent<Image>().sprite = btnSprs[2];

            } else {
                soundBtn.GetComponent<Image>().sprite = btnSprs[3];
            }
        }
    }

    public void SettingsControl() {
        // The button stays disabled and spinning until EnableSettingsBtn runs 0.8 seconds later,
        // so a second click cannot start an overlapping animation.
        settingsBtn.GetComponent<Button>().enabled = false;
        isRotating = true;
        if (isSettingsOpen) {
            // Closing keeps the mask active while the out animation plays and hides it after the
            // same 0.8 seconds.
            btns.GetComponent<Animator>().Play("SettingsAnimOut");
            Invoke("HideMask", 0.8f);
            rotSpeed = 5f;
        } else {
            // Opening activates the mask before the in animation starts so the buttons are visible
            // as they slide in.
            btnsMask.SetActive(true);
            btns.GetComponent<Animator>().Play("SettingsAnimIn");
            rotSpeed = -5f;
        }
        isSettingsOpen = !isSettingsOpen;
        Invoke("EnableSettingsBtn", 0.8f);
        SettingBtnClickSnd();
    }

    void EnableSettingsBtn() {
        settingsBtn.GetComponent<Button>().enabled = true;
        isRotating = false;
    }
    void HideMask() {
        btnsMask.SetActive(false);
    }
     



    //Sounds................

    public void PlayBGM() {
        if (audioMngr != null) {
            audioMngr.PlayBGM();
        }
    }
    public void PauseBGM() {
        if (audioMngr != null) {
            audioMngr.PauseBGM();
        }
    }
    public void ChangeBGM(int n) {
        if (audioMngr != null) {
            audioMngr.ChangeBGM(n);
        }
    }


    public void PlayParticleSnd(int n) {
        if (audioMngr != null) {
            audioMngr.PlayParticle1Snd(n);
        }
    }

    public void PlayAtOnce(int n) {
        if (audioMngr != null) {
            audioMngr.PlayAtOnce(n);
        }

    }

    public void PlayAtOnce1(int n) {
        if (audioMngr != null) {
            audioMngr.PlayAtOnce1(n);
        }
    }
    
    public void StopSounds() {
        if (audioMngr != null) {
            audioMngr.StopSounds();
        }
    }
    
    

    public void BtnClickSnd() {
        if (audioMngr != null) {
            audioMngr.btnClickSrc.Play();
        }
    }
    public void RevealSnd() {
        if (audioMngr != null) {
            audioMngr.revealSrc.Play();
        }
    }
    public void DropSnd() {
        if (audioMngr != null) {
            audioMngr.dropSrc.Play();
        }
    }
    public void FireSnd() {
        if (audioMngr != null) {
            audioMngr.fireSrc.Play();
        }
    }
    public void StopFire() {
        if (audioMngr != null) {
            audioMngr.fireSrc.Stop();
        }
    }


    public void LevelFinishSnd() {
        if (audioMngr != null) {
            audioMngr.levelFinishSrc.Play();
        }
        if (flowerPart != null) {
            flowerPart.PlayFlowerParticle();
        }
    }





    void SettingBtnClickSnd() {
        if (audioMngr != null) {
            audioMngr.settingClickSrc.Play();
        }
    }




    void GetAudioManager() {
        // If no object carries the Player tag, audioMngr stays null and all the sound methods
        // remain no-ops.
        GameObject go = GameObject.FindGameObjectWithTag("Player");
        if (go != null) {
            audioMngr = go.GetComponent<AudioManager>();
            BGMControl(0);
            SoundControl(0);
        }

        // The flower effect is optional; LevelFinishSnd skips it while flowerPart is null.
        if (GameObject.Find("FlowerParticle") != null) {
            flowerPart = GameObject.Find("FlowerParticle").GetComponent<FlowerParticle>();
        }
    }

}
