/*
 * Checks the pieces other tests rely on: the PlayerPrefs keys and defaults behind SaveManager, the
 * level formula and level circle, JsonHelper array round-trips, the dialog window's callbacks and
 * timeScale handling, and timed emotion and eye states that fall back to the previous state. Every
 * test except the JSON one starts a Game, so the scene singletons exist and prefs go to a
 * throwaway folder.
 */
using System;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void SaveManagerKeysAndDefaults()
    {
        using var game = new Game();
        Assert.True(SaveManager.musicOn);
        Assert.False(SaveManager.adsRemoved);
        SaveManager.musicOn = false;
        // Booleans are stored as int, so false is written as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("musicOn"));
        Assert.False(SaveManager.musicOn);

        Assert.False(SaveManager.IsProductBought(ProductType.Food, "cake"));
        SaveManager.BuyProduct(ProductType.Food, "cake");
        // The purchase key joins the product type in lower case, the word bought and the product
        // name.
        Assert.Equal(1, PlayerPrefs.GetInt("isfoodboughtcake"));

        // An empty string, not null, means nothing is applied in that slot.
        Assert.Equal("", SaveManager.GetAppliedCloth(ClothType.Hat));
        SaveManager.ApplyCloth(ClothType.Hat, "Кепка");
        Assert.Equal("Кепка", PlayerPrefs.GetString("appliedHat"));

        SaveManager.AddFoodItem("cake", 2);
        SaveManager.RemoveFoodItem("cake");
        // Adding 2 and then removing 1 leaves 1 under the CandyCount key, and RemoveFoodItem takes
        // exactly one item.
        Assert.Equal(1, PlayerPrefs.GetInt("CandyCountcake"));
        SaveManager.adminMode = true;
        Assert.Equal(1, PlayerPrefs.GetInt("chatAdmin"));
    }

    [Fact]
    public void LevelsFollowTheCommentExamples()
    {
        using var game = new Game();
        // 250 points gives level 3, and the circle shows 20/169, about 0.118, of the way through
        // that level.
        SaveManager.levelPoints = 250;
        Assert.Equal(3, MainController.GetLevel);
        var main = MainController.Instance;
        Assert.Equal("3", main.levelText.text);
        Assert.Equal(20f / 169f, main.levelCircle.fillAmount, 3);
    }

    [Fact]
    public void JsonHelperRoundTripsArrays()
    {
        // JsonHelper wraps the array in an object with an Items field, because Unity's JsonUtility
        // serializes objects, not top-level arrays.
        var json = JsonHelper.ToJson(new[] { new Product { name = "Конфета", price = 20, type = ProductType.Food } });
        Assert.StartsWith("{\"Items\":[", json);
        var back = JsonHelper.FromJson<Product>(json);
        Assert.Equal("Конфета", back[0].name);
        Assert.Equal(20, back[0].price);
    }

    [Fact]
    public void DialogCallsTheChosenAnswer()
    {
        using var game = new Game();
        var dialog = Game.Find<WindowDialog>();
        string answer = null;
        // With only a yes callback given, NO must close the dialog without calling anything.
        dialog.OpenQuestion("?", () => answer = "yes");
        Assert.True(dialog.yesBtn.activeSelf && dialog.noBtn.activeSelf && !dialog.okBtn.activeSelf);
        game.Run("click NO");
        Assert.Null(answer);
        Assert.False(dialog.gameObject.activeSelf);
        dialog.OpenQuestion("?", () => answer = "yes", () => answer = "no");
        game.Run("click YES");
        Assert.Equal("yes", answer);
        // OpenInfo is called while paused to show that OK restores timeScale to 1, as well as
        // calling the callback.
        Time.timeScale = 0;
        dialog.OpenInfo("!", () => answer = "ok");
        game.Run("click OK");
        Assert.Equal("ok", answer);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TimedEmotionsAndEyesLockUntilBackToPrev()
    {
        using var game = new Game();
        var emotions = MainController.Instance.emoController;
        var eyes = MainController.Instance.eyesController;
        // Smile2 is set with no duration, so it is the state to fall back to. Angry lasts 0.3 s,
        // and Sad, set while Angry is still timed, is expected to be ignored.
        emotions.SetEmotion(EmotionType.Smile2);
        emotions.SetEmotion(EmotionType.Angry, 0.3f);
        emotions.SetEmotion(EmotionType.Sad);
        Assert.Equal(EmotionType.Angry, emotions.currentEmotion);
        // The eyes follow the same rule: Blink during the timed Sleep leaves Sleep showing, and
        // after the timeout the eyes return to Simple.
        eyes.SetEyes(EyesType.Sleep, 0.3f);
        eyes.SetEyes(EyesType.Blink);
        Assert.True(eyes.eyessObjects[(int)EyesType.Sleep].activeSelf);
        game.Run("wait 0.5");
        Assert.Equal(EmotionType.Smile2, emotions.currentEmotion);
        Assert.True(emotions.emoObjects[(int)EmotionType.Smile2].activeSelf);
        Assert.Equal(EyesType.Simple, eyes.currentType);
    }
}
