/*
 * Holds the game's audio sources and clip tables on one object that outlives scene loads. Other
 * scripts pick clips by index. Music runs on bgmSrc, one-shot effects go through the button and
 * two special sources, and particle sounds use their own two sources. Two toggles mute the music
 * or all effect sources separately.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
    public AudioSource bgmSrc, btnClickSrc, settingClickSrc, revealSrc, dropSrc, fireSrc, levelFinishSrc, particleSrc1, particleSrc2, specialSrc1, specialSrc2;
    public AudioClip[] BGMClips, clips,particleClips;
    public int curBGMId;
    bool isBGMPlaying, isSoundPlaying;
    void Awake()
    {
        // The object survives scene changes, but if more than one Player-tagged object exists,
        // this instance destroys itself, once for each index after the first.
        DontDestroyOnLoad(gameObject);
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Player");

        if (objs.Length > 1)
        {
            for (int i = 0; i < objs.Length; i++)
            {
                if (i != 0)
                    Destroy(gameObject);
            }
        }
    }
    void Start () {
        isBGMPlaying = isSoundPlaying = true;
	}
    public void ChangeBGM(int n)
    {
        // Asking for the clip already stored in curBGMId does nothing, so the track does not
        // restart.
        if (curBGMId != n)
        {
            bgmSrc.clip = BGMClips[n];
            bgmSrc.Play();
            curBGMId = n;
        }
    }
    public void PauseBGM()
    {
        bgmSrc.Pause();
    }
    public void PlayBGM()
    {
        bgmSrc.Play();
    }
    public void PlayBtnClickSnd(int n)
    {
        btnClickSrc.PlayOneShot(clips[n]);
    }
    public void PlayAtOnce(int n)
    {
        specialSrc1.PlayOneShot(clips[n]);
    }
    public void PlayAtOnce1(int n)
    {
        specialSrc2.PlayOneShot(clips[n]);
    }
    public void PlayParticle1Snd(int n)
    {
        // This replaces the clip instead of using PlayOneShot, so a new call cuts off the previous
        // particle sound.
        particleSrc1.clip = particleClips[n];
        particleSrc1.Play();
    }
    public void PlayParticle2Snd(int n)
    {
        particleSrc2.clip = particleClips[n];
        particleSrc2.Play();
    }
    public void StopSounds()
    {
        // Only these five sources stop; the settings, reveal, drop, fire, level-finish and music
        // sources keep playing.
        btnClickSrc.Stop();
        particleSrc1.Stop();
        particleSrc2.Stop();
        specialSrc1.Stop();
        specialSrc2.Stop();
    }
    public bool BGMControl(int n)
    {
        // An n of 0 reapplies the stored state without toggling it; any other n flips it. From the
        // starting value of true, BGMControl(1) mutes the music and returns false.
        if (n != 0)
            isBGMPlaying = !isBGMPlaying;
        if (isBGMPlaying)
        {
            bgmSrc.mute = false;

        }
        else
        {
            bgmSrc.mute = true;
        }
        return isBGMPlaying;
    }
    public bool SoundControl(int n)
    {
        if (n != 0)
            isSoundPlaying = !isSoundPlaying;
        if (isSoundPlaying)
        {
            btnClickSrc.mute =  settingClickSrc.mute =   dropSrc.mute = revealSrc.mute = fireSrc.mute = levelFinishSrc.mute = particleSrc1.mute = particleSrc2.mute = specialSrc1.mute = specialSrc2.mute   = false;
        }
        else
        {
            btnClickSrc.mute = settingClickSrc.mute = dropSrc.mute = revealSrc.mute = fireSrc.mute = levelFinishSrc.mute = particleSrc1.mute = particleSrc2.mute = specialSrc1.mute = specialSrc2.mute = true;
        }
        return isSoundPlaying;
    }
}
