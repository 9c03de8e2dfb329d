/*
 * Builds every object of the main scene in code. Build creates each node through small helpers:
 * Node for plain transforms, Ui for RectTransform elements, and Img, Txt and Btn on top of Ui. It
 * then adds the game's components and fills their fields with the nodes, sprites, clips and
 * prefabs they need. Prefabs come from factory methods that assemble an unparented object and hand
 * it to Player.MakePrefab. Buttons are wired by passing a method of an already created component,
 * so that component must exist before the Btn call that names its handler. Program registers Build
 * under Name and loads the scene by the same key.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's one scene, built as Unity would load it: every component the scripts use, with its
/// inspector fields wired, and the prefabs they instantiate. UI is in canvas pixels (720 x 1280),
/// the play field in world units.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Program both registers Build under this key and loads the scene by it.
    /// </summary>
    public const string Name = "Main";
    /// <summary>
    /// Sizes both ui.PrefabRole and scroll.roles, so there are as many store cards as role prefabs,
    /// indices 0 to 20.
    /// </summary>
    public const int RoleCount = 21;

    public static void Build()
    {
        // MusicBackground goes on the same object as the AudioSource, after it, and gets one named
        // clip per sound effect, while the AudioSource itself holds the background track.
        var audio = Node("MusicBackground", null).AddComponent<AudioSource>();
        audio.clip = Clip("bgm");
        var music = audio.gameObject.AddComponent<MusicBackground>();
        music.deadSound = Clip("dead");
        music.jumpSound = Clip("jump");
        music.downSound = Clip("down");
        music.scoreSound = Clip("score");
        music.buttonSound = Clip("button");
        music.dragSound = Clip("drag");

        // The play field of each mode: two backgrounds and the grounds the obstacles land on.
        Transform role = Node("Role", null).transform;
        Transform obstacles = Node("ObstacleObj", null).transform;
        GameObject mode1 = Node("Mode1", null);
        GameObject mode2 = Node("Mode2", null);
        // Mode1 splits the field into top and bottom: backgrounds at y 3.2 and -3.2, and two
        // grounds 30 wide and 0.5 high, so GroundUp spans y 2.75 to 3.25 and GroundDown spans
        // -4.45 to -3.95.
        SpriteRenderer bgU = Renderer("BG_U", mode1.transform, 0, 3.2f);
        SpriteRenderer bgD = Renderer("BG_D", mode1.transform, 0, -3.2f);
        Ground("GroundUp", mode1.transform, 0, 3.0f, 30, 0.5f);
        Ground("GroundDown", mode1.transform, 0, -4.2f, 30, 0.5f);
        // Mode2 splits it into left and right: backgrounds at x -1.8 and 1.8, and one ground 0.5
        // wide and 40 high standing at the centre.
        SpriteRenderer bgL = Renderer("BG_L", mode2.transform, -1.8f, 0);
        SpriteRenderer bgR = Renderer("BG_R", mode2.transform, 1.8f, 0);
        Ground("GroundCenter", mode2.transform, 0, 0, 0.5f, 40);
        // ChangeGameBg is attached while both modes are still active; both are then switched off,
        // so no play field shows until a script activates one.
        ChangeBg(mode1, bgU, bgD);
        ChangeBg(mode2, bgL, bgR);
        mode1.SetActive(false);
        mode2.SetActive(false);

        var obstacleController = Node("ObstacleController", null).AddComponent<ObstacleController>();
        // Three obstacle prefabs, 0.6, 0.9 and 1.2 wide and all 0.6 high; each one's array index
        // equals the number in its name.
        obstacleController.prefab = new[] { Obstacle(0, 0.6f), Obstacle(1, 0.9f), Obstacle(2, 1.2f) };
        obstacleController.ObstaclObj = obstacles;
        obstacleController.X = 50;
        obstacleController.Y = 30;
        obstacleController.N = 2;

        Transform canvas = Ui("Canvas", null).transform;
        // The UI controller sits on its own root node, not under the canvas, and nearly every
        // screen element below is handed to it through a field.
        var ui = Node("GameUIController", null).AddComponent<GameUIController>();
        ui.role = role;
        ui.Mode1 = mode1;
        ui.Mode2 = mode2;
        ui.BG_USprite = bgU;
        ui.BG_DSprite = bgD;
        ui.BG_LSprite = bgL;
        ui.BG_RSprite = bgR;
        ui.PrefabRole = new GameObject[RoleCount];
        for (int i = 0; i < RoleCount; i++) ui.PrefabRole[i] = Role(i);
        // Two follower prefabs per mode, built the same way and differing only in name and sprite.
        ui.PrefabsMode1R1R2 = new[] { Follower("FollowUp1"), Follower("FollowUp2") };
        ui.PrefabsMode2R1R2 = new[] { Follower("FollowSide1"), Follower("FollowSide2") };
        // The start screen's animations slide it off the screen for a run and back for the menu.
        ui.animatorMode1 = Controller("Mode1Anim", new Vector3(0, 1400, 0));
        ui.animatorMode2 = Controller("Mode2Anim", new Vector3(0, 1400, 0));
        // The start screen and settings controllers end at the origin, the canvas centre, while
        // the two mode controllers end at y 1400, past the canvas top edge at 640.
        ui.animatorGameStart = Controller("GameStartAnim", Vector3.zero);
        ui.animatorSetting = Controller("SettingAnim", Vector3.zero);

        Transform back = Ui("Background", canvas).transform;
        // The two halves of the 720-pixel-wide canvas are centred at x -180 and 180; the Tiao
        // images sit 600 pixels down, 40 above the bottom edge at -640.
        ui.bgL = Img("BgL", back, -180, 0);
        ui.bgR = Img("BgR", back, 180, 0);
        ui.bgLTiao = Img("BgLTiao", back, -180, -600);
        ui.bgRTiao = Img("BgRTiao", back, 180, -600);

        // Always on screen: the coin counter with its gold particles, and the ad log.
        Transform top = Ui("TopBar", canvas, 0, 600).transform;
        // TopBar sits at y 600, 40 pixels under the top edge, and its children are placed relative
        // to it, so the coin image lands at (250, 600) on the canvas.
        ui.coinImg = Img("CoinImg", top, 250, 0);
        ui.CoinNumText = Txt("CoinNumText", top, 310, 0);
        ui.goldParticle = Node("GoldParticle", top).AddComponent<ParticleSystem>().gameObject;
        ui.goldParticle2 = Node("GoldParticle2", top).AddComponent<ParticleSystem>().gameObject;
        ui.adLog = Txt("AdLog", canvas, 0, -620);

        // The start screen.
        GameObject start = Ui("GameStartUI", canvas);
        // The start screen carries its own Animator; the controllers meant for it are held by the
        // UI controller rather than set here.
        start.AddComponent<Animator>();
        ui.GameStartUI = start;
        // Only these six start-screen elements go into GameUISprites; the store, settings and
        // build-time buttons made below are on the same screen but not in the array.
        ui.GameUISprites = new[]
        {
            Img("BestScoreImg", start.transform, 0, 300).gameObject,
            Btn("BtnLeaderboards", start.transform, ui.BtnLeaderboards, -200, -300),
            Btn("BtnGameComments", start.transform, ui.BtnGameComments, 0, -300),
            Btn("BtnGameShare", start.transform, ui.BtnGameShare, 200, -300),
            Btn("BtnGameMode", start.transform, ui.BtnGameMode, -200, -100),
            Btn("BtnStartGame", start.transform, ui.BtnStartGame, 0, 0),
        };
        ui.ModeSprites = Img("ModeImg", start.transform, -200, -180).gameObject;
        ui.BestScoreText = Txt("BestScoreText", start.transform, 0, 240);
        // Btn's return value is dropped for buttons no script holds; their onClick handler is
        // their only link to code.
        Btn("BtnToStore", start.transform, ui.BtnToStore, 200, -100);
        Btn("BtnSetting", start.transform, ui.BtnSetting, 300, 500);
        Btn("BtnShowBuildTime", start.transform, ui.BtnShowBuildTime, -300, 500);
        Txt("BuildDate", start.transform, -200, 500).gameObject.AddComponent<BuildDate>();
        // MoreGame and Rate get their own root nodes and are created before the buttons whose
        // handlers are their methods.
        var more = Node("MoreGame", null).AddComponent<MoreGame>();
        Btn("MoreGameLink", start.transform, more.MoreGameLink, -200, -450);
        Btn("ShowBanner", start.transform, more.ShowBanner, 200, -450);
        var rate = Node("Rate", null).AddComponent<Rate>();
        Btn("RateStar", start.transform, rate.RateStar, 0, -450);

        // The run: score, heart bar, jump buttons, guide, revive window and game-over panel.
        GameObject run = Ui("GameUI", canvas);
        ui.GameUI = run;
        GameObject title = Ui("TitleScore", run.transform, 0, 500);
        ui.titleScoreImg = Img("TitleScoreImg", title.transform, -60, 0);
        ui.titleScoreText = Txt("TitleScoreText", title.transform, 60, 0);
        ui.Lv = Img("Lv", run.transform, 0, 420);
        ui.Heart = Img("Heart", run.transform, -150, 420).gameObject;
        // Both jump buttons get the same PointerListener setup: the Role container, Direction
        // Down, and lane 1 or 2. They differ only in lane and height, R1 at y 400 and R2 at -400.
        ui.R1 = JumpButton("R1", run.transform, role, 1, 400);
        ui.R2 = JumpButton("R2", run.transform, role, 2, -400);
        GameObject guideWin = Ui("GameGuideWin", run.transform);
        ui.GameGuide = Img("GameGuide", guideWin.transform).gameObject;
        Btn("BtnCloseGameGuideWin", guideWin.transform, ui.BtnCloseGameGuideWin, 0, -300);

        // Unlike the guide window, the revive window and the game-over panel are created inactive
        // and stay hidden until a script shows them.
        GameObject revive = Ui("Resurrection", run.transform, active: false);
        ui.Resurrection = revive;
        // Btn returns the GameObject, so GetComponent<Image>() picks up the Image that Img added
        // to it.
        ui.ReliveContinueImg = Btn("SpendCoinBackToGame", revive.transform, ui.SpendCoinBackToGame, 0, 100).GetComponent<Image>();
        ui.ReliveFreeImg = Btn("BtnShowVideoADs", revive.transform, ui.BtnShowVideoADs, 0, -50).GetComponent<Image>();
        ui.ReliveExitImg = Btn("ResurrectionWinClose", revive.transform, ui.ResurrectionWinClose, 0, -200).GetComponent<Image>();

        GameObject over = Ui("GameOver", run.transform, active: false);
        ui.GameOverObj = over;
        ui.GO_GameOverSprite = Img("GameOverImg", over.transform, 0, 300).gameObject;
        ui.GO_ScoreSprite = Img("ScoreImg", over.transform, -100, 150).gameObject;
        ui.GO_ScoreText = Txt("GO_ScoreText", over.transform, 100, 150);
        ui.GO_BestScoreSprite = Img("BestImg", over.transform, -100, 50).gameObject;
        ui.GO_BestScoreText = Txt("GO_BestScoreText", over.transform, 100, 50);
        ui.GO_RetrySprite = Btn("BtnRetry", over.transform, ui.BtnRetry, 0, -100);
        Btn("BtnGameOverToMain", over.transform, ui.BtnGameOverToMain, 0, -250);
        // VideoOffer starts inactive inside GameOver, so showing the game-over panel still leaves
        // the video button hidden until the offer itself is activated.
        GameObject offer = Ui("VideoOffer", over.transform, 0, -400, active: false);
        ui.VideoButton = Btn("BtnGameOverVideo", offer.transform, ui.BtnGameOverVideo);
        ui.coinPrefabs = Coin();

        GameObject comment = Ui("CommentPanel", canvas, active: false);
        ui.CommentPanel = comment;
        ui.CommentImg = Img("CommentImg", comment.transform, 0, 100);
        Btn("BtnCommentPanelComment", comment.transform, ui.BtnCommentPanelComment, -100, -100);
        Btn("BtnCommentPanelClose", comment.transform, ui.BtnCommentPanelClose, 100, -100);

        // The store with its carousel of roles.
        GameObject store = Ui("Store", canvas);
        ui.Store = store;
        // The store controller is added to the Store object, gets that same object in its Store
        // field, and also gets the start screen.
        var shop = store.AddComponent<GameStoreController>();
        shop.Store = store;
        shop.GameStartUI = start;
        shop.storeImg = Img("StoreImg", store.transform, 0, 500);
        shop.CoinNumText = Txt("StoreCoinNumText", store.transform, 300, 500);
        // Each role button shares its position with a frame: x -150 and 150 at y 300. Only Kuang1
        // and select1Img are left visible at first.
        shop.Role1Img = Btn("BtnRole1", store.transform, shop.BtnRole1, -150, 300).GetComponent<Image>();
        shop.Role2Img = Btn("BtnRole2", store.transform, shop.BtnRole2, 150, 300).GetComponent<Image>();
        shop.Kuang1 = Img("Kuang1", store.transform, -150, 300).gameObject;
        shop.Kuang2 = Img("Kuang2", store.transform, 150, 300).gameObject;
        shop.Kuang2.SetActive(false);
        shop.select1Img = Img("Select1Img", store.transform, 0, 200);
        shop.select2Img = Img("Select2Img", store.transform, 0, 200);
        shop.select2Img.gameObject.SetActive(false);
        shop.selectRoleImg = Btn("SaveRoleSelect", store.transform, shop.SaveRoleSelect, 0, -300).GetComponent<Image>();
        Btn("BtnBackToMain", store.transform, shop.BtnBackToMain, -300, 500);
        // Each card gets three child images, with Selected 150 pixels below the card centre. All
        // cards are created at the scroll's origin, and RoleScroll receives them in index order.
        var scroll = Ui("RoleScroll", store.transform).AddComponent<RoleScroll>();
        scroll.roles = new GameObject[RoleCount];
        for (int i = 0; i < RoleCount; i++)
        {
            GameObject card = Ui("RoleCard" + i, scroll.transform);
            Img("Frame", card.transform);
            Img("RoleImg", card.transform);
            Img("Selected", card.transform, 0, -150);
            scroll.roles[i] = card;
        }

        // The settings panel; its animator is added when it opens.
        GameObject setting = Ui("Setting", canvas);
        ui.Setting = setting;
        var settings = setting.AddComponent<SettingUIControler>();
        // One inactive Loading panel is shared by IAP and BuyCallBack, which both receive this
        // object.
        GameObject loading = Ui("Loading", canvas, active: false);
        ui.Loading = loading;
        var iap = Node("IAP", null).AddComponent<IAP>();
        iap.Loading = loading;
        iap.loadImage = Img("LoadingImg", loading.transform);
        // The four settings buttons are 140 pixels apart, at x -210, -70, 70 and 210, symmetric
        // about the centre.
        ui.AdButtonObj = Btn("Remove_Ads", setting.transform, iap.Remove_Ads, -210, 0);
        ui.RestoreObj = Btn("Restore_IAP", setting.transform, iap.Restore_IAP, -70, 0);
        // BtnMain calls the SettingUIControler on this panel, while the other three call IAP and
        // the UI controller.
        ui.MainBtnObj = Btn("BtnMain", setting.transform, settings.BtnMain, 70, 0);
        ui.SoundBtnObj = Btn("BtnSoundCtrl", setting.transform, ui.BtnSoundCtrl, 210, 0);
        ui.soundButton = ui.SoundBtnObj.GetComponent<Button>();

        // One popup for every notice: it rises, fades and hides itself.
        GameObject pop = Ui("PopTip", canvas, 0, 0, active: false);
        // One Text serves every notice: the UI controller, the store, ShowADs and BuyCallBack all
        // receive this same popText.
        Text popText = Txt("PopText", pop.transform);
        var rise = pop.AddComponent<PopMove>();
        // PopMove and PopTipAlfa are given the same popTime of 1.5, and PopTipAlfa works on the
        // popup's Text.
        rise.popTime = 1.5f;
        rise.yOffset = 100;
        var fade = pop.AddComponent<PopTipAlfa>();
        fade.tipText = popText;
        fade.popTime = 1.5f;
        ui.popText = popText;
        shop.popText = popText;

        // ShowADs gets the UI controller and the shared popup text; the remaining services are
        // bare components on root nodes.
        var ads = Node("ShowADs", null).AddComponent<ShowADs>();
        ads.gameUICtrl = ui;
        ads.popUp = popText;
        Node("ChartboostSetup", null).AddComponent<ChartboostSetup>();
        var buy = Node("BuyCallBack", null).AddComponent<BuyCallBack>();
        buy.popUp = popText;
        buy.Loading = loading;
        Node("GPShare", null).AddComponent<GPShare>();
        Node("Statistics", null).AddComponent<Statistics>();
    }

    /// <summary>
    /// With worldPositionStays false the parent's position is not subtracted, and the position set
    /// next is local, so (x, y) is relative to the parent, or to the world when parent is null.
    /// </summary>
    static GameObject Node(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Passing the RectTransform type makes the node a UI element. SetActive runs last, after
    /// parenting, so an inactive node is already in place under its parent.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static Image Img(string name, Transform parent, float x = 0, float y = 0) => Ui(name, parent, x, y).AddComponent<Image>();

    static Text Txt(string name, Transform parent, float x = 0, float y = 0) => Ui(name, parent, x, y).AddComponent<Text>();

    /// <summary>A button named after the handler its onClick calls.</summary>
    static GameObject Btn(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0)
    {
        // The Image is added first, so GetComponent<Image>() on the returned object finds it. The
        // method group passed as onClick stays bound to the component it was taken from.
        Image image = Img(name, parent, x, y);
        image.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
        return image.gameObject;
    }

    /// <summary>
    /// Unlike Btn, no onClick listener is added; the Button is returned only to be stored.
    /// </summary>
    static Button JumpButton(string name, Transform parent, Transform role, int lane, float y)
    {
        Image image = Img(name, parent, 0, y);
        var listener = image.gameObject.AddComponent<PointerListener>();
        listener.Role = role;
        listener.R1R2 = lane;
        listener.Direction = eMovementDirection.Down;
        return image.gameObject.AddComponent<Button>();
    }

    static SpriteRenderer Renderer(string name, Transform parent, float x, float y) =>
        Node(name, parent, x, y).AddComponent<SpriteRenderer>();

    /// <summary>
    /// The collider is centred on the node, so width and height extend half each way; every ground
    /// carries the tag ground.
    /// </summary>
    static void Ground(string name, Transform parent, float x, float y, float width, float height)
    {
        GameObject ground = Node(name, parent, x, y);
        ground.tag = "ground";
        ground.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    /// <summary>
    /// ChangeGameBg goes on the mode object and receives that object's transform and both
    /// background objects.
    /// </summary>
    static void ChangeBg(GameObject mode, SpriteRenderer bg1, SpriteRenderer bg2)
    {
        var change = mode.AddComponent<ChangeGameBg>();
        change.mode = mode.transform;
        change.Bg1 = bg1.gameObject;
        change.Bg2 = bg2.gameObject;
    }

    static RuntimeAnimatorController Controller(string name, Vector3 end) =>
        new RuntimeAnimatorController { name = name, endPosition = end };

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Hands the finished object to Player.MakePrefab and returns the same object, so callers store
    /// it as the prefab.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        Player.MakePrefab(go);
        return go;
    }

    /// <summary>A runner: it walks in, jumps by its own arc, and dies on an obstacle's touch.</summary>
    static GameObject Role(int index)
    {
        // Role prefabs are unparented and tagged Player; the sprite and the collider share one
        // size, 0.8 by 1.
        GameObject go = Node("Role" + index, null);
        go.tag = "Player";
        go.AddComponent<SpriteRenderer>().sprite = new Sprite("role" + index, new Vector2(0.8f, 1));
        go.AddComponent<Animator>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1);
        var controller = go.AddComponent<PlayerController>();
        // Every role gets the same values: both jump values 0.3 and Gravity 0.02.
        controller.jumpV1 = 0.3f;
        controller.jumpV2 = 0.3f;
        controller.Gravity = 0.02f;
        return Prefab(go);
    }

    static GameObject Follower(string name)
    {
        // Followers get a 0.4 by 0.4 sprite and, unlike roles and obstacles, no collider.
        GameObject go = Node(name, null);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(name, new Vector2(0.4f, 0.4f));
        go.AddComponent<HadFollow>();
        return Prefab(go);
    }

    /// <summary>An obstacle: it falls to the ground, then slides toward the runners.</summary>
    static GameObject Obstacle(int index, float width)
    {
        // Sprite and collider share the given width by 0.6, and every obstacle gets a Rigidbody2D
        // and the same speed of 0.06.
        GameObject go = Node("Obstacle" + index, null);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite("obstacle" + index, new Vector2(width, 0.6f));
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, 0.6f);
        go.AddComponent<ObstacleMove>().speed = 0.06f;
        return Prefab(go);
    }

    static GameObject Coin()
    {
        // Built with Ui, so the coin prefab is a RectTransform element rather than a plain node.
        GameObject go = Ui("Coin", null);
        go.AddComponent<Image>();
        go.AddComponent<FlyProgress>();
        return Prefab(go);
    }
}
