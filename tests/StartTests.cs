/*
 * Plays the level select, settings and dialogue scenes through Play.Run. It checks the saved
 * "Breakup" string, locks, animator states, mute flags and the sounds written to the output. One
 * test checks that the AudioManager, tagged Player, is kept through a scene load with no second
 * copy.
 */
using UnityEngine;
using Xunit;

/// <summary>Level select, settings, sound and music, dialogue.</summary>
public class StartTests
{
    [Fact]
    public void LevelSelectOpensOnlyUnlockedLevelsAndTheNextOneAfterAWin()
    {
        // On first run the level select saves "100000", so Level2 stays locked and refuses clicks.
        string output = Play.Run("levels", "click Level2");
        Assert.Equal("100000", PlayerPrefs.GetString("Breakup"));
        Assert.Contains("Level2 takes no click", output);
        Assert.True(Play.Shown("Lock2"));

        // LevelEndCheck saves level 1 open at once, but Lock2 stays up another 0.2 seconds before
        // Level2 takes clicks.
        Play.Run(null, "call LevelSelect LevelEndCheck", "wait 0.2");
        Assert.Equal("110000", PlayerPrefs.GetString("Breakup"));
        Assert.True(Play.Shown("WellDoneText"));
        Assert.True(Play.Shown("Lock2"));
        Play.Run(null, "wait 0.2");
        Assert.False(Play.Shown("Lock2"));
        Assert.True(Play.Clickable("Level2"));

        // Close hides LevelSelect by zero scale, and Level2 then loads talk1.
        Play.Run(null, "click Close");
        Assert.Equal(Vector3.zero, Play.Obj("LevelSelect").transform.localScale);
        Assert.Contains("scene: talk1", Play.Run(null, "click Level2"));
    }

    [Fact]
    public void GearOpensAndClosesTheButtonPanelAndTheButtonsMute()
    {
        // Gear shows the mask, plays SettingsAnimIn and turns, then refuses a second click until
        // the 0.8 second wait.
        Play.Run("levels", "click Gear");
        Assert.True(Play.Shown("Mask"));
        Assert.Equal("SettingsAnimIn", Play.Obj("SettingsButtons").GetComponent<Animator>().state);
        Assert.Contains("Gear takes no click", Play.Run(null, "click Gear"));
        Assert.NotEqual(0, Play.Obj("Gear").transform.eulerAngles.z);

        // Each button swaps its sprite and mutes only its own source.
        Play.Run(null, "wait 0.8", "click MusicBtn", "click SoundBtn");
        Assert.Equal("music off", Play.Sprite("MusicBtn"));
        Assert.Equal("sound off", Play.Sprite("SoundBtn"));
        Assert.True(Play.Obj("bgmSrc").GetComponent<AudioSource>().mute);
        Assert.True(Play.Obj("revealSrc").GetComponent<AudioSource>().mute);

        // The second Gear click plays SettingsAnimOut; the mask stays up until a further 0.4
        // seconds pass.
        Play.Run(null, "click Gear", "wait 0.5");
        Assert.Equal("SettingsAnimOut", Play.Obj("SettingsButtons").GetComponent<Animator>().state);
        Assert.True(Play.Shown("Mask"));
        Play.Run(null, "wait 0.4");
        Assert.False(Play.Shown("Mask"));
        Assert.True(Play.Clickable("Gear"));
    }

    [Fact]
    public void MusicAndEffectsPlayMuteApartAndOneAudioManagerSurvivesALoad()
    {
        string output = Play.Run("levels", "call SettingPanel ChangeBGM 2", "call SettingPanel PauseBGM", "call SettingPanel LevelFinishSnd");
        Assert.Contains("sound: music 2", output);
        Assert.Contains("sound: level finish", output);
        Assert.True(Play.Obj("FlowerParticle").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Play.Obj("bgmSrc").GetComponent<AudioSource>().isPaused);

        // BGMControl 1 turns music off, so PlayBGM prints nothing while effects still play.
        output = Play.Run(null, "call SettingPanel BGMControl 1", "call SettingPanel PlayBGM", "call SettingPanel RevealSnd");
        Assert.DoesNotContain("music", output);
        Assert.Contains("sound: reveal", output);

        AudioManager kept = Play.Obj("AudioManager").GetComponent<AudioManager>();
        // After loading talk4 there is one Player-tagged object, the same AudioManager, and the
        // music is still off.
        Play.Run(null, "load talk4");
        GameObject[] managers = GameObject.FindGameObjectsWithTag("Player");
        Assert.Single(managers);
        Assert.Same(kept, managers[0].GetComponent<AudioManager>());
        Assert.DoesNotContain("music", Play.Run(null, "call SettingPanel PlayBGM"));
    }

    [Fact]
    public void DialogueTypesLineByLineSwitchesSpeakersAndSavesTheLevel()
    {
        // The first line starts typing at once, with the type sound and talking lips; Continue
        // stays hidden until the line is complete.
        string output = Play.Run("talk1", "wait 0.1");
        Assert.Contains("sound: type", output);
        Assert.Equal("Talk", Play.Obj("Lips").GetComponent<Animator>().state);
        Assert.True(Play.Shown("MomPopup"));
        Assert.False(Play.Shown("Continue"));

        Play.Run(null, "wait 1.5");
        Assert.Equal("You look sad today", Play.Obj("InfoText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Idle", Play.Obj("Lips").GetComponent<Animator>().state);
        Play.Run(null, "click Continue", "wait 2.5");
        Assert.True(Play.Shown("GirlPopup"));
        Assert.False(Play.Shown("MomPopup"));
        Assert.False(Play.Shown("Next"));

        // After the girl's line, Next appears and "101000" saves level 2 open.
        Play.Run(null, "click Continue", "wait 2.5");
        Assert.True(Play.Shown("Next"));
        Assert.Equal("101000", PlayerPrefs.GetString("Breakup"));
    }
}
