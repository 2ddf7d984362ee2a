/*
 * Covers the three mini-games, voice recording, the aquarium background, SuperButton press
 * feedback and the shop's bar reset. Open starts a game at chosen level points with the Smile need
 * prefilled and navigates into a mini-game. Until then steps frames until the game reaches the
 * state a tap needs. Rewards are checked as deltas of coins, level points and the Timestamp2 value
 * that Smile reads.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests
{
    /// <summary>
    /// The raw saved value behind the Smile need. Tests compare it before and after a hit to
    /// measure the gain.
    /// </summary>
    static int Smile => PlayerPrefs.GetInt("Timestamp2");

    // Opens game n at the given level points; the Smile need is filled first so it cannot be clamped.
    static Game Open(int n, int points)
    {
        var game = new Game();
        SaveManager.levelPoints = points;
        MainController.Instance.valuesController.AddPoints(ActionType.Smile, 4000);
        // OK first dismisses the level-up dialog that setting the points can open, before the
        // games menu is entered.
        game.Run("click OK", "click ChooseAction2", "click ChooseGame" + n);
        return game;
    }

    static void Until(Game game, Func<bool> done, int cap = 3000)
    {
        // Advances one frame at a time up to the cap, then asserts, so a state that never comes
        // fails instead of hanging.
        for (int i = 0; i < cap && !done(); i++) game.player.Frames(1);
        Assert.True(done());
    }

    [Fact]
    public void GamesMenuTogglesLocksAndExplains()
    {
        using var game = new Game();
        Assert.Contains("ChooseGame2", game.Run("click ChooseAction2", "show"));
        Assert.DoesNotContain("ChooseGame2", game.Run("click ChooseAction2", "show"));
        // Game 1 is locked below level 2, and the explanation dialog pauses time until OK.
        Assert.Contains("со 2-го уровня", game.Run("click ChooseAction2", "click ChooseGame1", "show"));
        Assert.Equal(0, Time.timeScale);
        game.Run("click OK");
        Assert.Equal(1, Time.timeScale);
        // 370 points is still below level 4, so game 2 stays locked while game 1 opens.
        SaveManager.levelPoints = 370;
        Assert.Contains("с 4-го уровня", game.Run("click OK", "click ChooseGame2", "show"));
        Assert.Equal(0, Time.timeScale);
        game.Run("click OK", "click ChooseGame1");
        Assert.True(Game.Find<GamePage>().gamesPages[1].activeSelf);
        Assert.Contains("нажать на медведя", game.Run("click HowToPlay", "show"));
        game.Run("click OK");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AppleHitPaysBearHitAngersMissOnlyShoots()
    {
        using var game = Open(0, 0);
        var aim = Game.Find<AimContr>();
        var emo = MainController.Instance.emoController;
        // A hit counts only when the aim is at full size and its centre lies inside the collider's
        // bounds. The z coordinate is fixed before the bounds test.
        bool On(Collider2D c) { var p = aim.aimObj.position; p.z = -0.1f; return aim.aimObj.localScale.x == 1 && c.bounds.Contains(p); }
        CircleCollider2D Apple() => aim.appleObject.GetComponent<CircleCollider2D>();
        int smile = Smile;
        Until(game, () => On(Apple()));
        Assert.Contains("[sound] popal", game.Run("tap aimContr"));
        // An apple hit pays 10 coins, 3 level points and 40 on the Smile value.
        Assert.Equal(10, SaveManager.coinsCount);
        Assert.Equal(3, SaveManager.levelPoints);
        Assert.Equal(smile + 40, Smile);

        game.Run("wait 1.5");
        // Waits for a full-size aim over neither target, so the tap is a pure miss.
        Until(game, () => aim.aimObj.localScale.x == 1 && !On(Apple()) && !On(aim.bearCollider));
        var log = game.Run("tap aimContr");
        Assert.Contains("[sound] shot", log);
        Assert.DoesNotContain("coin", log);
        Assert.NotEqual(EmotionType.Angry, emo.currentEmotion);

        // Hitting the bear angers it and pays nothing, so coins stay at 10.
        Until(game, () => On(aim.bearCollider) && !On(Apple()));
        game.Run("tap aimContr");
        Assert.Equal(EmotionType.Angry, emo.currentEmotion);
        Assert.Equal(10, SaveManager.coinsCount);
    }

    [Fact]
    public void WhackAMoleHitPaysMissSounds()
    {
        // 101 points meets the level-2 requirement for game 1.
        using var game = Open(1, 101);
        var bear = Game.Find<ActionGame2>().yellowBear;
        bool Near(float v, params float[] at) => at.Any(a => Math.Abs(v - a) < 0.01f);
        // Waits until the bear sits on one of the nine hole positions, a 3 × 3 grid of these x and
        // y values.
        Until(game, () => Near(bear.position.x, -1.95f, 0, 1.95f) && Near(bear.position.y, 1.4f, -0.2f, -1.8f));
        int coins = SaveManager.coinsCount, smile = Smile;
        Assert.Contains("[sound] boom", game.Run("tap yellowBear"));
        Assert.Equal(coins + 10, SaveManager.coinsCount);
        // A hit adds 3 points, giving 101 + 3 = 104.
        Assert.Equal(104, SaveManager.levelPoints);
        Assert.Equal(smile + 30, Smile);
        // A tap far from the bear plays the miss sound and pays nothing.
        Assert.Contains("[sound] miss", game.Run("tap 2.8 4.5"));
        Assert.Equal(coins + 10, SaveManager.coinsCount);
    }

    [Fact]
    public void SpinnerGameTurnsAndCatches()
    {
        // 1000 points clears the level-4 lock on game 2.
        using var game = Open(2, 1000);
        var snake = Game.Find<BearSnake>().transform;
        float A() => snake.eulerAngles.z;
        // Holding on the left side turns the snake counterclockwise, into 1..89 degrees, and
        // holding on the right turns it clockwise, into 271..359.
        game.Run("down -1 0", "wait 0.1");
        Assert.InRange(A(), 1, 89);
        game.Run("move 1 0", "wait 0.2", "up");
        Assert.InRange(A(), 271, 359);
        float a = A();
        Until(game, () => A() != a, 600);
        // The difference is wrapped into 0..360, and then the shorter way round is taken. For
        // example, going from 350 to 80 gives d = 90, so the free turn after release is a
        // 90-degree step.
        float d = (A() - a + 360) % 360;
        Assert.Equal(90, Math.Min(d, 360 - d), 1);

        int coins = SaveManager.coinsCount, smile = Smile;
        // Only the spinner still to be caught has its collider enabled.
        Spinner Live() => Object.FindObjectsOfType<Spinner>().Single(s => s.GetComponent<CircleCollider2D>().enabled);
        var first = Live();
        for (int i = 0; i < 1200 && SaveManager.coinsCount == coins; i++)
        {
            var v = Live().transform.position - snake.position;
            // atan2(-x, y) gives the target's bearing in degrees counterclockwise from up,
            // matching the z angle. Adding 540 and wrapping yields a signed error in -180..180.
            // For example, a target at 10° with the snake at 350° gives (10 − 350 + 540) % 360 −
            // 180 = 20, so the snake holds left.
            d = ((float)(Math.Atan2(-v.x, v.y) * 180 / Math.PI) - A() + 540) % 360 - 180;
            game.Run(Math.Abs(d) < 3 ? "up" : d > 0 ? "down -1 0" : "down 1 0");
        }
        // A catch pays 5 coins, 2 points and 30 on Smile, and a fresh spinner then becomes the
        // live one.
        Assert.Equal(coins + 5, SaveManager.coinsCount);
        Assert.Equal(1002, SaveManager.levelPoints);
        Assert.Equal(smile + 30, Smile);
        Assert.NotSame(first, Live());
    }

    [Fact]
    public void VoiceRecordsUpToFiveSecondsAndTalks()
    {
        using var game = new Game();
        var log = game.Run("click Rec", "show");
        Assert.Contains("[microphone] recording", log);
        Assert.Contains("sayText: Говори!", log);
        log = game.Run("wait 6", "show");
        // Recording is capped at 5 s even though 6 s pass, after which the clip plays back while
        // the bear shows the Talking emotion.
        Assert.Contains("[microphone] recorded 5.0 s", log);
        Assert.Contains("[sound] recording", log);
        Assert.DoesNotContain("sayText", log);
        Assert.Equal(EmotionType.Talking, MainController.Instance.emoController.currentEmotion);
        // The R key starts the same record-and-play cycle as the Rec button.
        log = game.Run("key R");
        Assert.Contains("[microphone] recording", log);
        Assert.Contains("[sound] recording", log);
    }

    [Fact]
    public void AquariumFishSwimInAndTurnWhenTapped()
    {
        using var game = new Game();
        SaveManager.SelectedBackground = "Аквариум";
        // The background is read at start, so a restart is needed to load the aquarium.
        game.Start();
        var fish = Object.FindObjectsOfType<Fish>().Single().transform;
        float x = Math.Abs(fish.position.x);
        game.Run("wait 0.3");
        // The fish swims toward the centre, and a tap turns it back outward.
        Assert.True(Math.Abs(fish.position.x) < x);
        x = Math.Abs(fish.position.x);
        game.Run("tap fish", "wait 0.3");
        Assert.True(Math.Abs(fish.position.x) > x);
    }

    [Fact]
    public void SuperButtonsShrinkWhilePressedAndClick()
    {
        using var game = new Game();
        Assert.Contains("[sound] click", game.Run("click OpenSettings"));
        foreach (var b in Object.FindObjectsOfType<SuperButton>())
        {
            // A null event is enough here, and each press must shrink to 0.95 and release restore
            // 1.
            b.OnPointerDown(null);
            Assert.Equal(0.95f, b.transform.localScale.x, 3);
            b.OnPointerUp(null);
            Assert.Equal(1f, b.transform.localScale.x, 3);
        }
    }

    [Fact]
    public void ShopBackResetsTheMovedBar()
    {
        using var game = new Game();
        var rect = (RectTransform)Game.Find<Bar>().transform;
        rect.anchoredPosition = new Vector2(0, 300);
        rect.anchorMin = Vector2.one;
        // Leaving the shop is expected to reset the bar's anchors and position to its defaults.
        game.Run("click OpenShop", "click BackToGameplay");
        Assert.Equal(0, rect.anchoredPosition.y);
        Assert.Equal(0, rect.anchorMin.x);
    }
}
