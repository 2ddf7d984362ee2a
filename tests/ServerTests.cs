/*
 * Runs the online features against a local server built by Server.Create. Start launches the
 * server on a free port and passes its address to the game as the HTTP proxy, in real-time mode,
 * since replies arrive on wall-clock time. Get calls the server directly with proxying off, to
 * seed or inspect data. Redeem and Until then poll frames until the game shows a request's result.
 * Dispose stops the server after each test.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Xunit;

public class ServerTests : IDisposable
{
    WebApplication app;
    string url;
    WindowDialog dialog => Game.Find<WindowDialog>();
    WindowChat chat => Game.Find<WindowChat>();
    WindowPromoCode promo => Game.Find<WindowPromoCode>();

    Game Start(string signIn = null, params string[] args)
    {
        // Port 0 lets the OS pick a free port, and app.Urls reports the one actually bound once
        // the app has started.
        app = Server.Create(new[] { "--urls", "http://127.0.0.1:0" }.Concat(args).ToArray());
        app.StartAsync().Wait();
        url = app.Urls.First();
        return new Game(proxy: url, realTime: true, signIn: signIn);
    }

    public void Dispose() => app?.StopAsync().Wait();

    /// <summary>
    /// The handler turns the proxy off so this call goes straight to the server rather than through
    /// the game's setting.
    /// </summary>
    string Get(string path) => new HttpClient(new HttpClientHandler { UseProxy = false }).GetStringAsync(url + "/MyMyValerka/" + path).Result;

    static void Until(Game game, Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++) game.player.Frames(1);
        Assert.True(done());
    }

    void Redeem(Game game, string code)
    {
        game.Run("type input " + code, "click CheckPromoCode");
        // The check button is hidden while a request is in flight, so its return marks the reply
        // as handled.
        Until(game, () => promo.checkButton.activeSelf);
    }

    [Fact]
    public void PromoCodesToggleAdminAndPayOnce()
    {
        using var game = Start();
        // Checking with an empty field is answered locally, without a request.
        game.Run("click OpenSettings", "click OpenPromoCodePage", "click CheckPromoCode");
        Assert.Equal("Введите промо-код!", dialog.dialogText.text);
        // The admin code toggles admin mode: the first use turns it on and shows the chat admin
        // buttons, and the second use turns it off.
        game.Run("click OK", "type input ADMIN_CODE_PLACEHOLDER", "click CheckPromoCode");
        Assert.True(SaveManager.adminMode && chat.adminButtons.activeSelf);
        Assert.Equal("Admin mode : True", dialog.dialogText.text);
        game.Run("click OK", "type input ADMIN_CODE_PLACEHOLDER", "click CheckPromoCode");
        Assert.False(SaveManager.adminMode);

        var code = Get("PromoCodes/addPromo.php?prize=coins_50&oneTime=oneTime");
        // The upper-cased form is accepted, so codes are matched case-insensitively.
        Redeem(game, code.ToUpper());
        Assert.Equal("Добавлено 50 монет.", dialog.dialogText.text);
        Assert.Equal(50, SaveManager.coinsCount);
        Assert.Equal("50", MainController.Instance.coinsText.text);
        // A oneTime code fails on reuse and pays nothing the second time.
        Redeem(game, code);
        Assert.Equal($"Промо-код \"{code}\" не существует или уже был использован.", promo.statusText.text);
        Assert.Equal(50, SaveManager.coinsCount);
    }

    [Fact]
    public void ReusableCodePaysOncePerDevice()
    {
        using var game = Start();
        // A lot code is reusable across players but pays only once per device, and the same holds
        // for a clothes prize.
        var code = Get("PromoCodes/addPromo.php?prize=points_40&oneTime=lot");
        var cloth = Get("PromoCodes/addPromo.php?prize=clothes_Корона&oneTime=lot");
        game.Run("click OpenSettings", "click OpenPromoCodePage");
        Redeem(game, code);
        Assert.Equal("Добавлено 40 очков опыта.", dialog.dialogText.text);
        Redeem(game, code);
        Assert.Equal($"Промо-код \"{code}\" уже был использован на этом устройстве.", promo.statusText.text);
        Assert.Equal(40, SaveManager.levelPoints);
        Redeem(game, cloth);
        Assert.Equal("Добавлена одежда: \nКорона", dialog.dialogText.text);
        // The input field is cleared after a successful redemption.
        Assert.Equal("", promo.input.text);
        Redeem(game, cloth);
        Assert.Equal($"Промо-код \"{cloth}\" уже был использован на этом устройстве.", promo.statusText.text);
        // A clothes prize makes the item appear on the shop's clothes page.
        var o = game.Run("click OK", "click BackToSettings", "click BackToGameplay", "click OpenShop", "click ChangePage1", "show");
        Assert.Contains("productNameText: Корона", o);
    }

    [Fact]
    public void ChatLogsInRefreshesAndSendsOnePer5s()
    {
        // The refuse setting makes sign-in fail, so the chat loads but keeps the input hidden.
        using var game = Start(signIn: "refuse");
        game.Run("click OpenChat");
        Until(game, () => chat.chatText.text.Contains("Добро пожаловать в чат!"));
        Assert.False(chat.inputObject.activeSelf);
        // Clearing the variable lets the LogIn click succeed. A message sent directly under
        // another nickname then shows up on refresh.
        Environment.SetEnvironmentVariable("PLAY_GAMES_SIGNIN", null);
        game.Run("click LogIn");
        Get("Chat/send.php?nickName=Ivan&message=Hi");
        Until(game, () => chat.inputObject.activeSelf && chat.chatText.text.Contains("Ivan:</color> Hi"));
        Assert.False(chat.loginButton.activeSelf);
        game.Run("type input Привет всем", "click SendMessage");
        Until(game, () => chat.chatText.text.Contains("<color=black>Player:</color> Привет всем"));
        // A second message within 5 s is refused with a dialog.
        game.Run("type input ещё", "click SendMessage");
        Assert.Equal("Можно отправлять только одно сообщение в 5 сек.", dialog.dialogText.text);
    }

    [Fact]
    public void AdminBansUnbansAndClears()
    {
        using var game = Start();
        SaveManager.adminMode = true;
        game.Run("click OpenChat");
        Until(game, () => chat.inputObject.activeSelf);
        // BanCurrenUser toggles: the first click bans the named user, and the later click unbans
        // them.
        game.Run("click ChangePage1", "type userInput Player", "click BanCurrenUser");
        Until(game, () => dialog.dialogText.text == "Пользователь Player заблокирован!");
        SaveManager.adminMode = false;
        game.Run("click ChangePage0", "type input Привет", "click SendMessage");
        Until(game, () => dialog.dialogText.text == "Вы заблокированы в этом чате.");
        // A banned user's message is not stored on the server.
        Assert.DoesNotContain("Привет", Get("Chat/getChat.php"));
        game.Run("click ChangePage1", "click BanCurrenUser");
        Until(game, () => dialog.dialogText.text == "Пользователь Player разблокирован!");
        game.Run("click ClearChat");
        Until(game, () => dialog.dialogText.text == "История очищена!");
        // A cleared chat leaves the text as a single newline.
        Until(game, () => chat.chatText.text == "\n");
    }

    [Fact]
    public void AdminAddsCodesListsThemAndTheyRedeem()
    {
        using var game = Start();
        SaveManager.adminMode = true;
        // ChangeOneTime switches the new code to reusable. The first code keeps the default prize,
        // a background.
        game.Run("click OpenChat", "click ChangePage1", "click ChangeOneTime", "click AddPromo");
        Until(game, () => dialog.dialogText.text.StartsWith("Добавлено! Код: "));
        var lot = dialog.dialogText.text.Split(' ').Last();
        // The second code goes back to oneTime and switches to a coin prize of 70. The dialog ends
        // with the code, hence the split on spaces.
        game.Run("click ChangeOneTime", "click ChangeType", "type prizeInput 70", "click AddPromo");
        Until(game, () => !dialog.dialogText.text.EndsWith(lot));
        var code = dialog.dialogText.text.Split(' ').Last();
        game.Run("click SelectPage1");
        var helper = Game.Find<PromoHelper>();
        // Page 1 lists active codes with prize and mode. Page 2, checked later, lists used codes
        // with the redeemer's name.
        Until(game, () => helper.currentCodes.text == $"{lot} background_Комната lot\n{code} coins_70 oneTime");

        game.Run("click BackToGameplay", "click OpenSettings", "click OpenPromoCodePage");
        Redeem(game, code);
        Assert.Equal(70, SaveManager.coinsCount);
        game.Run("click BackToSettings", "click BackToGameplay", "click OpenChat", "click SelectPage2");
        Until(game, () => helper.usedCodes.text == $"{code} coins_70 Player");
    }

    [Fact]
    public void DisabledChatShowsItsReason()
    {
        // The extra arguments make the server report the chat as disabled with the given reason.
        using var game = Start(null, "--chat-disabled", "Чат на ремонте");
        game.Run("click OpenChat");
        Until(game, () => chat.errorObject.activeSelf);
        Assert.Equal("Чат на ремонте", chat.errorText.text);
        Assert.False(chat.inputObject.activeSelf);
    }

    [Fact]
    public void NoServerShowsErrors()
    {
        // A started listener that never accepts holds the port, so requests get no HTTP reply.
        // After Stop the port refuses connections, and the test expects a different error text for
        // that case.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        using var game = new Game(proxy: "http://" + port.LocalEndpoint, realTime: true);
        game.Run("click OpenChat");
        Until(game, () => chat.errorObject.activeSelf);
        Assert.Equal("Невозможно подключиться к серверу.", chat.errorText.text);
        port.Stop();
        game.Run("click BackToGameplay", "click OpenSettings", "click OpenPromoCodePage");
        Redeem(game, "abc");
        Assert.Equal("Ошибка проверки кода", promo.statusText.text);
        game.Run("click BackToSettings", "click BackToGameplay", "click OpenChat");
        Until(game, () => chat.errorText.text == "Нет подключения к интернету.");
    }
}
