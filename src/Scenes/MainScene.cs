/*
 * Builds the main scene in dependency order: the camera, then products from JSON and the shared
 * prefabs, then backgrounds, the bear and its touch zones, managers, hidden windows, the action
 * objects, the three mini-games, the gameplay UI, the shop, settings, chat and dialogs. Objects
 * are created before the fields that reference them are set, and several are shared. The pupils
 * transform goes to shower, fap and aim. The bear collider goes to shower and MainController. One
 * coin prefab serves all three games. The same Product instances gain their image and obj here and
 * are then handed to the shop pages.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout {
    /// <summary>
    /// Fixes the order of the four need rings and circles. spendSeconds below has one entry per
    /// need, in the same order.
    /// </summary>
    static readonly string[] needs = { "Food", "Shower", "Smile", "Sleep" };

    static void BuildMain() {
        Camera();
        Product[] products = LoadProducts();
        var coinPrefab = CoinPrefab();
        var candyPrefab = CandyPrefab();
        var applePrefab = ApplePrefab();
        // Stored in Engine.resources instead of a field, so it is reached only by the name
        // "productPrefab".
        Engine.resources["productPrefab"] = ProductPrefab();

        // Фоны: по объекту на каждый фон из магазина, один из них - аквариум
        var backgrounds = Obj("backgrounds", null, 0, 0, 10);
        // Each background product gets art and a hidden picture at z 10, behind everything else.
        foreach (var product in products.Where(p => p.type == ProductType.Background)) {
            product.image = Art(product.name);
            product.obj = Hidden(Picture(product.name, backgrounds.transform).gameObject);
        }
        // First throws unless the JSON has a product named Аквариум. It must be a Background
        // product, because only those were given an obj above.
        var spawner = products.First(p => p.name == "Аквариум").obj.AddComponent<FishSpawner>();
        spawner.prefab = Scripted<Fish>("fish");
        spawner.sprites = Arts("fish", 3);
        spawner.minY = -3;
        spawner.maxY = 3;
        spawner.X = 4;
        // zBack 9 lies just in front of the backgrounds at z 10. zFor -0.5 lies in front of the
        // bear.
        spawner.zBack = 9;
        spawner.zFor = -0.5f;

        // Медведь
        var bear = Obj("bear", null);
        Picture("body", bear.transform);
        // Four dirt layers, dirt0 to dirt3, sit 0.05 in front of the body.
        var dirts = Enumerable.Range(0, 4).Select(i => Picture("dirt" + i, bear.transform, 0, 0, -0.05f)).ToArray();
        var emotions = Obj("emotions", bear.transform, 0, 0.8f, -0.1f).AddComponent<EmotionController>();
        // One hidden picture per EmotionType name, in enum declaration order.
        emotions.emoObjects = Enum.GetNames(typeof(EmotionType)).Select(n => Hidden(Picture(n, emotions.transform).gameObject)).ToArray();
        var eyes = Obj("eyes", bear.transform, 0, 1.2f, -0.1f).AddComponent<EyesController>();
        eyes.anim = eyes.gameObject.AddComponent<Animator>();
        eyes.anim.runtimeAnimatorController = new RuntimeAnimatorController { name = "eyes" };
        eyes.eyessObjects = Enum.GetNames(typeof(EyesType)).Select(n => Picture(n, eyes.transform).gameObject).ToArray();
        // Only the first EyesType picture starts visible.
        foreach (var other in eyes.eyessObjects.Skip(1)) other.SetActive(false);
        // The pupils sit at z -0.2, just in front of the eyes at -0.1. Their transform is shared
        // by the shower, fap and apple game.
        var pupils = Picture("BLACK", Obj("pupils", bear.transform, 0, 1.2f, -0.2f).transform).transform;
        Collider<BoxCollider2D>(Obj("mouth", bear.transform, 0, 0.9f, -0.1f), 0.8f, 0.5f, "mouth");
        foreach (var cloth in products.Where(p => p.type == ProductType.Cloth)) {
            cloth.image = Art(cloth.name);
            // Clothes sit at z -0.3, in front of the face pictures, and stay hidden until shown.
            cloth.obj = Hidden(Picture(cloth.name, bear.transform, 0, 0, -0.3f).gameObject);
        }
        // A hidden polygon from (-1.5, -2) to (1.5, 2) around the bear. Both the shower and
        // MainController receive it.
        var bearCollider = Collider<PolygonCollider2D>(Hidden(Obj("bearCollider", bear.transform)), 3, 4);
        var touchZones = Hidden(Obj("TouchZones", bear.transform, 0, 0, -0.5f));
        // Rows are indexed by the TouchZoneType integer value and hold x, y, width and height.
        // Value 0 gives a zone at (0, -0.5) with a 1.6 × 1.2 box. TouchZoneType must have values 0
        // to 5 only, or the lookup below throws IndexOutOfRangeException.
        float[][] zonePlaces = { new[] { 0, -0.5f, 1.6f, 1.2f }, new[] { 0, 0.7f, 0.8f, 0.4f }, new[] { 0, 1.2f, 1.4f, 0.5f },
            new[] { -1.4f, -0.2f, 0.6f, 1.2f }, new[] { 0.9f, -1.8f, 0.8f, 0.5f }, new[] { 0, -1.3f, 0.6f, 0.4f } };
        foreach (TouchZoneType type in Enum.GetValues(typeof(TouchZoneType))) {
            var place = zonePlaces[(int)type];
            var zone = Obj(type.ToString(), touchZones.transform, place[0], place[1]);
            Collider<BoxCollider2D>(zone, place[2], place[3]);
            zone.AddComponent<TouchZone>().zoneType = type;
        }

        // Менеджеры
        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.music = Audio(sound.gameObject, "music");
        // Only the music source has a clip and loops. The voice and sound sources start empty.
        sound.music.loop = true;
        sound.voice = Audio(sound.gameObject);
        sound.sounds = Audio(sound.gameObject);
        sound.coinClip = Clip("coin");
        sound.clickClip = Clip("click");
        sound.congratClip = Clip("congrat");
        var canvas = Ui("Canvas", null).transform;
        var ads = new GameObject("AdsManager").AddComponent<AdsManager>();
        ads.shadow = Icon("adsShadow", ads.transform);
        // A fully transparent overlay that ignores raycasts, so it never blocks input.
        ads.shadow.color = new Color(0, 0, 0, 0);
        ads.shadow.raycastTarget = false;
        new GameObject("LeaderboardManager").AddComponent<LeaderboardManager>();
        new GameObject("BuyManager").AddComponent<BuyManager>();
        new GameObject("Timers").AddComponent<Timers>();
        new GameObject("NativeShare").AddComponent<NativeShare>();
        var main = new GameObject("MainController").AddComponent<MainController>();
        var values = new GameObject("ValuesController").AddComponent<ValuesController>();

        // Окна
        var gameplay = Ui("WindowGameplay", canvas).AddComponent<WindowGameplay>();
        // Only the gameplay window starts active. The other windows are hidden.
        var shop = Hidden(Ui("WindowShop", canvas)).AddComponent<WindowShop>();
        var settings = Hidden(Ui("WindowSettings", canvas)).AddComponent<WindowSettings>();
        var promo = Hidden(Ui("WindowPromoCode", canvas)).AddComponent<WindowPromoCode>();
        var chat = Hidden(Ui("WindowChat", canvas)).AddComponent<WindowChat>();
        var dialog = Hidden(Ui("WindowDialog", canvas)).AddComponent<WindowDialog>();
        var newGame = Hidden(Ui("WindowNewGame", canvas)).AddComponent<WindowNewGame>();
        // Hidden at start. It is also given to fap, whose share routine toggles it.
        var raycastBlocker = Hidden(Icon("raycastBlocker", canvas).gameObject);

        // Действия, в порядке ActionType
        var food = Hidden(Obj("food", null)).AddComponent<ActionFood>();
        // The sponge starts at (2, -3, -3). Sleep sits at z 5, behind the bear.
        var shower = Hidden(Obj("sponge", null, 2, -3, -3)).AddComponent<ActionShower>();
        var smile = Hidden(Obj("smile", null)).AddComponent<GamePage>();
        var sleep = Hidden(Obj("sleep", null, 0, 0, 5)).AddComponent<ActionSleep>();
        var fap = Hidden(Obj("fap", null)).AddComponent<ActionFap>();

        // Every Food product shares the one candy prefab as its obj.
        food.foodObjects = new[] { candyPrefab };
        food.clips = Clips("food", 3);
        food.hrrs = Clips("hrr", 2);
        food.stopSounds = Clips("dont", 2);
        // The plate polygon runs from (-2.5, -1.6) to (2.5, 1.6) around a point at y -2.4.
        food.plateCollider = Collider<PolygonCollider2D>(Obj("plate", food.transform, 0, -2.4f), 5, 3.2f);
        food.bearObject = bear.transform;
        foreach (var candy in products.Where(p => p.type == ProductType.Food)) {
            candy.image = Art(candy.name);
            candy.obj = candyPrefab;
        }

        shower.gameObject.AddComponent<SpriteRenderer>().sprite = Art("sponge");
        Collider<BoxCollider2D>(shower.gameObject, 1, 1);
        shower.bubblesPrefab = Prefab("bubble", go => go.AddComponent<SpriteRenderer>());
        shower.sprites = Arts("bubble", 3);
        shower.bearCollider = bearCollider;
        shower.spongePos = Obj("spongePos", shower.transform, 0, 0.3f).transform;
        shower.eyes = pupils;
        shower.clips = Clips("shower", 3);
        shower.speedX = 1;
        shower.speedY = 1.3f;
        shower.deltaX = 0.1f;
        shower.deltaY = 0.05f;

        // A 6 × 10 box covers the visible play area, and the apple and mole games use the same
        // size.
        Collider<BoxCollider2D>(sleep.gameObject, 6, 10);
        sleep.bearTransform = bear.transform;
        sleep.bearZzzPos = Obj("bearZzzPos", sleep.transform, 0, -1.5f, -5).transform;
        sleep.bearZzzPos.localScale = Vector3.one * 0.8f;
        sleep.notePrefab = Scripted<Note>("note");
        sleep.sprites = Arts("note", 3);
        sleep.moment = Clip("moment");
        sleep.nightMusic = Audio(sleep.gameObject, "nightMusic");
        sleep.sleepHat = Hidden(Picture("sleepHat", bear.transform, 0, 2, -0.4f).gameObject);
        sleep.shadow = Hidden(Icon("shadow", canvas).gameObject);

        fap.eyesBlack = pupils;
        fap.bearObject = bear.transform;
        fap.TouchZones = touchZones;
        fap.raycastBlocker = raycastBlocker;
        fap.cameraShot = Clip("cameraShot");
        fap.flashlight = Scripted<Flashlight>("flashlight");
        // The share button is the only UI inside the fap object, under a shareButtons child.
        Button(Ui("shareButtons", fap.transform).transform, fap._ShareButton_);

        // Игры: яблоко, жёлтый медведь, спиннеры
        smile.gamesPages = new[] { "appleGame", "moleGame", "snakeGame" }.Select(n => Hidden(Obj(n, smile.transform))).ToArray();
        var aim = Obj("aimContr", smile.gamesPages[0].transform, 0, 0.5f, -5).AddComponent<AimContr>();
        Collider<BoxCollider2D>(aim.gameObject, 6, 10);
        aim.bearCollider = Collider<PolygonCollider2D>(Obj("bearTarget", smile.gamesPages[0].transform, 0, -0.5f, -0.1f), 2.6f, 3.6f);
        // The apple game gets its own apple instance under page 0, and the prefab itself is also
        // kept for later apples.
        aim.appleObject = UnityEngine.Object.Instantiate(applePrefab, smile.gamesPages[0].transform);
        aim.aimObj = Picture("aim", aim.transform).transform;
        aim.anim = aim.aimObj.gameObject.AddComponent<Animator>();
        aim.ouchClips = Clips("ouch", 2);
        aim.popal = Clip("popal");
        aim.chtoZaIgra = Clip("chtoZaIgra");
        aim.shot = Clip("shot");
        aim.eyes = pupils;
        aim.applePrefab = applePrefab;
        aim.coinPrefab = coinPrefab;
        aim.arrowPrefab = Scripted<Arrow>("arrow");
        // The chained assignments give x and y equal ranges: 1.5 limits and speeds from 0.4 to
        // 1.2.
        aim.maxX = aim.maxY = 1.5f;
        aim.minSpeedX = aim.minSpeedY = 0.4f;
        aim.maxSpeedX = aim.maxSpeedY = 1.2f;

        var mole = smile.gamesPages[1].AddComponent<ActionGame2>();
        Collider<BoxCollider2D>(mole.gameObject, 6, 10);
        // Back and hole strips form rows at y -0.4, -2 and -3.6, all at z -0.9.
        mole.back2 = Picture("back2", mole.transform, 0, -0.4f, -0.9f).transform;
        mole.back3 = Picture("back3", mole.transform, 0, -2, -0.9f).transform;
        mole.back4 = Picture("back4", mole.transform, 0, -3.6f, -0.9f).transform;
        mole.holes1 = Picture("holes1", mole.transform, 0, -0.4f, -0.9f).transform;
        mole.holes2 = Picture("holes2", mole.transform, 0, -2, -0.9f).transform;
        mole.yellowBear = Picture("yellowBear", mole.transform, 0, 0, -1).transform;
        mole.yellowBear.gameObject.AddComponent<YellowBear>();
        mole.yellowBearCollider = Collider<CircleCollider2D>(mole.yellowBear.gameObject, 1.2f, 1.2f);
        mole.face1 = Picture("face1", mole.yellowBear, 0, 0, -0.01f).gameObject;
        // Starts with face1 shown and face2 hidden.
        mole.face2 = Hidden(Picture("face2", mole.yellowBear, 0, 0, -0.01f).gameObject);
        mole.hammer = Picture("hammer", mole.transform, 2, -3.5f, -2).transform;
        mole.hammer.gameObject.AddComponent<Animator>();
        mole.coinPrefab = coinPrefab;
        mole.booms = Clips("boom", 2);
        mole.missClip = Clip("miss");

        var snake = Picture("bearSnake", smile.gamesPages[2].transform, 0, 0, -1).gameObject.AddComponent<BearSnake>();
        // Zero gravity keeps the physics body from falling during play.
        snake.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        Collider<BoxCollider2D>(snake.gameObject, 0.6f, 0.6f);
        snake.coinPrefab = coinPrefab;
        snake.spinnerPrefab = Scripted<Spinner>("spinner", Arts("spinner", 3));
        snake.whip = Clip("whip");
        snake.clips = Clips("snake", 3);
        snake.speed = 1.5f;
        snake.rotatePower = 3;
        // One spinner is placed at (1, 1.2, -2) and reparented onto the snake page, so it shows
        // and hides with that page.
        UnityEngine.Object.Instantiate(snake.spinnerPrefab, new Vector3(1, 1.2f, -2), Quaternion.identity).transform.parent = snake.transform.parent;
        foreach (var border in new[] { "Top", "Bottom", "Left", "Right" }) {
            // Top gives side 2.5 and across true, so a wall at (0, 2.5) with a 5.2 × 0.2 box
            // tagged borderTop. Left gives a wall at (-2.5, 0) with a 0.2 × 5.2 box. A half-length
            // of 2.6 overshoots the ±2.5 walls by 0.1, which closes the corners.
            float side = border == "Top" || border == "Right" ? 2.5f : -2.5f;
            bool across = border == "Top" || border == "Bottom";
            var wall = Obj("border" + border, smile.gamesPages[2].transform, across ? 0 : side, across ? side : 0, -1);
            Collider<BoxCollider2D>(wall, across ? 5.2f : 0.2f, across ? 0.2f : 5.2f, "border" + border);
        }

        // Экран игры
        var ui = gameplay.transform;
        var upButtons = Ui("upButtons", ui);
        upButtons.AddComponent<Bar>();
        // The same object is hidden by the share routine so the buttons stay out of the
        // screenshot.
        fap.upButtons = upButtons;
        gameplay.settingsButton = Button(upButtons.transform, gameplay._OpenSettings_).gameObject;
        gameplay.shopButton = Button(upButtons.transform, gameplay._OpenShop_).gameObject;
        // Buttons kept in no field can still be clicked by their method name.
        Button(upButtons.transform, gameplay._OpenShopOnCoins_);
        gameplay.chatButton = Button(upButtons.transform, gameplay._OpenChat_).gameObject;
        Button(upButtons.transform, gameplay.ShowLeaderboard);
        // One button is stored both as gameplay.shareButton and as fap.button.
        gameplay.shareButton = fap.button = Button(ui, gameplay._ChooseFap_).gameObject;
        for (int i = 0; i < 4; i++) {
            // All four buttons share the call name ChooseAction, so the text player tells them
            // apart only by #N suffixes.
            Button(ui, gameplay.ChooseAction, i);
        }
        main.gamesButtons = Hidden(Ui("gamesButtons", ui));
        for (int i = 0; i < 3; i++) {
            Button(main.gamesButtons.transform, smile._ChooseGame_, i);
        }
        smile.howToButton = Hidden(Button(ui, smile.HowToPlay).gameObject);
        var changeGame = Hidden(Ui("changeGameButton", ui));
        // Argument 2 is smile's position in main.actionsObjects. Its parent starts hidden, and
        // every game page holds a reference to that parent.
        Button(changeGame.transform, gameplay.ChooseAction, 2);
        foreach (var page in smile.gamesPages) {
            page.AddComponent<GameButtonChanger>().changeGameButton = changeGame;
        }

        main.coinsText = Label("coinsText", ui);
        main.levelText = Label("levelText", ui);
        main.levelPointsText = Label("levelPointsText", ui);
        // The level circle and the four need rings are filled icons, so show prints their fill
        // amounts.
        main.levelCircle = Icon("levelCircle", ui, true);
        values.circleFills = needs.Select(n => Icon(n + "Ring", ui, true)).ToArray();
        values.colorCircles = needs.Select(n => Icon(n + "Circle", ui)).ToArray();
        // Three state sprites: green, yellow and red.
        values.colorSprites = new[] { Art("green"), Art("yellow"), Art("red") };
        values.spendSeconds = new[] { 3000, 2000, 4000, 5000 };

        var recorder = new GameObject("PitchAudioSource").AddComponent<PitchAudioSource>();
        Audio(recorder.gameObject);
        // The record button keeps a filled Image on its own object. The black-and-white icon and
        // the "Говори!" label start hidden.
        recorder.button = Button(ui, recorder._Rec_).gameObject;
        recorder.buttonImage = recorder.button.AddComponent<Image>();
        recorder.buttonImage.type = Image.Type.Filled;
        recorder.imageMicro = Icon("imageMicro", recorder.button.transform);
        recorder.imageBw = Icon("imageBw", recorder.button.transform);
        recorder.imageBw.enabled = false;
        recorder.sayText = Hidden(Label("sayText", ui, "Говори!").gameObject);
        recorder.imgRec = Art("rec");
        recorder.imgSimple = Art("simple");

        main.emoController = emotions;
        main.eyesController = eyes;
        main.valuesController = values;
        main.dirts = dirts;
        // Five action objects exist but only four ChooseAction buttons (0 to 3). Fap is chosen
        // through its own _ChooseFap_ button.
        main.actionsObjects = new[] { food.gameObject, shower.gameObject, smile.gameObject, sleep.gameObject, fap.gameObject };
        main.clips = Clips("voice", 6);
        main.bearCollider = bearCollider.gameObject;
        main.bearTransform = bear.transform;
        // Assigned last, after every MainController reference above is in place.
        main.CurrentAction = ActionType.None;

        // Магазин
        var shopUi = shop.transform;
        shop.coinsCount = Label("coinsCount", shopUi);
        // Four category buttons pass 0 to 3 to _ChangePage_, each with an added Image.
        // categoriesColors holds one colour per category.
        shop.categoriesImages = Enumerable.Range(0, 4).Select(i => Button(shopUi, shop._ChangePage_, i).gameObject.AddComponent<Image>()).ToArray();
        shop.categoriesColors = new[] { new Color(1, 0.8f, 0.6f), new Color(0.6f, 0.8f, 1), new Color(1, 0.9f, 0.4f), new Color(0.7f, 1, 0.7f) };
        // The back button carries two persistent listeners. It is named after the first one,
        // _BackToGameplay_, and then also resets the bar position.
        Button(shopUi, shop._BackToGameplay_).onClick.AddPersistentListener((Action)upButtons.GetComponent<Bar>().ResetPosition);
        // Indexed by (int)ProductType, so the enum must have exactly the values 0 to 3.
        shop.productPages = new ProductShop[4];
        foreach (ProductType type in Enum.GetValues(typeof(ProductType))) {
            var page = Ui(type + "Page", shopUi);
            // The coins page has no product list, so continue skips the scroll content built for
            // the other pages.
            if (type == ProductType.Coins) {
                shop.productPages[(int)type] = CoinsPage(page, settings);
                continue;
            }
            var content = Ui("content", Ui("scroll", page.transform).transform);
            Ui("top", content.transform).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -120);
            var productShop = page.AddComponent<ProductShop>();
            productShop.productsType = type;
            // These are the same Product objects that received image and obj earlier in this
            // method.
            productShop.products = products.Where(p => p.type == type).ToArray();
            shop.productPages[(int)type] = productShop;
        }

        // Настройки и промо-коды
        var settingsUi = settings.transform;
        settings.musicButton = Button(settingsUi, settings.MusicChange).gameObject.AddComponent<Image>();
        settings.soundButton = Button(settingsUi, settings.SoundChange).gameObject.AddComponent<Image>();
        Button(settingsUi, settings._BackToGameplay_);
        Button(settingsUi, settings._Rate_);
        Button(settingsUi, settings._OpenPromoCodePage_);
        Button(settingsUi, settings._OpenVkPage_);
        Button(settingsUi, settings._SendEmail_);
        Button(settingsUi, settings._Quit_);
        settings.promoCodePage = promo.gameObject;

        promo.input = Field("input", promo.transform);
        promo.statusText = Label("statusText", promo.transform);
        promo.checkButton = Button(promo.transform, promo.CheckPromoCode).gameObject;
        promo.checkingButton = Hidden(Label("checkingButton", promo.transform, "Проверка...").gameObject);
        Button(promo.transform, promo._BackToSettings_);

        // Runs after every shop page is assigned, because PromoHelper takes two of them from
        // shop.Page.
        BuildChat(chat, shop);

        // Диалоги
        dialog.dialogText = Label("dialogText", dialog.transform);
        dialog.yesBtn = Button(dialog.transform, dialog._YES_).gameObject;
        dialog.noBtn = Button(dialog.transform, dialog._NO_).gameObject;
        dialog.okBtn = Button(dialog.transform, dialog._OK_).gameObject;
        Label("newGameText", newGame.transform, "Новая игра про Валерку! Хочешь посмотреть?");
        Button(newGame.transform, newGame._YES_);
        Button(newGame.transform, newGame._NO_);
    }

    static InputField Field(string name, Transform parent) {
        var field = Ui(name, parent).AddComponent<InputField>();
        // The child label becomes the field's textComponent. The chat's current-user text is read
        // back from it.
        field.textComponent = Label(name + "Text", field.transform);
        return field;
    }

    static CoinsShop CoinsPage(GameObject page, WindowSettings settings) {
        var coins = page.AddComponent<CoinsShop>();
        coins.productsType = ProductType.Coins;
        // An empty product array, since coins are earned through the buttons here and not listed
        // as products.
        coins.products = new Product[0];
        coins.buttonEnter = Button(page.transform, coins._EnterVk_).gameObject;
        coins.buttonAlready = Label("buttonAlready", page.transform, "Ты уже в группе").gameObject;
        coins.adsWatch = Button(page.transform, coins._ShowAdsForCoins_).gameObject;
        coins.adsUnavilable = Label("adsUnavilable", page.transform, "Видео недоступно").gameObject;
        coins.timerText = Label("timerText", page.transform);
        return coins;
    }

    static void BuildChat(WindowChat chat, WindowShop shop) {
        var chatPage = Ui("chatPage", chat.transform);
        var adminPage = Hidden(Ui("adminPage", chat.transform));
        // Page 0 is the chat and page 1 the admin view, matching the two _ChangePage_ buttons
        // below.
        chat.pages = new[] { chatPage, adminPage };
        chat.chatText = Label("chatText", chatPage.transform);
        chat.inputObject = Hidden(Ui("inputObject", chatPage.transform));
        chat.input = Field("input", chat.inputObject.transform);
        chat.sendButton = Button(chat.inputObject.transform, chat._SendMessage_).gameObject;
        chat.dotButton = Hidden(Label("dotButton", chat.inputObject.transform, "...").gameObject);
        chat.loginButton = Button(chatPage.transform, chat._LogIn_).gameObject;
        chat.errorObject = Hidden(Ui("errorObject", chatPage.transform));
        chat.errorText = Label("errorText", chat.errorObject.transform);
        Button(chat.transform, chat._BackToGameplay_);
        chat.adminButtons = Hidden(Ui("adminButtons", chat.transform));
        Button(chat.adminButtons.transform, chat._ChangePage_, 0);
        Button(chat.adminButtons.transform, chat._ChangePage_, 1);
        Button(chat.adminButtons.transform, chat._ClearChat_);
        chat.adminColor = new Color(1, 0, 0);
        chat.adminName = "Валерка";

        var admin = adminPage.transform;
        chat.currentUserText = Field("userInput", admin).textComponent;
        // The two buttons pass -1 and 1 to the same method.
        Button(admin, chat._GetUserFromList_, -1);
        Button(admin, chat._GetUserFromList_, 1);
        Button(admin, chat._BanCurrenUser_);

        var helper = adminPage.AddComponent<PromoHelper>();
        helper.shops = new[] { shop.Page(ProductType.Cloth), shop.Page(ProductType.Background) };
        helper.adminButtons = Ui("promoButtons", admin);
        var buttons = helper.adminButtons.transform;
        helper.typeText = Label("typeText", buttons);
        helper.nameText = Label("nameText", buttons);
        helper.oneTimeText = Label("oneTimeText", buttons, "Одноразовый");
        helper.input = Field("prizeInput", buttons);
        Button(buttons, helper._ChangeType_);
        helper.nameButton = Button(buttons, helper._ChangeName_).gameObject;
        Button(buttons, helper._ChangeOneTime_);
        Button(buttons, helper._AddPromo_);
        Button(buttons, helper._UpdateCurrent_);
        Button(buttons, helper._UpdateUsed_);
        helper.pages = new[] { "addPage", "currentPage", "usedPage" }.Select(n => Ui(n, admin)).ToArray();
        // One _SelectPage_ button per page, with arguments 0 to 2. The current and used code lists
        // sit on pages 1 and 2.
        for (int i = 0; i < helper.pages.Length; i++) {
            Button(buttons, helper._SelectPage_, i);
        }
        helper.currentCodes = Label("currentCodes", helper.pages[1].transform);
        helper.usedCodes = Label("usedCodes", helper.pages[2].transform);
    }
}
