/*
 * Builds scene 0 entirely in code: it creates each object, adds its components, links their fields
 * and wires every button to the methods it calls. Build creates the scene managers, the player and
 * camera, the UI pages, the pools and the services. The page builders and prefab makers return
 * inactive, unparented objects that UI and the pools keep. Small helpers make the pieces: Go makes
 * an object, Img, Txt and Btn add UI parts, and Label adds a localized text. The order inside
 * Build matters, because a page builder can only wire a button to an object that already exists.
 */
using System.Linq;
using System.Reflection;
using com.ralvetro.services.PushNotificationService;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene 0, built as the scene file would build it: every object the scripts expect, their components
/// and the references between them, and the buttons wired to what they call. The page, platform,
/// obstacle and effect prefabs are inactive objects of their own. Art is blank placeholders.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// OBSTACLE_LAYER and WHEEL_LAYER are layer indices. Build stores OBSTACLE_LAYER in
    /// Layers.obstacle as a bitmask (1 &lt;&lt; 8 = 256), but stores WHEEL_LAYER in Layers.WHEEL as
    /// the plain index 9.
    /// </summary>
    public const int OBSTACLE_LAYER = 8;
    public const int WHEEL_LAYER = 9;

    /// <summary>Where the UI and the store shelf stand, away from the stairs so their colliders never meet.</summary>
    static readonly Vector3 UI_POSITION = new Vector3(1000, 0, 0);
    static readonly Vector3 SHELF_POSITION = new Vector3(2000, 0, 0);
    /// <summary>
    /// Pool moves the root of each ObjectPool here. It is the only place this position is used.
    /// </summary>
    static readonly Vector3 POOL_POSITION = new Vector3(0, -100, -100);

    /// <summary>
    /// The display names are indexed by Localize.Languages. LanguagePage casts i to that enum, so
    /// entry i must name enum value i. The array's length of 21 sets how many language buttons are
    /// made.
    /// </summary>
    static readonly string[] LANGUAGE_NAMES =
    {
        "English", "中文", "Português", "Bahasa Indonesia", "한국어", "Italiano", "Nederlands", "Deutsch", "اردو", "日本語", "Español",
        "Svenska", "Русский", "עברית", "Türkçe", "Tiếng Việt", "العربية", "Română", "Polski", "Ελληνικά", "Français"
    };

    /// <summary>
    /// Creates the whole scene in one pass. Session hands this method to Engine.Start as the
    /// builder for scene 0.
    /// </summary>
    public static void Build()
    {
        // Localize is kept in a local because LanguagePage wires its ChangeLanguage method to the
        // language buttons.
        Localize localize = Add<Localize>(Go("Localize"));
        SoundManager sound = Add<SoundManager>(Go("SoundManager"));
        // Reflection gives each public AudioSource field of SoundManager its own child object,
        // named after the field, holding a new AudioSource. A new AudioSource field added to
        // SoundManager is filled here without any change to this loop.
        foreach (FieldInfo field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            field.SetValue(sound, Add<AudioSource>(Go(field.Name, sound.transform)));
        Add<ScoreManager>(Go("ScoreManager"));
        Layers layers = Add<Layers>(Go("Layers"));
        // The obstacle setting gets a mask with bit 8 set, which matches the layer that Solid puts
        // on every obstacle part.
        layers.obstacle = 1 << OBSTACLE_LAYER;
        layers.WHEEL = WHEEL_LAYER;
        EnvironmentController environment = Add<EnvironmentController>(Go("EnvironmentController"));
        // There is a single environment, and its stair mesh is an empty mesh named "Stairs".
        environment.environments = new[] { new EnvironmentController.EnvironmentInfo { stairMesh = new Mesh { name = "Stairs" } } };

        GameObject player = Go("Player");
        Add<PlayerView>(player);
        // The player gets a 0.6-unit trigger box and a Rigidbody.
        Box(player, 0.6f, true);
        Add<Rigidbody>(player);
        GameObject cameraRig = Go("CameraView");
        CameraView cameraView = Add<CameraView>(cameraRig);
        // The rig follows the player's transform, and camParent points back at the rig itself.
        cameraView.target = player.transform;
        cameraView.camParent = cameraRig;
        GameObject camera = Go("Main Camera", cameraRig.transform);
        // The MainCamera tag is what lets Camera.main find this camera.
        camera.tag = "MainCamera";
        // The camera sits 2 units above and 10 units behind the rig it hangs from.
        camera.transform.localPosition = new Vector3(0, 2, -10);
        Add<Camera>(camera);

        UI ui = Add<UI>(Go("UI"));
        // UIButton sits on the UI object and every page builder receives it to wire its clicks, so
        // it has to exist before the pages are built.
        UIButton buttons = Add<UIButton>(ui.gameObject);
        ui.UICanvas = Add<Canvas>(Go("Canvas", ui.transform));
        ui.UICanvas.transform.position = UI_POSITION;
        // The loading panel starts inactive, and its colour has zero alpha.
        ui.iLoadingPanel = Img("LoadingPanel", ui.UICanvas.transform, false);
        ui.iLoadingPanel.color = new Color(0, 0, 0, 0);
        // Each page is an inactive prefab with no parent, and UI keeps a reference to each one.
        ui.menuPrefab = MenuPage(buttons);
        ui.gamePlayPrefab = GamePlayPage(buttons);
        ui.gameOverPrefab = GameOverPage(buttons);
        ui.fortuneWheelPrefab = FortunePage(buttons);
        // StoreEvents is created before PurchasePage because the Restore button calls its
        // InitializeRestoreTransactionEvents.
        StoreEvents storeEvents = Add<StoreEvents>(Go("StoreEvents"));
        ui.purchasePrefab = PurchasePage(buttons, storeEvents);
        ui.languagePrefab = LanguagePage(buttons, localize);
        // Only the menu is instantiated at start, and it becomes the current page. The copy is
        // renamed to the prefab's name because Session finds pages by comparing names, such as
        // currentActivePage against purchasePrefab.name.
        GameObject menu = Object.Instantiate(ui.menuPrefab);
        menu.name = ui.menuPrefab.name;
        // Passing false to SetParent keeps the page's local layout under the canvas. SetActive is
        // needed because the prefab was built inactive.
        menu.transform.SetParent(ui.UICanvas.transform, false);
        menu.SetActive(true);
        ui.currentActivePage = menu;

        GameManager gameManager = Add<GameManager>(Go("GameManager"));
        Tiling tiling = Add<Tiling>(Go("Tiling"));
        // The platform pool holds one prefab.
        gameManager.platformPool = Pool("PlatformPool", PlatformPrefab());
        ObstacleController obstacles = Add<ObstacleController>(Go("ObstacleController"));
        // The obstacle pool holds twenty prefabs with indices 0 to 19. Because ObstaclePrefab
        // picks the type as index % 3, there are seven of type 0, seven of type 1 and six of type
        // 2.
        obstacles.pool = Pool("ObstaclePool", Enumerable.Range(0, 20).Select(ObstaclePrefab).ToArray());
        obstacles.platformTiling = tiling;
        // The spawn transform is the obstacle pool's own root, which sits at POOL_POSITION.
        obstacles.spawnTransform = obstacles.pool.transform;
        obstacles.minTimeToSpawn = 1.5f;
        obstacles.maxTimeToSpawn = 3f;
        obstacles.maxActiveObstacles = 3;
        // The particle pool holds two prefabs, Burst and ColoredBurst.
        Add<ParticleManager>(Go("ParticleManager")).pool = Pool("ParticlePool", ParticlePrefab("Burst"), ParticlePrefab("ColoredBurst"));
        RubyTextController rubyText = Add<RubyTextController>(Go("RubyTextController"));
        // The "+1" text object is built inactive and serves as the prefab for the ruby text pool.
        // Its holder is the controller's own transform.
        GameObject marker = Go("RubyText", null, false);
        Add<TextMesh>(marker).text = "+1";
        rubyText.pool = Pool("RubyTextPool", marker);
        rubyText.holder = rubyText.transform;

        Navigation navigation = Add<Navigation>(Go("Navigation"));
        // The loading canvas starts inactive, but its panel child is active, so the panel shows
        // whenever the canvas is turned on.
        navigation.canvas = Add<Canvas>(Go("LoadingCanvas", navigation.transform, false));
        navigation.loadingPanel = Img("Panel", navigation.canvas.transform);
        PopUp(Add<Notification>(Go("Notification")), buttons);
        NewUpdateInfo updateInfo = Add<NewUpdateInfo>(Go("NewUpdateInfo"));
        // The update notice is a chain of UpdateInfo, then UpdatePanel, then the Close button.
        // Session treats UpdateInfo being active in the hierarchy as the notice being open.
        updateInfo.UpdateInfo = Go("UpdateInfo", updateInfo.transform);
        updateInfo.UpdatePanel = Go("UpdatePanel", updateInfo.UpdateInfo.transform);
        Btn("Close", updateInfo.UpdatePanel.transform, updateInfo.CloseUpdateInfo);
        Add<PushNotification>(Go("PushNotification"));

        Add<AdService>(Go("AdService"));
        Add<FBService>(Go("FBService"));
        Add<NativeActivity>(Go("NativeActivity"));
        Add<Permission>(Go("Permission"));
        PurchaseManager shelf = Add<PurchaseManager>(Go("PurchaseManager"));
        // The shelf stands at SHELF_POSITION, away from the pages, and its tiles are not children
        // of the purchase page. Session adds their buttons whenever the purchase page is shown.
        shelf.transform.position = SHELF_POSITION;
        // Four tiles are made, for indices 0 to 3, at local x positions 0, 3, 6 and 9.
        shelf.items = Enumerable.Range(0, 4).Select(i => StoreItem(i, shelf.transform)).ToArray();
        Add<CharacterRotation>(Go("CharacterRotation"));
    }

    /// <summary>
    /// Builds the menu prefab. Its extra buttons are split into two sets under UIButtonSetToggler.
    /// Set1 starts active, while Set2 starts inactive and 200 units lower, and the Toggle button
    /// calls toggler.ToggleButton. Label adds a localized text under a button, so that text is
    /// reported as the button's caption.
    /// </summary>
    static GameObject MenuPage(UIButton buttons)
    {
        GameObject page = Page("Menu");
        IncentiveService incentive = Add<IncentiveService>(page);
        UIButtonSetToggler toggler = Add<UIButtonSetToggler>(page);
        Label("tap", Btn("Play", page.transform, buttons.Play).transform);
        Label("purchase", Btn("Purchase", page.transform, buttons.Purchase).transform);
        Btn("Fortune", page.transform, buttons.Fortune);
        incentive.freeOfferButton = Btn("FreeGift", page.transform, buttons.FreeGift);
        // A lambda is needed here because WatchAd takes an argument and a UnityAction takes none.
        incentive.watchAdButton = Btn("WatchAd", page.transform, () => buttons.WatchAd(25));
        incentive.characterOfferButton = Btn("UnlockCharacter", page.transform, buttons.UnlockRandomCharacter);
        Btn("Toggle", page.transform, toggler.ToggleButton);

        toggler.set1 = Go("Set1", page.transform);
        Btn("Leaderboard", toggler.set1.transform, buttons.Leaderboard);
        Btn("Achievement", toggler.set1.transform, buttons.Achievement);
        Label("share", Btn("Share", toggler.set1.transform, buttons.Share).transform);
        Btn("Like", toggler.set1.transform, buttons.Like);

        toggler.set2 = Go("Set2", page.transform, false);
        toggler.set2.transform.localPosition = new Vector3(0, -200, 0);
        Label("language", Btn("Language", toggler.set2.transform, buttons.LanguagePage).transform);
        Label("more_games", Btn("MoreGames", toggler.set2.transform, buttons.MoreGames).transform);
        Add<UIAdButton>(page).removeButton = Btn("RemoveAd", toggler.set2.transform, buttons.RemoveAd);
        UISound uiSound = Add<UISound>(page);
        // The sound button's own Image is the one whose sprite UISound swaps between the two
        // sprites below.
        uiSound.soundImage = Btn("Sound", toggler.set2.transform, buttons.ToggleSound).GetComponent<Image>();
        uiSound.soundOnSprite = new Sprite { name = "sound_on" };
        uiSound.soundOffSprite = new Sprite { name = "sound_off" };
        return page;
    }

    /// <summary>
    /// Builds the gameplay prefab. It has score and best-score texts, a Pause button, two tutorial
    /// hints that start inactive, and an inactive Timer object with a loading bar image.
    /// </summary>
    static GameObject GamePlayPage(UIButton buttons)
    {
        GameObject page = Page("GamePlay");
        UIGamePlayScore score = Add<UIGamePlayScore>(page);
        Label("score", page.transform);
        score.scoreText = Txt("Score", page.transform);
        Label("best", page.transform);
        score.bestScoreText = Txt("Best", page.transform);
        Btn("Pause", page.transform, buttons.Pause);
        UIGamePlay gamePlay = Add<UIGamePlay>(page);
        gamePlay.tutorialLeft = Go("TutorialLeft", page.transform, false);
        Label("tutorial", gamePlay.tutorialLeft.transform);
        gamePlay.tutorialRight = Go("TutorialRight", page.transform, false);
        Label("tap", gamePlay.tutorialRight.transform);
        // Each hint's clip hands over to the other at its end.
        foreach (GameObject hint in new[] { gamePlay.tutorialLeft, gamePlay.tutorialRight })
            Clip(Add<AnimationEvents>(hint), 1, 1, "SwitchTutorial");
        GameObject timer = Go("Timer", page.transform, false);
        Add<Timer>(timer).loadingBar = Img("Bar", timer.transform);
        return page;
    }

    /// <summary>
    /// Builds the game-over prefab. It has the two score texts, Replay, Home, Share and Leaderboard
    /// buttons, and the Revive and Bonus buttons, which start hidden.
    /// </summary>
    static GameObject GameOverPage(UIButton buttons)
    {
        GameObject page = Page("GameOver");
        UIGameOverScore score = Add<UIGameOverScore>(page);
        Label("game_over", page.transform);
        Label("score", page.transform);
        score.scoreText = Txt("Score", page.transform);
        Label("best", page.transform);
        score.bestScoreText = Txt("Best", page.transform);
        UIGameOver gameOver = Add<UIGameOver>(page);
        Btn("Replay", page.transform, buttons.Replay);
        Btn("Home", page.transform, buttons.Home);
        gameOver.reviveButton = Btn("Revive", page.transform, buttons.Revive);
        gameOver.bonusButton = Btn("Bonus", page.transform, buttons.BonusRound);
        // GameManager.OnGameOverShowed shows the offers that apply.
        gameOver.reviveButton.SetActive(false);
        gameOver.bonusButton.SetActive(false);
        Label("share", Btn("Share", page.transform, buttons.Share).transform);
        Btn("Leaderboard", page.transform, buttons.Leaderboard);
        return page;
    }

    /// <summary>The free wheel (Fortune, hook and eight parts) above, the paid wheel (FortuneWheel, eight cells) below.</summary>
    static GameObject FortunePage(UIButton buttons)
    {
        // The free wheel uses 3D physics, and the paid wheel below it uses 2D physics. Both live
        // on the same page object.
        GameObject page = Page("Fortune");
        UIFortune uiFortune = Add<UIFortune>(page);
        Fortune fortune = Add<Fortune>(page);
        fortune.cellColor1 = new Color(1, 0.8f, 0.2f);
        fortune.cellColor2 = new Color(0.2f, 0.6f, 1);
        fortune.selectedColor = Color.white;
        // There are eight value sprites, named after the values 5 to 50 in the listed order.
        fortune.valueSprites = new[] { 5, 10, 15, 20, 25, 30, 40, 50 }.Select(v => new Sprite { name = v.ToString() }).ToArray();
        MeshLabel("challenge", page.transform);
        GameObject hook = Go("Hook", page.transform);
        // The hook is one unit above the page origin and has a 0.5-unit trigger box.
        hook.transform.localPosition = new Vector3(0, 1, 0);
        Box(hook, 0.5f, true);
        Add<FortuneHook>(hook);
        GameObject wheel = Go("Wheel", page.transform);
        Rigidbody wheelBody = Add<Rigidbody>(wheel);
        wheelBody.angularDrag = 0.8f;
        // The inertia tensor is 50 on every axis. Together with the angular drag of 0.8, this sets
        // how long a spin lasts.
        wheelBody.inertiaTensor = Vector3.one * 50;
        GameObject wheelParts = Go("WheelParts", wheel.transform);
        // Parts 1 to 8 are placed with OnRim(i). Part1 sits at 45° from the top, at about (0.71,
        // 0.71), and Part8 sits at 360°, back at (0, 1). Each part gets a background sprite with a
        // 0.5-unit non-trigger box and a separate Value sprite.
        for (int i = 1; i < 9; i++)
        {
            GameObject part = Go("Part" + i, wheelParts.transform);
            part.transform.localPosition = OnRim(i);
            GameObject background = Go("BgSprite", part.transform);
            Add<SpriteRenderer>(background);
            Box(background, 0.5f, false);
            Add<SpriteRenderer>(Go("Value", part.transform));
        }
        uiFortune.rotateButton = Btn("Rotate", page.transform, buttons.RotateWheel);
        uiFortune.watchAdButton = Btn("WatchAd", page.transform, () => buttons.WatchAd(25));

        FortuneWheel paid = Add<FortuneWheel>(page);
        // The paid wheel's hook is this 2D trigger on the page, offset to y = −3. Because
        // PaidWheel is at y = −4, the hook falls on the rim point OnRim(0) = (0, 1), where Cell50
        // starts.
        BoxCollider2D paidHook = Add<BoxCollider2D>(page);
        paidHook.isTrigger = true;
        paidHook.offset = new Vector2(0, -3);
        paidHook.size = new Vector2(0.5f, 0.5f);
        GameObject paidWheel = Go("PaidWheel", page.transform);
        paidWheel.transform.localPosition = new Vector3(0, -4, 0);
        paid.rb = Add<Rigidbody2D>(paidWheel);
        paid.rb.inertia = 5;
        paid.rb.angularDrag = 1;
        // Cell i gets values[i] and is named after it, so index 0 becomes Cell50 and index 5
        // becomes Cell25. Every cell is put on WHEEL_LAYER and given a 0.5-unit 2D box.
        int[] values = { 50, 75, 100, 150, 200, 25, 300, 500 };
        for (int i = 0; i < values.Length; i++)
        {
            GameObject cell = Go("Cell" + values[i], paidWheel.transform);
            cell.transform.localPosition = OnRim(i);
            cell.layer = WHEEL_LAYER;
            FourtuneWheelPart part = Add<FourtuneWheelPart>(cell);
            part.sprite = Add<SpriteRenderer>(cell);
            part.sprite.sprite = new Sprite { name = "cell" };
            part.value = values[i];
            Add<BoxCollider2D>(cell).size = new Vector2(0.5f, 0.5f);
        }
        paid.selectedSprite = new Sprite { name = "cell_selected" };
        paid.ps = Add<ParticleSystem>(Go("Confetti", page.transform));
        Label("currency", page.transform);
        paid.UIBalance = Txt("Balance", page.transform);
        paid.holder = Go("Holder", page.transform);
        // Spin calls the wheel's RotateWheel directly instead of going through UIButton.
        paid.spinButton = Btn("Spin", paid.holder.transform, paid.RotateWheel);
        paid.insufficientMessage = Go("NotEnough", page.transform);
        // The "not enough" message starts 600 units to the left of the page, and its Animator is
        // the effect the wheel plays.
        paid.insufficientMessage.transform.localPosition = new Vector3(-600, 0, 0);
        paid.notEnoughCurrencyEffect = Add<Animator>(paid.insufficientMessage);
        paid.UIResultPanel = Img("ResultPanel", page.transform, false);
        // The result panel starts inactive. UIResult is that same panel object.
        paid.UIResult = paid.UIResultPanel.gameObject;
        paid.UIResultValue = Txt("Result", paid.UIResultPanel.transform);
        Btn("SpinAgain", paid.UIResultPanel.transform, paid.RotateAgain);
        Btn("Back", page.transform, buttons.Back);
        return page;
    }

    /// <summary>
    /// Builds the purchase prefab. It has the balance text, an Animator for the "not enough"
    /// message, and the BuyRubies, Restore and Back buttons.
    /// </summary>
    static GameObject PurchasePage(UIButton buttons, StoreEvents storeEvents)
    {
        GameObject page = Page("Purchase");
        UIPurchasePageCurrency currency = Add<UIPurchasePageCurrency>(page);
        Label("purchase", page.transform);
        Label("currency", page.transform);
        currency.currencyText = Txt("Balance", page.transform);
        currency.notEnoughCurrency = Add<Animator>(Go("NotEnough", page.transform));
        Btn("BuyRubies", page.transform, buttons.BuyRubies);
        // Restore gets two listeners, and UnityEvent calls them in the order they were added. The
        // restore events are set up first, and then buttons.Restore runs.
        Btn("Restore", page.transform, storeEvents.InitializeRestoreTransactionEvents, buttons.Restore);
        Btn("Back", page.transform, buttons.Back);
        return page;
    }

    /// <summary>
    /// Builds one button per language. Each button is named by its enum value, shows the native
    /// name, and on click calls ChangeLanguage and then ReloadScene.
    /// </summary>
    static GameObject LanguagePage(UIButton buttons, Localize localize)
    {
        GameObject page = Page("Language");
        Label("language", page.transform);
        for (int i = 0; i < LANGUAGE_NAMES.Length; i++)
        {
            string language = ((Localize.Languages)i).ToString();
            // language is a new local on every pass, so each lambda captures the name for its own
            // index.
            GameObject button = Btn(language, page.transform, () => localize.ChangeLanguage(language), buttons.ReloadScene);
            Text text = Txt("Name", button.transform);
            text.text = LANGUAGE_NAMES[i];
            // These three languages get a RightToLeftTextFixer pointed at the same Text that shows
            // the name.
            if (language == "Arabic" || language == "Hebrew" || language == "Urdu")
                Add<RightToLeftTextFixer>(text.gameObject).text = text;
        }
        Btn("Back", page.transform, buttons.Back);
        return page;
    }

    /// <summary>
    /// The pop-up: button 0 submits, buttons 1 and 2 close, and the pause pop-up's home and sound images are
    /// buttons too.
    /// </summary>
    static void PopUp(Notification notification, UIButton buttons)
    {
        // The pop-up root starts inactive, and its Canvas is kept separately in _canvas.
        notification.canvas = Go("PopUp", notification.transform, false);
        notification._canvas = Add<Canvas>(notification.canvas);
        Transform canvas = notification.canvas.transform;
        notification.NotificationPanel = Img("Panel", canvas);
        // The backing panel starts with zero alpha.
        notification.NotificationPanel.color = new Color(0, 0, 0, 0);
        GameObject window = notification.UIParentPopUp = Go("Window", canvas);
        // The window starts at zero scale, so nothing in it shows until something scales it up.
        window.transform.localScale = Vector3.zero;
        notification.UIPopUpTitle = Txt("Title", window.transform);
        notification.UIPopUpDescription = Txt("Description", window.transform);
        // Each public GameObject field of Notification whose name ends in "Image" gets an inactive
        // child. The child's name drops the first two characters and the trailing "Image". For
        // example, UIHomeImage (11 characters) gives Substring(2, 4), which is "Home". A matching
        // name shorter than seven characters would make Substring throw.
        foreach (FieldInfo field in typeof(Notification).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name.EndsWith("Image")))
            field.SetValue(notification, Go(field.Name.Substring(2, field.Name.Length - 7), window.transform, false));
        // This line needs UICharacterImage, which the reflection loop above has just created.
        notification.characterImage = Add<Image>(notification.UICharacterImage);
        notification.UIRuby = Go("Ruby", window.transform, false);
        notification.rubyCount = Txt("RubyCount", notification.UIRuby.transform);
        notification.rubyParticle = Add<ParticleSystem>(notification.UIRuby);
        // The home image runs Submit(true) first and then buttons.Home.
        Add<Button>(notification.UIHomeImage).onClick.AddListener(() => notification.Submit(true));
        notification.UIHomeImage.GetComponent<Button>().onClick.AddListener(buttons.Home);
        Add<Button>(notification.UISoundImage).onClick.AddListener(buttons.ToggleSound);
        // The order of the array is meaningful. Index 0 (Yes) submits, and indices 1 to 3 (No, Ok,
        // Extra) close the pop-up.
        notification.buttons = new[]
        {
            Btn("Yes", window.transform, () => notification.Submit()),
            Btn("No", window.transform, () => notification.ClosePopUp()),
            Btn("Ok", window.transform, () => notification.ClosePopUp()),
            Btn("Extra", window.transform, () => notification.ClosePopUp()),
        };
        // Each button gets a "Text" child, so buttonTexts[i] is always the label of buttons[i].
        notification.buttonTexts = notification.buttons.Select(b => Txt("Text", b.transform)).ToArray();
        notification.UIParentProgressBar = Go("ProgressBar", canvas, false);
        notification.UIProgressBarLoading = Go("Loading", notification.UIParentProgressBar.transform);
        notification.UIProgressBarPanel = Img("Panel", notification.UIParentProgressBar.transform);
    }

    /// <summary>
    /// Builds the inactive platform prefab. It has a mesh and six pickup or hazard children, each
    /// inactive and each with a 0.6-unit trigger box from Item.
    /// </summary>
    static GameObject PlatformPrefab()
    {
        GameObject platform = Go("Platform", null, false);
        PlatformView view = Add<PlatformView>(platform);
        view.mesh = Add<MeshFilter>(platform);
        Add<MeshRenderer>(platform);
        view.rubyObject = Item("Ruby", platform);
        view.shieldObject = Item("Shield", platform);
        view.powerObject = Item("Power", platform);
        view.bladeObject = Item("Blade", platform);
        // The blade gets its own AudioSource on the same object.
        Add<Blade>(view.bladeObject).source = Add<AudioSource>(view.bladeObject);
        view.spikeObject = Item("Spike", platform);
        // The spike rises 0.4 s into its 1.5 s clip.
        Clip(Add<AnimationEvents>(view.spikeObject), 1.5f, 0.4f, "PlaySpikeSound");
        view.laserObject = Item("Laser", platform);
        Laser laser = Add<Laser>(view.laserObject);
        // The laser reuses the BoxCollider that Item already added, so GetComponent has to come
        // after Item. The box is then stretched to 5 × 0.6 × 0.6.
        laser.boxCollider = view.laserObject.GetComponent<BoxCollider>();
        laser.boxCollider.size = new Vector3(5, 0.6f, 0.6f);
        laser.mr = Add<MeshRenderer>(view.laserObject);
        laser.sound = Add<AudioSource>(view.laserObject);
        return platform;
    }

    /// <summary>Types in turn: a zig-zag pair joined by a line, a flipping jumper, a tumbling jumper.</summary>
    static GameObject ObstaclePrefab(int index)
    {
        // Builds an inactive obstacle whose type cycles with the index, for example index 4 gives
        // type 1.
        GameObject root = Go("Obstacle" + index, null, false);
        Obstacle obstacle = Add<Obstacle>(root);
        obstacle.type = (ObstacleType)(index % 3);
        obstacle.step = 1;
        obstacle.jumpDuration = 0.6f;
        obstacle.destroyParticleColor = new Color(1, 0.4f, 0);
        if (obstacle.type == ObstacleType.ZIG_ZAG)
        {
            obstacle.initObPos1 = new Vector3(-1, 0, 0);
            obstacle.initObPos2 = new Vector3(1, -1, -1);
            // A zig-zag obstacle has two solids at their starting positions. The first solid is
            // also the obstacle's mesh, and LineDraw joins the two solids' transforms.
            obstacle.ob1 = obstacle.mesh = Solid("Ob1", root);
            obstacle.ob2 = Solid("Ob2", root);
            LineDraw line = Add<LineDraw>(root);
            line.lineRenderer = Add<LineRenderer>(root);
            line.transform1 = obstacle.ob1.transform;
            line.transform2 = obstacle.ob2.transform;
        }
        else
        {
            obstacle.mesh = Solid("Mesh", root);
        }
        return root;
    }

    /// <summary>
    /// Every obstacle part is put on OBSTACLE_LAYER, which is bit 8 of the Layers.obstacle mask,
    /// and gets a 0.8-unit trigger box.
    /// </summary>
    static GameObject Solid(string name, GameObject parent)
    {
        GameObject solid = Go(name, parent.transform);
        solid.layer = OBSTACLE_LAYER;
        Add<MeshFilter>(solid);
        Add<MeshRenderer>(solid);
        Box(solid, 0.8f, true);
        return solid;
    }

    static GameObject ParticlePrefab(string name)
    {
        GameObject particle = Go(name, null, false);
        Add<ParticleSystem>(particle);
        return particle;
    }

    /// <summary>
    /// Builds one shelf tile: a clickable background image with a picture, a 3D character, a skin
    /// texture and a locker. Clicking the tile calls item.Select.
    /// </summary>
    static ItemInfo StoreItem(int index, Transform shelf)
    {
        GameObject tile = Go("char" + index, shelf);
        tile.transform.localPosition = new Vector3(index * 3, 0, 0);
        ItemInfo item = Add<ItemInfo>(tile);
        Add<Button>(tile).onClick.AddListener(item.Select);
        item.Bg = Add<Image>(tile);
        // Tile 0 is the only tile that is not a character item.
        item.isCharacter = index > 0;
        item.characterImage = Img("Image", tile.transform);
        item.characterImage.sprite = new Sprite { name = "char" + index };
        item.character = Go("Character", tile.transform);
        // The character's transform is the rotation target. Session marks a tile as selected when
        // CharacterRotation.characterTransform is this transform.
        item.characterRotationT = item.character.transform;
        item.meshFilter = Add<MeshFilter>(item.character);
        item.meshRenderer = Add<MeshRenderer>(item.character);
        item.texture = new Texture { name = "skin" + index };
        item.locker = Go("Locker", tile.transform);
        return item;
    }

    static ObjectPool Pool(string name, params GameObject[] prefabs)
    {
        ObjectPool pool = Add<ObjectPool>(Go(name));
        pool.transform.position = POOL_POSITION;
        pool.prefabs = prefabs;
        return pool;
    }

    /// <summary>
    /// Returns a point on the unit circle, with angles in steps of 45° running clockwise from the
    /// top, because x = sin and y = cos. Index 0 gives (0, 1), 2 gives (1, 0), 4 gives (0, −1), and
    /// 8 wraps back to 0.
    /// </summary>
    static Vector3 OnRim(int index)
    {
        float angle = index * Mathf.PI / 4;
        return new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0);
    }

    static GameObject Item(string name, GameObject platform)
    {
        GameObject item = Go(name, platform.transform, false);
        Box(item, 0.6f, true);
        return item;
    }

    /// <summary>
    /// A page gets a RectTransform so that Go gives its children RectTransforms too. It stays
    /// inactive until UI instantiates it.
    /// </summary>
    static GameObject Page(string name)
    {
        var page = new GameObject(name, typeof(RectTransform));
        page.SetActive(false);
        return page;
    }

    /// <summary>
    /// An object gets a RectTransform only when its parent has one. SetParent(parent, false) keeps
    /// the local values, and a null parent leaves the object at the root.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name, parent is RectTransform ? new[] { typeof(RectTransform) } : new System.Type[0]);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>Gives the object an animator whose looping clip calls functionName at time.</summary>
    static void Clip(Component owner, float length, float time, string functionName)
    {
        // The Animator goes on the owner's object. Its single event calls functionName at the
        // given time in a clip of the given length.
        Animator animator = Add<Animator>(owner.gameObject);
        animator.clipLength = length;
        animator.events = new[] { new AnimationEvent { time = time, functionName = functionName } };
    }

    static void Box(GameObject go, float size, bool isTrigger)
    {
        // The box is a cube whose side is size on every axis.
        BoxCollider box = Add<BoxCollider>(go);
        box.size = Vector3.one * size;
        box.isTrigger = isTrigger;
    }

    static Image Img(string name, Transform parent, bool active = true) { return Add<Image>(Go(name, parent, active)); }

    /// <summary>
    /// A text object is always active. Its visibility follows its parent's.
    /// </summary>
    static Text Txt(string name, Transform parent) { return Add<Text>(Go(name, parent)); }

    /// <summary>A label that shows the text whose key is its name.</summary>
    static void Label(string key, Transform parent) { Add<UILocalization>(Txt(key, parent).gameObject); }

    /// <summary>
    /// Unlike Label, this builds a 3D TextMesh label with its own localization component.
    /// </summary>
    static void MeshLabel(string key, Transform parent)
    {
        GameObject label = Go(key, parent);
        Add<MeshRenderer>(label);
        Add<TextMesh>(label);
        Add<TextMeshLocalization>(label);
    }

    /// <summary>
    /// A button is an active Image with a Button. Listeners are added in argument order, and
    /// passing no calls leaves the click with no listener.
    /// </summary>
    static GameObject Btn(string name, Transform parent, params UnityAction[] calls)
    {
        GameObject button = Img(name, parent).gameObject;
        Button click = Add<Button>(button);
        foreach (UnityAction call in calls) click.onClick.AddListener(call);
        return button;
    }
}
