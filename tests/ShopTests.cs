/*
 * Exercises the shop, the settings page, ads and the timed prompts through scene commands. Buying
 * checks both coins and level locks and logs a Sale analytics line. Applied clothes and
 * backgrounds show up as scene objects. Several tests restart with game.Start to show that
 * settings, purchases and one-time prompts persist in PlayerPrefs.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ShopTests
{
    [Fact]
    public void ShopSellsFoodAndRefusesWhenShort()
    {
        using var game = new Game();
        var o = game.Run("click OpenShop", "click Buy#1", "show");
        // With no coins the purchase is refused and the stock stays at 4.
        Assert.Contains("dialogText: Недостаточно монет.", o);
        Assert.Contains("levelNeededText: УРОВЕНЬ 3", o);
        Assert.Equal(4, SaveManager.GetFoodItemCount("Конфета"));
        SaveManager.coinsCount = 500;
        o = game.Run("click OK", "click Buy#1", "show");
        Assert.Contains("[analytics] Sale category=Food name=Конфета byAds=false", o);
        // The candy costs 20, so 500 − 20 = 480.
        Assert.Contains("coinsCount: 480", o);
        Assert.Equal(5, SaveManager.GetFoodItemCount("Конфета"));
        Assert.Contains("dialogText: Нужно достигнуть 3 уровня", game.Run("click LevelLock", "show"));
        // Buying by ad adds the item without spending coins, bypassing the level lock that
        // LevelLock explains.
        o = game.Run("click OK", "click ShowAds", "show");
        Assert.Contains("byAds=true", o);
        Assert.Contains("dialogText: Добавлен продукт: Мороженое", o);
        Assert.Equal(1, SaveManager.GetFoodItemCount("Мороженое"));
        Assert.Equal(480, SaveManager.coinsCount);
        Assert.Contains("coinsText: 480", game.Run("click OK", "click BackToGameplay", "show"));
    }

    [Fact]
    public void ClothesAndBackgroundsApplyOnTheBear()
    {
        using var game = new Game();
        SaveManager.coinsCount = 500;
        var o = game.Run("click OpenShop", "click ChangePage1", "show");
        Assert.DoesNotContain("Корона", o);
        // Buying and applying the cap on the clothes page creates a scene object with its name,
        // and Unapply removes it.
        o = game.Run("click Buy#1", "click Apply");
        Assert.Contains("[analytics] Sale category=Cloth name=Кепка", o);
        Assert.Equal("Кепка", SaveManager.GetAppliedCloth(ClothType.Hat));
        Assert.NotNull(GameObject.Find("Кепка"));
        game.Run("click Unapply");
        Assert.Null(GameObject.Find("Кепка"));
        Assert.Equal("", SaveManager.GetAppliedCloth(ClothType.Hat));
        // 150 points clears the background's level lock. The cap and the background together bring
        // 500 down to 300.
        SaveManager.levelPoints = 150;
        game.Run("click OK", "click ChangePage3", "click Buy#2", "click Apply");
        Assert.Equal("Кладбище", SaveManager.SelectedBackground);
        Assert.NotNull(GameObject.Find("Кладбище"));
        Assert.Equal(300, SaveManager.coinsCount);
        // Marked bought directly, the crown appears in the shop only after a restart rebuilds the
        // page.
        SaveManager.BuyProduct(ProductType.Cloth, "Корона");
        game.Start();
        Assert.Contains("productNameText: Корона", game.Run("click OpenShop", "click ChangePage1", "show"));
    }

    [Fact]
    public void CoinsPagePaysForVideoAndVkGroup()
    {
        using var game = new Game();
        Assert.Contains("CoinsPage", game.Run("click OpenShopOnCoins", "show"));
        var o = game.Run("click ShowAdsForCoins", "show");
        Assert.Contains("dialogText: Тебе начислено 100 дополнительных монет!", o);
        // After a rewarded video the button hides and a cooldown counts down from about 35 s,
        // reaching about 25 s ten seconds later.
        Assert.Matches("timerText: 00:3[45]", o);
        Assert.DoesNotContain("ShowAdsForCoins", o);
        Assert.Matches("timerText: 00:2[45]", game.Run("click OK", "wait 10", "show"));
        // Skipped and Failed results each show their own message and pay nothing, so coins stay at
        // 100.
        Advertisement.result = ShowResult.Skipped;
        o = game.Run("wait 25", "click ShowAdsForCoins", "show");
        Assert.Contains("посмотреть видео полностью!", o);
        Advertisement.result = ShowResult.Failed;
        Assert.Contains("dialogText: Ошибка загрузки видео!", game.Run("click OK", "click ShowAdsForCoins", "show"));
        Assert.Equal(100, SaveManager.coinsCount);
        // EnterVk pays 300 once, bringing 100 to 400, and the button then disappears.
        o = game.Run("click OK", "click EnterVk", "click OK", "show");
        Assert.Contains("coinsCount: 400", o);
        Assert.DoesNotContain("EnterVk", o);
        Assert.Equal(400, SaveManager.coinsCount);
    }

    [Fact]
    public void SettingsToggleSoundAndOpenLinks()
    {
        using var game = new Game();
        // Both toggles are turned off, after which no clicks play sounds and the link buttons only
        // print [url] lines.
        game.Run("click OpenSettings", "click MusicChange", "click SoundChange");
        Assert.False(SaveManager.musicOn || SaveManager.soundsOn);
        Assert.True(SoundManager.Instance.music.mute);
        var o = game.Run("click Rate", "click OpenVkPage", "click SendEmail", "click BackToGameplay", "click ChooseAction0");
        Assert.DoesNotContain("[sound]", o);
        Assert.Contains("[url] market://details?id=com.SomeDeveloper.MyValerka", o);
        Assert.Contains("[url] vk://vk.com/public000000000", o);
        Assert.Contains("[url] mailto:?subject=", o);
        Assert.Contains("windows: WindowGameplay", game.Run("show"));
        // After a restart only sounds are turned back on. The music button stays dimmed to alpha
        // 0.5 and the music stays muted.
        game.Start();
        game.Run("click OpenSettings", "click SoundChange");
        var s = Game.Find<WindowSettings>();
        Assert.Equal(0.5f, s.musicButton.color.a);
        Assert.Equal(1f, s.soundButton.color.a);
        Assert.True(SoundManager.Instance.music.mute);
        o = game.Run("click Quit");
        Assert.Contains("[sound] click", o);
        Assert.Contains("[quit]", o);
    }

    [Fact]
    public void LeaderboardKeepsAndRestoresPoints()
    {
        using var game = new Game();
        Assert.True(Social.localUser.authenticated);
        SaveManager.levelPoints = 120;
        game.Start();
        // Deleting the prefs file and restarting makes the game restore the 120 points from the
        // leaderboard.
        File.Delete(Path.Combine(game.data, "playerprefs.json"));
        game.Start();
        Assert.Equal(120, SaveManager.levelPoints);
        Assert.Contains("Опыт восстановлен", game.Run("show"));
        // The leaderboard offer is expected to come about 3 s after the restore dialog closes, not
        // within 2 s.
        Assert.DoesNotContain("рейтинг", game.Run("click OK", "wait 2", "show"));
        Assert.Contains("Хочешь посмотреть рейтинг", game.Run("wait 1", "show"));
        Assert.Contains("1. Player 120", game.Run("click YES"));
    }

    [Fact]
    public void EveryThirdClickShowsAnInterstitial()
    {
        using var game = new Game();
        // The first two action clicks show no ad, and the third triggers an interstitial while
        // still switching the action.
        var o = game.Run("click ChooseAction0", "click ChooseAction1", "wait 1.5");
        Assert.DoesNotContain("[admob]", o);
        Assert.Contains("[admob] interstitial shown", game.Run("click ChooseAction3", "wait 1.5"));
        Assert.Equal(ActionType.Sleep, MainController.Instance.CurrentAction);
        // With ads removed, three clicks after a restart show no interstitial.
        SaveManager.adsRemoved = true;
        game.Start();
        o = game.Run("click ChooseAction0", "click ChooseAction1", "click ChooseAction3", "wait 1.5");
        Assert.DoesNotContain("[admob]", o);
        Assert.Equal(ActionType.Sleep, MainController.Instance.CurrentAction);
    }

    [Fact]
    public void RatePromptComesOnceAfterFiveMinutes()
    {
        using var game = new Game();
        // The rate prompt appears between 299 and 301 s of play and never again after it is
        // answered.
        Assert.DoesNotContain("dialogText", game.Run("wait 299", "show"));
        var o = game.Run("wait 2", "show");
        Assert.Contains("понравилась ли тебе эта игра?", o);
        Assert.Contains("поставить оценку", game.Run("click YES", "show"));
        Assert.Contains("[url] market://", game.Run("click YES"));
        Assert.DoesNotContain("dialogText", game.Run("wait 301", "show"));
    }

    [Fact]
    public void NewGamePromoOpensOnceAfterTenSeconds()
    {
        using var game = new Game();
        // The new-game offer appears at about 10 s, and once answered it does not return after a
        // restart.
        Assert.DoesNotContain("WindowNewGame", game.Run("wait 9", "show"));
        Assert.Contains("newGameText", game.Run("wait 1.5", "show"));
        Assert.Contains("[url] market://details?id=com.SomeDeveloper.valerun3D", game.Run("click YES"));
        game.Start();
        Assert.DoesNotContain("WindowNewGame", game.Run("wait 11", "show"));
    }
}
