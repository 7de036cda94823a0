/*
 * Drives the game through the host's Scene helpers and checks what it prints. The constructor
 * clears the state earlier tests left in static fields, sends the console to a writer of its own
 * and builds the scene. Press, Serve and WinDay chain taps and waits as a player would. Each
 * assertion reads the printed screen, the order ids, a panel child or that writer. The clock moves
 * only through Engine.Frame and Scene.Wait, in frames of 0.02 seconds, so the timings are exact.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is one static world, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh game on the host's scene and plays it by the panels' buttons and the clock.
public class GameTests
{
    private readonly StringWriter output = new StringWriter();
    private readonly GameNavigationController controller;

    public GameTests()
    {
        // Instance is static and still points at the previous test's controller; destroying its
        // object also marks the panel shown under it destroyed, so Engine.Frame drops that panel's
        // pending invokes and coroutines.
        if (GameNavigationController.Instance != null)
            Object.Destroy(GameNavigationController.Instance.gameObject);
        // Singleton treats a destroyed instance as null, so the next use of Game or SoundManager
        // makes a fresh object whose fields start from their initial values and whose Awake runs
        // at once.
        Object.Destroy(Game.gameObject);
        Object.Destroy(Singleton<SoundManager>.Instance.gameObject);
        Console.SetOut(output);
        controller = Scene.Build();
        // Engine.Frame keeps starting scripts added while it runs, so the controller's Start
        // pushes the main menu and the menu's own Start runs in this same frame.
        Engine.Frame(Scene.FrameTime);
    }

    private static GameManager Game => Singleton<GameManager>.Instance;
    private string Screen => Scene.Screen(controller);
    private string[] Order => Scene.Order(controller).ToArray();
    private Transform Panel => Scene.ShownPanel(controller).transform;

    private void Press(string method, string name = null)
    {
        Scene.Press(controller, method, name);
        // The frame lets a panel shown by the tap run its Start before the test looks at the
        // screen.
        Engine.Frame(Scene.FrameTime);
    }

    private void Serve()
    {
        foreach (string id in Order)
            Press("IngredientsItemClicked", id);
        // 1.6 seconds is the pause after which TappingTheOrderInTurnPlacesItsPiecesAndScores sees
        // the shake cleared and the next order shown.
        Scene.Wait(1.6f);
    }

    private void WinDay()
    {
        Press("PlayBtnClicked");
        // The first order appears between 1.9 and 2 seconds after the tap, as
        // ACareerDayShowsItsGoalThenAnOrderAndRunsTheClock checks.
        Scene.Wait(2);
        for (int order = 0; order < Game.CareerModeTarget; order++)
            Serve();
    }

    [Fact]
    public void StartShowsTheMainMenu()
    {
        Assert.StartsWith("== MainMenu_Burger", Screen);
        Assert.Equal("analytics: screen MainMenu_MilkshakeShop\ncross-promotion banner: hide\nsound: background\n", output.ToString());
    }

    [Theory]
    [InlineData(false, "== GameplayCareerMode")]
    [InlineData(true, "== NewItem")]
    public void PlayStartsADayOrFirstShowsAPendingUnlock(bool pending, string shown)
    {
        Game.isNewItemUnlocked = pending;
        Game.UnlockItemIndex = 1;
        Press("PlayBtnClicked");
        Assert.StartsWith(shown, Screen);
    }

    [Fact]
    public void RateUsAndMoreFunOpenTheStore()
    {
        Press("RateUsBtnClicked");
        Press("MorefunBtnClicked");
        Assert.Contains("open: market://details?id=com.tiddygames.milkshakeshop", output.ToString());
        Assert.Contains("open: market://search?q=pub:Callator+Games", output.ToString());
    }

    [Fact]
    public void ACareerDayShowsItsGoalThenAnOrderAndRunsTheClock()
    {
        Press("PlayBtnClicked");
        Assert.Contains("dayLb: Day  1\ngoalLb: Goal: 3\ntargetLb: 0/3", Screen);
        // At 1.9 seconds after the tap no order is on show yet; at 2 seconds a training-level
        // order of three ids is.
        Scene.Wait(1.9f);
        Assert.Empty(Order);
        Scene.Wait(0.1f);
        Assert.Equal(3, Order.Length);
        Scene.Wait(12.5f);
        Assert.DoesNotContain("sound: runningOutOfTime", output.ToString());
        // The loop sound starts between 14.5 and 15.5 seconds after the tap, with the clock filler
        // then about 0.3 full.
        Scene.Wait(1);
        Assert.Contains("sound: runningOutOfTime", output.ToString());
        Assert.InRange(Panel.Find("clockFiller").GetComponent<UITexture>().fillAmount, 0.25f, 0.35f);
    }

    [Fact]
    public void TappingTheOrderInTurnPlacesItsPiecesAndScores()
    {
        Press("PlayBtnClicked");
        Scene.Wait(2);
        string[] order = Order;
        Press("IngredientsItemClicked", order[0]);
        Assert.True(Panel.Find(order[1]).Find("hand").gameObject.activeSelf);
        Press("IngredientsItemClicked", order[1]);
        Press("IngredientsItemClicked", order[2]);
        var pieces = Panel.Find("Milkshake");
        Assert.Equal(3, pieces.childCount);
        Assert.All(Enumerable.Range(0, 3), i => Assert.NotNull(pieces.GetChild(i).GetComponent<UITexture>().mainTexture));
        Assert.Contains("targetLb: 1/3\nscoreAddLb: +1", Screen);
        Assert.True(Panel.Find("ticks").Find("tick").gameObject.activeSelf);
        Assert.Contains("sound: coins", output.ToString());
        // During the pause after a served order the buttons take no taps, so Scene.Press prints a
        // refusal instead of calling the panel.
        Press("IngredientsItemClicked", Order[0]);
        Assert.Contains("can't be tapped now", output.ToString());
        Scene.Wait(1.6f);
        Assert.Equal(0, pieces.childCount);
        Assert.InRange(Panel.Find("clockFiller").GetComponent<UITexture>().fillAmount, 0.99f, 1);
        Assert.Equal(3, Order.Length);
    }

    [Fact]
    public void AWrongTapHighlightsOrTrashesThenRestartsTheSameOrder()
    {
        Press("PlayBtnClicked");
        Scene.Wait(2);
        string[] order = Order;
        // Picks one of the three flavour ids that is not the first id of the order.
        string wrong = new[] { "1", "2", "3" }.First(id => id != order[0]);
        Press("IngredientsItemClicked", wrong);
        // A wrong first tap only plays the right button's highlight forward and sounds
        // wrongOption; the shake is not trashed.
        Assert.Equal(1, Panel.Find(order[0]).Find("highlight").GetComponent<TweenAlpha>().tweenFactor);
        Assert.Contains("sound: wrongOption", output.ToString());
        Assert.DoesNotContain("sound: trash", output.ToString());
        Press("IngredientsItemClicked", order[0]);
        // Id 4 is an icing, which a training order never holds, so this wrong tap follows a right
        // one and throws the shake away.
        Press("IngredientsItemClicked", "4");
        Assert.Contains("sound: trash", output.ToString());
        Scene.Wait(0.3f);
        Assert.Equal(0, Panel.Find("Milkshake").childCount);
        // The same order stays on show, so serving it now still counts as the first served order.
        Serve();
        Assert.Contains("targetLb: 1/3", Screen);
    }

    [Theory]
    [InlineData("ReplayBtnClicked", "dayLb: Day  1")]
    [InlineData("HomeBtnClicked", "== MainMenu_Burger")]
    public void RunningOutOfTimeLosesTheDay(string button, string shown)
    {
        Press("PlayBtnClicked");
        // With no taps, 22.2 seconds let the order's time run out, and 2.5 more bring the lose
        // screen.
        Scene.Wait(22.2f);
        Assert.Contains("expressionLb: Oops..", Screen);
        Scene.Wait(2.5f);
        Assert.StartsWith("== LoseScreen", Screen);
        Assert.Contains("analytics: screen Lose_MilkshakeShop\ncross-promotion banner: show\ninterstitial ad", output.ToString());
        Press(button);
        Assert.Contains(shown, Screen);
        Assert.Equal(0, Game.TotalDaysCount);
    }

    [Theory]
    [InlineData("ContinueBtnClicked", "dayLb: Day  2")]
    [InlineData("HomeBtnClicked", "== MainMenu_Burger")]
    public void ReachingTheGoalWinsTheDay(string button, string shown)
    {
        WinDay();
        Assert.Contains("expressionLb: Impressive", Screen);
        Scene.Wait(2.5f);
        Assert.StartsWith("== ScoreBoard", Screen);
        Assert.Equal(1, Game.TotalDaysCount);
        Press(button);
        Assert.Contains(shown, Screen);
    }

    [Fact]
    public void AnUnlockedItemIsShownThenOffered()
    {
        Game.TotalDaysCount = 1;
        WinDay();
        Scene.Wait(2.5f);
        Press("ContinueBtnClicked");
        Assert.Contains("itemNameLb: Caramel", Screen);
        Assert.Equal("5", Panel.Find("unlockedItem").GetComponent<UITexture>().mainTexture.name);
        Assert.False(Game.isNewItemUnlocked);
        Press("ContinuedButtonClicked");
        Assert.Contains("dayLb: Day  3", Screen);
        Assert.True(Panel.Find("5").gameObject.activeSelf);
        Assert.False(Panel.Find("6").gameObject.activeSelf);
    }

    // The win screen on the day it reaches: the difficulty at each day limit, the unlock on its
    // listed day only and in order, the days-to-unlock label and the goal every fifth day.
    [Theory]
    [InlineData(1, 0, GameManager.DifficultyLevel.Training, null, "1", 3)]
    [InlineData(2, 0, GameManager.DifficultyLevel.BeginnerLevel, "Caramel", null, 3)]
    [InlineData(3, 1, GameManager.DifficultyLevel.BeginnerLevel, null, "1", 3)]
    [InlineData(4, 1, GameManager.DifficultyLevel.MidLevel, "Sprinkles", null, 3)]
    [InlineData(5, 2, GameManager.DifficultyLevel.MidLevel, null, "1", 4)]
    [InlineData(6, 2, GameManager.DifficultyLevel.MidLevel, "Whipped Cream", null, 3)]
    [InlineData(7, 3, GameManager.DifficultyLevel.AdvancedLevel, null, null, 3)]
    public void TheWinScreenMovesTheDayOn(int day, int unlockIndex, GameManager.DifficultyLevel level, string unlocked, string daysToUnlock, int goal)
    {
        // The win screen adds one to TotalDaysCount, so starting at day - 1 lands on the day under
        // test.
        Game.TotalDaysCount = day - 1;
        Game.UnlockItemIndex = unlockIndex;
        // The win screen is pushed straight away, without a day being played; the frame runs its
        // Start, which does the work checked below.
        controller.PushPanel(GameNavigationController.GameState.WinScreen);
        Engine.Frame(Scene.FrameTime);
        Assert.Equal(level, Game.currDifficultyLevel);
        Assert.Equal(unlocked != null, Game.isNewItemUnlocked);
        Assert.Equal(unlockIndex + (unlocked != null ? 1 : 0), Game.UnlockItemIndex);
        if (unlocked != null)
            Assert.False(Game.milkshake_icingsList.Concat(Game.milkshake_adonsList).Single(item => item.Key == unlocked).Value.isLocked);
        // Screen lists only active labels with text, so a null daysToUnlock means the label is
        // hidden or empty.
        Assert.Equal(daysToUnlock == null ? "== ScoreBoard" : "== ScoreBoard\nitemUnlockLabel: " + daysToUnlock, Screen);
        Assert.Equal(goal, Game.CareerModeTarget);
    }

    // An icing joins the order from beginner level on, an add-on from mid level on.
    [Theory]
    [InlineData(GameManager.DifficultyLevel.Training, 3)]
    [InlineData(GameManager.DifficultyLevel.BeginnerLevel, 4)]
    [InlineData(GameManager.DifficultyLevel.MidLevel, 5)]
    public void TheDifficultyBoundsTheOrder(GameManager.DifficultyLevel level, int longest)
    {
        Game.currDifficultyLevel = level;
        // A goal of 99 keeps the day from ending during the 40 orders served below.
        Game.CareerModeTarget = 99;
        Press("PlayBtnClicked");
        Scene.Wait(2);
        int seen = 0;
        for (int order = 0; order < 40; order++)
        {
            // Only the longest of the 40 orders has to equal longest.
            seen = Math.Max(seen, Order.Length);
            Serve();
        }
        Assert.Equal(longest, seen);
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(3, false)]
    public void TheHandHintsOnlyInTheFirstThreeDays(int daysBefore, bool shown)
    {
        // A daysBefore of 2 makes this the third day, when the hand still shows; 3 makes it the
        // fourth, when it is hidden.
        Game.TotalDaysCount = daysBefore;
        Press("PlayBtnClicked");
        Scene.Wait(2);
        Assert.Equal(shown, Panel.Find(Order[0]).Find("hand").gameObject.activeSelf);
    }
}
