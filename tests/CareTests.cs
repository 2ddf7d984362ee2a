/*
 * Drives the bear-care loop end to end through the Game harness. Each test builds a fresh Game
 * with its own data folder and seeds PlayerPrefs or SaveManager values. It then replays pointer,
 * click and wait commands through Game.Run and checks three things: the printed scene dump, the
 * sound log and the live MainController state. Counts are read back through
 * SaveManager.GetFoodItemCount, and time-based needs are driven by writing Timestamp keys before a
 * restart.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using O = UnityEngine.Object;

public class CareTests
{
    /// <summary>
    /// The three food kinds a fresh save holds, in the order matching the counts 4, 3 and 2
    /// asserted below. The feeding tests sum over this array and zero each kind through its
    /// CandyCount key.
    /// </summary>
    static readonly string[] candies = { "Конфета", "Леденец", "Шоколадка" };

    [Fact]
    public void StartLoadsMainWithCountersRingsAndBlinkingBear()
    {
        using var game = new Game();
        // These prefs are written after the constructor has already started the game once, so only
        // the second start below reads them.
        PlayerPrefs.SetInt("coinsCount", 120);
        PlayerPrefs.SetFloat("levelPoints", 250);
        SaveManager.leaderboardShown = true;
        // Calls player.Start directly rather than game.Start, so no frames run yet and the first
        // dump still catches the loader mid-progress.
        game.player.Start();
        Assert.Matches(@"process: Загрузка сцены\.\.\. \(\d+%\)", game.Run("show"));
        // Half a second of play is expected to finish loading. The 250 points then show as level 3
        // with the circle at 0.12, which is 20/169 rounded, the same figure CoreTests checks.
        var show = game.Run("wait 0.5", "show");
        Assert.DoesNotContain("Загрузка", show);
        foreach (var s in new[] { "windows: WindowGameplay", "coinsText: 120", "levelText: 3", "levelPointsText: 250", "levelCircle: 0.12", "FoodRing", "ShowerRing", "SmileRing", "SleepRing" })
            Assert.Contains(s, show);
        var eyes = MainController.Instance.eyesController;
        // Steps one frame at a time until the random blink closes the eyes. The 400-frame cap
        // stops a missing blink from hanging the test, and the Equal that follows reports that
        // case.
        for (int i = 0; i < 400 && eyes.currentType != EyesType.Lock; i++) game.player.Frames(1);
        Assert.Equal(EyesType.Lock, eyes.currentType);
        // The closed-eye state is expected to end within 0.2 s and fall back to Simple.
        game.Run("wait 0.2");
        Assert.Equal(EyesType.Simple, eyes.currentType);
    }

    [Fact]
    public void NeedsFollowSavedTimestampsAndSurviveRestart()
    {
        using var game = new Game();
        // Smile is read here so the restart below can be shown to keep it, since its Timestamp2
        // key is left alone.
        Assert.Equal(new[] { 4, 3, 2 }, candies.Select(SaveManager.GetFoodItemCount));
        var smile = MainController.Instance.valuesController.values[2];
        Assert.InRange(smile, 0, 84);
        // Current Unix time in seconds, counted from the epoch converted to local time, which is
        // the unit the Timestamp keys are compared against.
        int now = (int)(DateTime.Now - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds;
        // Needs 0, 1 and 3 are dated 2000, 440 and 6000 seconds back. The restart is expected to
        // turn these into the ring values checked below.
        PlayerPrefs.SetInt("Timestamp0", now - 2000);
        PlayerPrefs.SetInt("Timestamp1", now - 440);
        PlayerPrefs.SetInt("Timestamp3", now - 6000);
        game.Start();
        var show = game.Run("show");
        // The Sleep ring shows 1.00 for the oldest timestamp, so the ring is expected to stop at
        // full rather than run past it.
        foreach (var s in new[] { "FoodRing: 0.67", "ShowerRing: 0.22", "SleepRing: 1.00" }) Assert.Contains(s, show);
        var main = MainController.Instance;
        Assert.Equal(smile, main.valuesController.values[2], 0.2f);
        // Each ring's colour sprite is expected to follow its fill level, giving a different
        // colour for each of the three needs.
        Assert.Equal(new[] { "yellow", "green", "red" }, new[] { 0, 1, 3 }.Select(i => main.valuesController.colorCircles[i].sprite.name));
        // Dirt overlays follow the shower need: the first is half visible and the second has a
        // negative alpha, meaning it is hidden.
        Assert.Equal(0.5f, main.dirts[0].color.a, 1);
        Assert.True(main.dirts[1].color.a < 0);
        Assert.Equal(4, SaveManager.GetFoodItemCount("Конфета"));
    }

    [Fact]
    public void LevelUpOpensDialogAndPaysLevelTimes100()
    {
        using var game = new Game();
        // 100 points sits just below the level-2 threshold, so the points sleep adds push the bear
        // over it. The reward is level times 100, so 2 × 100 = 200 coins.
        SaveManager.levelPoints = 100;
        var show = game.Run("click ChooseAction3", "tap sleep", "wait 1", "show");
        Assert.Contains("Ураааа, Ты достиг 2 уровня! Держи 200 монет за старания :)", show);
        Assert.Contains("levelText: 2", show);
        Assert.Contains("coinsText: 200", show);
        Assert.Equal(200, SaveManager.coinsCount);
        // The level-up dialog pauses the game, and OK must put timeScale back to 1.
        game.Run("click OK");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LevelUpPaysOnce()
    {
        using var game = new Game();
        // 150 points is already level 2. Setting it opens the level-up dialog, which OK dismisses
        // right away.
        SaveManager.levelPoints = 150;
        game.Run("click OK");
        // Recomputing at the same level and then earning more points must not pay the 200 coins a
        // second time or reopen the dialog.
        MainController.Instance.UpdateLevelPoints();
        game.Run("click ChooseAction3", "tap sleep", "wait 1");
        Assert.True(SaveManager.levelPoints > 150);
        Assert.Equal(200, SaveManager.coinsCount);
        Assert.False(Game.Find<WindowDialog>().gameObject.activeSelf);
    }

    [Fact]
    public void FeedingEatsDraggedCandyOrOffersShop()
    {
        using var game = new Game();
        // A high frequency keeps the interstitial counter from firing during the clicks below.
        Game.Find<WindowGameplay>().adsFreq = 99;
        var values = MainController.Instance.valuesController;
        var food = values.values[0];
        game.Run("click ChooseAction0");
        // The food action spawns one FoodObject per candy in stock: 4 + 3 + 2 = 9.
        Assert.Equal(9, O.FindObjectsOfType<FoodObject>().Length);
        // Dragging the first candy onto the bear and releasing it is expected to play the eating
        // sound.
        Assert.Contains("[sound] hrr", game.Run("down candy#1", "move 0.5 -0.6", "up", "wait 0.1"));
        // The candy nearest under the pointer is taken: any of the three kinds, 300..600 points each.
        Assert.Equal(8, candies.Sum(SaveManager.GetFoodItemCount));
        Assert.Equal(8, O.FindObjectsOfType<FoodObject>().Length);
        Assert.True(values.values[0] > food);
        // The range covers the points awarded for feeding, whichever candy kind was picked.
        Assert.InRange(SaveManager.levelPoints, 15, 30);

        // Empties every stock through the raw key, bypassing SaveManager, so the next food action
        // finds nothing to offer.
        foreach (var n in candies) PlayerPrefs.SetInt("CandyCount" + n, 0);
        // ChooseFap switches away first, so that ChooseAction0 opens the food action again.
        Assert.Contains("В наличии нет конфет", game.Run("click ChooseFap", "click ChooseAction0", "show"));
        // Accepting the offer opens the shop window.
        game.Run("click YES");
        Assert.True(Game.Find<WindowShop>().gameObject.activeSelf);
    }

    [Fact]
    public void FullBearRefusesCandyAndKeepsIt()
    {
        using var game = new Game();
        // 5000 food points fill the need, so the bear refuses the candy. Its count, the spawned
        // objects and the level points all stay unchanged.
        MainController.Instance.valuesController.AddPoints(ActionType.Food, 5000);
        Assert.Contains("[sound] dont", game.Run("click ChooseAction0", "down candy#1", "move 0.5 -0.6", "up"));
        Assert.Equal(4, SaveManager.GetFoodItemCount("Конфета"));
        Assert.Equal(9, O.FindObjectsOfType<FoodObject>().Length);
        Assert.Equal(0, SaveManager.levelPoints);
    }

    [Fact]
    public void SpongeOverBearRaisesShowerAndMakesBubbles()
    {
        using var game = new Game();
        var main = MainController.Instance;
        var before = main.valuesController.values[1];
        // Holds the sponge at the origin over the bear for 1.5 s, which is expected to raise the
        // Shower need, award points and spawn bubbles.
        game.Run("click ChooseAction1", "down sponge", "move 0 0", "wait 1.5");
        Assert.True(main.valuesController.values[1] > before);
        Assert.True(SaveManager.levelPoints > 4);
        // Bubbles are parented under the bear collider, so a child count above zero shows they
        // were made.
        Assert.True(main.bearCollider.transform.childCount > 0);
    }

    [Fact]
    public void TapTogglesSleepThatRaisesSleepUntilLeaving()
    {
        using var game = new Game();
        var main = MainController.Instance;
        var before = main.valuesController.values[3];
        var sleep = Game.Find<ActionSleep>();
        Assert.Contains("[sound] nightMusic", game.Run("click ChooseAction3", "tap sleep"));
        Assert.Equal(EyesType.Sleep, main.eyesController.currentType);
        Assert.True(sleep.shadow.activeSelf && sleep.nightMusic.isPlaying);
        // Day music is muted to volume 0 while the night track plays.
        Assert.Equal(0, SoundManager.Instance.music.volume);
        game.Run("wait 3");
        Assert.True(main.valuesController.values[3] > before);
        Assert.True(SaveManager.levelPoints >= 5);

        // A second tap wakes the bear, and a third tap puts it back to sleep, so the action
        // toggles.
        game.Run("tap sleep");
        Assert.Equal(EyesType.Simple, main.eyesController.currentType);
        Assert.False(sleep.shadow.activeSelf || sleep.nightMusic.isPlaying);
        game.Run("tap sleep");
        Assert.True(sleep.shadow.activeSelf);
        // Switching to another action while asleep must end sleep the same way waking does, and
        // restore day music to volume 1.
        game.Run("click ChooseAction1");
        Assert.Equal(EyesType.Simple, main.eyesController.currentType);
        Assert.False(sleep.shadow.activeSelf || sleep.nightMusic.isPlaying);
        Assert.Equal(1, SoundManager.Instance.music.volume);
    }

    [Fact]
    public void TouchZonesReactAndShareSendsScreenshot()
    {
        using var game = new Game();
        var main = MainController.Instance;
        // The Eye zone is expected to play voice3 and close the eyes, and the Puzo zone switches
        // the emotion to Wow.
        Assert.Contains("[sound] voice3", game.Run("click ChooseFap", "tap Eye"));
        Assert.Equal(EyesType.Lock, main.eyesController.currentType);
        game.Run("tap Puzo");
        Assert.Equal(EmotionType.Wow, main.emoController.currentEmotion);
        var pupils = GameObject.Find("BLACK").transform;
        // A press at (2, 3) moves the pupils toward the pointer, up and to the right. Release
        // recentres them exactly at zero.
        game.Run("down 2 3");
        Assert.True(pupils.localPosition.x > 0.05f && pupils.localPosition.y > 0.05f);
        game.Run("up");
        Assert.Equal(Vector3.zero, pupils.localPosition);

        Assert.Contains("Сфотографировать Валерку", game.Run("click ShareButton", "show"));
        var log = game.Run("click YES", "wait 0.2");
        // The screenshot lands in the game's own data folder, and sharing is logged as the Android
        // calls the player records.
        var file = Path.Combine(game.data, "Valerka.png");
        Assert.True(File.Exists(file));
        Assert.Contains("[java] android.net.Uri.parse(file://" + file + ")", log);
        Assert.Contains("currentActivity.startActivity(android.content.Intent.createChooser)", log);
    }
}
