/*
 * Checks the shared rules without a scene, starting each test with Engine.Reset: the saved level
 * string, the summed alpha of an array and a tween's callback by name.
 */
using ExtensionMethod;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void SavedLevelStringOpensLevelsEvenBeforeTheLevelSelectSaved()
    {
        Engine.Reset();
        // On a fresh key, 3 gives "100100", opening levels 0 and 3. Adding 1 then makes
        // CheckLevels read true at 0, 1 and 3, and 7 lengthens the string to eight characters.
        CommonManager.UpdateLevels("Breakup", 3);
        Assert.Equal("100100", PlayerPrefs.GetString("Breakup"));
        CommonManager.UpdateLevels("Breakup", 1);
        Assert.Equal(new[] { true, true, false, true, false, false }, new bool[6].CheckLevels("Breakup"));
        CommonManager.UpdateLevels("Other", 7);
        Assert.Equal("10000001", PlayerPrefs.GetString("Other"));
    }

    [Fact]
    public void AlphaOfAnArrayIsTheSum()
    {
        Engine.Reset();
        GameObject[] spots = { new GameObject("a"), new GameObject("b") };
        foreach (GameObject s in spots) s.AddComponent<UnityEngine.UI.Image>();
        spots[0].setAlpha(0.25f);
        spots[1].setAlpha(1.5f);
        // 0.25 plus 1.5 clamped to 1 gives 1.25.
        Assert.Equal(1.25f, spots.getAlpha(), 3);
    }

    class Target : MonoBehaviour
    {
        public int done;
        void Finished() { done++; }
    }

    [Fact]
    public void TweenCallsAPrivateMethodByNameWhenItsTimeIsUp()
    {
        Engine.Reset();
        GameObject panel = new GameObject("panel");
        Target target = new GameObject("target").AddComponent<Target>();
        Engine.Begin();
        panel.popUp(0, 1, 0.5f, target.gameObject, "Finished");
        // Fifteen frames bring the 0.5 second popUp near half scale with no callback yet. Twenty
        // more finish it, call the private Finished once and leave the scale at exactly 1.
        for (int i = 0; i < 15; i++) Engine.Frame();
        Assert.Equal(0, target.done);
        Assert.InRange(panel.transform.localScale.x, 0.4f, 0.6f);
        for (int i = 0; i < 20; i++) Engine.Frame();
        Assert.Equal(1, target.done);
        Assert.Equal(1f, panel.transform.localScale.x);
    }
}
