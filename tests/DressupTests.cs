/*
 * Plays the dressup, cake and drag levels through Play.Run and checks sprites, visibility, saved
 * prefs, animator states and positions. Dressed is a shared step list, so the cake test starts
 * with a girl already dressed. Reward items refuse drags until the ad button is used. The unlock
 * is saved in PlayerPrefs, so it survives loading the scene again.
 */
using UnityEngine;
using Xunit;

/// <summary>Dress-up, reward items, cake decoration and drag and place.</summary>
public class DressupTests
{
    /// <summary>
    /// Hair 1 goes on the head, a 0.6 second wait lets its fill finish, shoes come from tab 2, and
    /// the gown list is opened on tab 1.
    /// </summary>
    static readonly string[] Dressed = { "click HairBtn", "drag 1 0 3", "wait 0.6", "click Tab2", "click ShoesBtn", "drag 8 0 -3", "click Tab1", "click GownBtn" };

    [Fact]
    public void DressupDressesEachPartAndTheDoneButtonEndsTheLevel()
    {
        // Down pages the hair list to item 3 and hides itself on the last page.
        Play.Run("dressup", "click HairBtn", "click Down");
        Assert.Equal("hair 3", Play.Sprite("3"));
        Assert.False(Play.Shown("Down"));
        // A drop at (6, 6), off the girl, leaves the item shown and the default hair sprite.
        Play.Run(null, "click Up", "drag 1 6 6");
        Assert.True(Play.Shown("1"));
        Assert.Equal("hair", Play.Sprite("Hair"));
        Play.Run(null, "drag 1 0 3");
        Assert.Equal("hair 1", Play.Sprite("Hair"));
        Assert.True(Play.Shown("HairDummy"));
        Assert.False(Play.Shown("OldScarf"));

        // After the wait, the hair fill reaches 1 and HairDummy hides. Opening the gown list
        // starts it at the top again, with Up hidden.
        Play.Run(null, "click GownBtn", "wait 0.6", "click Tab2", "click ShoesBtn", "drag 8 0 -3", "click Tab1", "click GownBtn");
        Assert.Equal(1, Play.Obj("Hair").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.Equal("shoes 0", Play.Sprite("Shoes"));
        Assert.False(Play.Shown("HairDummy"));
        Assert.False(Play.Shown("Up"));
        Play.Run(null, "click Down");
        Assert.True(Play.Shown("Up"));
        Assert.True(Play.Shown("6"));
        Assert.False(Play.Shown("Done"));

        // Gown 2 at the centre is worn and recorded in dress[1]. Done then plays Pane3AnimR and
        // saves "100010".
        Play.Run(null, "drag 6 0 0");
        Assert.Equal("gown 2", Play.Sprite("Gown"));
        Assert.Equal("gown 2", CommonManager.dress[1].name);
        Play.Run(null, "click Done");
        Assert.Equal("Pane3AnimR", Play.Obj("Panel3").GetComponent<Animator>().state);
        Assert.True(Play.Shown("Next"));
        Assert.Equal("100010", PlayerPrefs.GetString("Breakup"));
    }

    [Fact]
    public void RewardItemsUnlockThroughTheAdAndStayUnlockedOrSayOops()
    {
        // Item 2 refuses the drag and shows its reward button instead.
        string output = Play.Run("dressup", "click HairBtn", "click Down", "drag 2 0 3");
        Assert.Contains("2 takes no drag", output);
        Assert.True(Play.Shown("Reward2"));
        // Watching the ad saves Dress0 as 1, which later lets item 2 take the drag.
        Play.Run(null, "click Reward2", "click WatchAd");
        Assert.Equal(1, PlayerPrefs.GetInt("Dress0"));
        Assert.False(Play.Shown("RewardButtons/Reward-1"));
        Play.Run(null, "drag 2 0 3");
        Assert.Equal("hair 2", Play.Sprite("Hair"));

        // After a reload, the reward button is gone and item 2's trigger is enabled at once.
        Play.Run(null, "load dressup", "click HairBtn", "click Down");
        Assert.Null(Play.Obj("Reward2"));
        Assert.True(Play.Obj("2").GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled);

        // In the cake scene this reward shows OopsPopup, not AdPopup.
        Play.Run(null, "load cake", "click FruitBtn", "click Reward10");
        Assert.True(Play.Shown("OopsPopup"));
        Assert.False(Play.Shown("AdPopup"));
    }

    [Fact]
    public void CakeTakesPartOneThenPartZeroFirstAndTheScrollbarsSwitchTheArrows()
    {
        Play.Run("dressup", Dressed);
        // The gown chosen in dressup shows on the girl here. Fruit dropped before sponge and cream
        // leaves the default sprite.
        Play.Run(null, "drag 4 0 0", "load cake", "click FruitBtn", "drag 8 0 -3");
        Assert.Equal("gown 0", Play.Sprite("GirlGown"));
        Assert.Equal("fruit", Play.Sprite("Fruit"));
        Play.Run(null, "click CreamBtn", "drag 0 0 3", "click FruitBtn", "drag 8 0 -3");
        Assert.Equal("fruit", Play.Sprite("Fruit"));
        // Sponge and cream dropped off the cake at (6, 6) do not count, so the fruit is still
        // refused.
        Play.Run(null, "click SpongeBtn", "drag 4 6 6", "click CreamBtn", "drag 0 6 6", "click FruitBtn", "drag 8 0 -3");
        Assert.Equal("fruit", Play.Sprite("Fruit"));

        // With sponge and cream on the cake and a 0.6 second wait, the fruit is taken and Done
        // appears.
        Play.Run(null, "click SpongeBtn", "drag 4 0 0", "click CreamBtn", "drag 0 0 3", "wait 0.6", "click FruitBtn", "drag 8 0 -3");
        Assert.Equal("fruit 0", Play.Sprite("Fruit"));
        Assert.True(Play.Shown("Done"));

        // Panel2Down moves the content to y 500 and brings up Panel2Up.
        Play.Run(null, "click Panel2Down");
        Assert.Equal(500, Play.Obj("Panel2Content").transform.localPosition.y);
        Assert.True(Play.Shown("Panel2Up"));
        // A scroll value of 0.5 hides Down; 0.9 shows Down and hides Up; Panel3 at 0.1 shows Up
        // and hides Down.
        Play.Run(null, "scroll Panel2Scrollbar 0.5");
        Assert.False(Play.Shown("Panel2Down"));
        Play.Run(null, "wait 0.2", "scroll Panel2Scrollbar 0.9");
        Assert.True(Play.Shown("Panel2Down"));
        Assert.False(Play.Shown("Panel2Up"));
        Play.Run(null, "scroll Panel3Scrollbar 0.1");
        Assert.True(Play.Shown("Panel3Up"));
        Assert.False(Play.Shown("Panel3Down"));
    }

    [Fact]
    public void DragAndPlaceFillsTargetsGroupsTheModelFeedsAndTheModelObject()
    {
        // Pieces refuse drags until Play is clicked.
        Assert.Contains("0 takes no drag", Play.Run("drag", "drag Pieces/0 -3 3"));
        Play.Run(null, "click Play");
        Assert.True(Play.Shown("Hand"));
        // A drop at (3, 3) misses, leaving the piece shown at full alpha.
        Play.Run(null, "drag Pieces/0 3 3");
        Assert.True(Play.Shown("Pieces/0"));
        Assert.Equal(1, Play.Alpha("Pieces/0"));
        Play.Run(null, "drag Pieces/0 -3 3", "drag 0-0 -3 -3", "drag 1-0 -3 -3");
        Assert.False(Play.Shown("Pieces/0"));
        Assert.True(Play.Shown("HatPlace"));
        Assert.True(Play.Shown("Flower1"));
        Assert.False(Play.Shown("Flower0"));
        Assert.True(Play.Shown("1-0"));

        // Bite shows once the feeding is done, and WellDone only comes after 5 seconds.
        Play.Run(null, "drag 1-0 -5 -3", "drag Pieces/2 0 0", "drag Pieces/3 0 2", "drag Pieces/4 0 2", "drag Pieces/4 0 2");
        Assert.True(Play.Shown("DollBow"));
        Assert.True(Play.Shown("Pieces/3"));
        Assert.True(Play.Shown("Pieces/4"));
        Assert.True(Play.Shown("Bite"));
        Assert.False(Play.Shown("WellDone"));
        Play.Run(null, "wait 5");
        Assert.False(Play.Shown("Bite"));
        Assert.True(Play.Shown("WellDone"));

        // A miss sends Toy to (6, -4); a drop at the origin ends the game by zero scale.
        Play.Run(null, "drag Toy 5 5");
        Assert.Equal(new Vector3(6, -4, 0), Play.Obj("Toy").transform.position);
        Play.Run(null, "drag Toy 0 0");
        Assert.Equal(Vector3.zero, Play.Obj("DragGame").transform.localScale);
    }
}
