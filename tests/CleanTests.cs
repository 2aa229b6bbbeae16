/*
 * Plays the cleaning levels clean1 and clean2 through Play.Run with scripted clicks, drags, waits
 * and direct method calls. It then checks alphas, sprites, visibility, clickability, bar scales
 * and the saved level string. Each test opens its level with the first Run. Later calls pass null
 * and go on in the same level, so their assertions depend on the state earlier steps left. Calls
 * to GotoNextStep jump past activities instead of playing them.
 */
using UnityEngine;
using Xunit;

/// <summary>The cleaning levels and their activities.</summary>
public class CleanTests
{
    /// <summary>
    /// Six drag points, x then y, going twice from x = -1 to x = 1 along y = 1, so each spot there
    /// is passed twice.
    /// </summary>
    const string Rub = " -1 1 0 1 1 1 -1 1 0 1 1 1";

    /// <summary>
    /// The x scale of a bar object is read as how full that bar is.
    /// </summary>
    static float Bar(string path) { return Play.Obj(path).transform.localScale.x; }

    [Fact]
    public void RubbingUsesEachToolInOrderAndTheSecondToolDragsAndFinishes()
    {
        Play.Run("clean1", "click 0", "drag Soap/0 -1 1");
        // A single point over Dust0 halves its alpha, and the second tool stays hidden until the
        // first is done.
        Assert.Equal(0.5f, Play.Alpha("Dust0"));
        Assert.InRange(Bar("Bar"), 0.3f, 0.4f);
        Assert.False(Play.Shown("Soap/1"));

        Play.Run(null, "drag Soap/0" + Rub);
        Assert.Equal(0, Play.Alpha("Dust1"));
        Assert.False(Play.Shown("Soap/0"));
        Assert.True(Play.Shown("Soap/1"));
        Assert.Equal(0.01f, Bar("Bar"));

        Play.Run(null, "drag Soap/1 -1 1");
        Assert.Equal(0.5f, Play.Alpha("Foam0"));
        Play.Run(null, "drag Soap/1" + Rub, "drag Soap/2" + Rub);
        Assert.Equal(0, Play.Alpha("Foam2"));
        Assert.Equal(1, Play.Alpha("Shine2"));
        Assert.False(Play.Shown("Soap/2"));
        // After the last tool, activity 1 opens and activity 0 no longer takes clicks.
        Assert.True(Play.Clickable("1"));
        Assert.False(Play.Clickable("0"));

        Play.Run(null, "call Soap LevelFinished");
        Assert.True(Play.Shown("Next"));
        Assert.True(Play.Shown("More"));
    }

    [Fact]
    public void IconModeEnablesOnlyTheCurrentToolsIcon()
    {
        // In clean2 no tool appears until its icon is clicked, and Icon1 refuses a click while
        // Icon0 is current.
        string output = Play.Run("clean2", "click 0", "wait 1", "click Icon1");
        Assert.Contains("Icon1 takes no click", output);
        Assert.False(Play.Shown("Soap/0"));
        Play.Run(null, "click Icon0");
        Assert.True(Play.Shown("Soap/0"));
        Assert.False(Play.Clickable("Icon0"));
        Play.Run(null, "drag Soap/0" + Rub);
        Assert.True(Play.Clickable("Icon1"));
        Assert.False(Play.Shown("Soap/1"));
    }

    [Fact]
    public void PickingRemovesTheSpotsUnderTheDropAndEndsWhenAllAreGone()
    {
        // Two GotoNextStep calls reach the eyebrow step; a drop at (3, 3), away from every hair,
        // removes nothing and plays no reveal sound.
        string output = Play.Run("clean1", "call Clean1 GotoNextStep", "call Clean1 GotoNextStep", "click 2", "drag Eyebrow/0 3 3");
        Assert.DoesNotContain("reveal", output);
        // A drop at (-1.2, 2) takes Hair0 and Hair1 but not Hair2: two of four hairs, so the bar
        // reads 0.5, and the tool returns to (5, -3).
        Play.Run(null, "drag Eyebrow/0 -1.2 2");
        Assert.False(Play.Shown("Hair0"));
        Assert.False(Play.Shown("Hair1"));
        Assert.True(Play.Shown("Hair2"));
        Assert.Equal(0.5f, Bar("EyebrowBar"));
        Assert.Equal(new Vector3(5, -3, 0), Play.Obj("Eyebrow/0").transform.position);

        Play.Run(null, "drag Eyebrow/0 1.2 2");
        Assert.False(Play.Shown("Hair3"));
        Assert.True(Play.Obj("3").GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled);
    }

    [Fact]
    public void ShampooBottleOnTheHeadGrowsThePastesAndTheFingerRubsThemAway()
    {
        // Dropped at (6, -3), off the head, the bottle stays shown and goes back to (8, -3).
        Play.Run("clean1", "call Clean1 GotoNextStep", "click 1", "drag ShowerPanel/0 6 -3");
        Assert.True(Play.Shown("ShowerPanel/0"));
        Assert.Equal(new Vector3(8, -3, 0), Play.Obj("ShowerPanel/0").transform.position);

        // Dropped on the head, after 3.6 seconds the bottle is gone and Paste1 has grown to full
        // scale.
        Play.Run(null, "drag ShowerPanel/0 1 3", "wait 3.6");
        Assert.False(Play.Shown("ShowerPanel/0"));
        Assert.Equal(1, Play.Obj("Paste1").transform.localScale.x);

        // Rubbing one side plays the shampoo sound and fills the bar to 0.5 within three decimals;
        // rubbing the other side ends the step and opens activity 2.
        Assert.Contains("sound: shampoo", Play.Run(null, "drag Shower/0 " + Play.Points(100, "-1 3.2")));
        Assert.True(Play.Shown("ShowerBar"));
        Assert.Equal(0.5f, Bar("ShowerBar"), 3);
        Play.Run(null, "drag Shower/0 " + Play.Points(100, "1 3.2"));
        Assert.False(Play.Shown("Shower/0"));
        Assert.True(Play.Clickable("2"));
    }

    [Fact]
    public void CleanLevelOneDressLipstickAndBagFinishTheLevel()
    {
        // Three GotoNextStep calls reach the dress step; a drop at (5, 5) misses and leaves the
        // plain dress sprite.
        Play.Run("clean1", "call Clean1 GotoNextStep", "call Clean1 GotoNextStep", "call Clean1 GotoNextStep", "drag 3 5 5");
        Assert.Equal("dress", Play.Sprite("Dress"));
        Assert.Equal(1, Play.Alpha("3"));
        // The lipstick is placed and confirmed, and after the waits both sprites change and
        // activity 5 opens.
        Play.Run(null, "drag 3 0 -2", "click 4", "wait 1", "drag LipstickPanel/1 0 0.5", "click LipstickDone", "wait 1");
        Assert.Equal("party dress", Play.Sprite("Dress"));
        Assert.Equal("pink lips", Play.Sprite("Lips"));
        Assert.False(Play.Shown("Lipstick"));
        Assert.True(Play.Clickable("5"));

        Play.Run(null, "click 5", "drag BagPieces/1 2 2");
        Assert.True(Play.Shown("BagPieces/1"));
        // A bag piece dropped at (2, 2) stays shown; once both pieces are on their places, the
        // level finishes and "Breakup" opens level 1.
        string output = Play.Run(null, "drag BagPieces/0 -2 -1", "drag BagPieces/1 2 -1");
        Assert.Contains("sound: level finish", output);
        Assert.Equal("110000", PlayerPrefs.GetString("Breakup"));
        Assert.Contains("scene: levels", Play.Run(null, "click Next"));
        Assert.True(Play.Clickable("Level2"));
    }

    [Fact]
    public void CleanLevelTwoEyeDropsThenHairFinishTheLevel()
    {
        // Four GotoNextStep calls reach the eye-drop step. The drop at (3, 3) misses, and the one
        // at (-0.7, 1.5) clears only RedEye0, so activity 5 stays locked.
        Play.Run("clean2", "call Clean2 GotoNextStep", "call Clean2 GotoNextStep", "call Clean2 GotoNextStep", "call Clean2 GotoNextStep",
            "drag 4 3 3", "drag 4 -0.7 1.5", "wait 2.5");
        Assert.Equal(0, Play.Alpha("RedEye0"));
        Assert.Equal(1, Play.Alpha("RedEye1"));
        Assert.False(Play.Clickable("5"));

        Play.Run(null, "drag 4 -0.7 1.5", "drag 4 0.7 1.5", "wait 2.5");
        Assert.Equal(0, Play.Alpha("RedEye1"));
        Play.Run(null, "click 5", "wait 1", "drag HairStylePanel/0 0 3.5", "wait 1.1", "click HairStyleDone", "wait 1.5");
        // Finishing clean2 gives "100100", the string UpdateLevels with 3 gives in RulesTests, and
        // hides MainPanel by zero scale.
        Assert.Equal("100100", PlayerPrefs.GetString("Breakup"));
        Assert.Equal(0, Play.Obj("MainPanel").transform.localScale.x);
        Assert.True(Play.Shown("Next"));
    }

    [Fact]
    public void SingleSlotDressupFillsThePartKeepsItsSpriteAndEnds()
    {
        // StartPanel is called directly; after one second the panel and the hint hand are up.
        Play.Run("clean2", "call HairStyle StartPanel", "wait 1");
        Assert.True(Play.Shown("HairStylePanel"));
        Assert.True(Play.Shown("Hand"));
        Play.Run(null, "drag HairStylePanel/2 4 4");
        Assert.Equal("hair", Play.Sprite("Hair"));
        Assert.False(Play.Shown("HairStyleDone"));

        // The hit changes the sprite and records it in dress[0]. The fill starts below 0.5, and
        // HairDummy shows until 1.1 seconds pass.
        Play.Run(null, "drag HairStylePanel/2 0 3.5");
        Assert.Equal("bun", Play.Sprite("Hair"));
        Assert.InRange(Play.Obj("Hair").GetComponent<UnityEngine.UI.Image>().fillAmount, 0, 0.5f);
        Assert.True(Play.Shown("HairDummy"));
        Assert.Equal("bun", CommonManager.dress[0].name);
        Play.Run(null, "wait 1.1");
        Assert.False(Play.Shown("HairDummy"));

        Play.Run(null, "click HairStyleDone", "wait 1", "call HairStyle LevelEnd");
        Assert.Equal(0, Play.Obj("HairStylePanel").transform.localScale.x);
        Assert.True(Play.Shown("More"));
    }
}
