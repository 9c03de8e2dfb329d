/*
 * Runs the main menu, in-round HUD, revive popup and game-over screen of a two-role game, and
 * keeps coins and per-mode best scores in PlayerPrefs. BtnStartGame or BtnRetry resets the run
 * counters, sets isBegin and schedules RoleIntoScene and SetGameGuide through Timer. SetGameGuide,
 * or closing the guide, leads to ObstacleBorn. Each UpdateScore call raises Score and ReliveScore,
 * saves a new best, pays a coin every fifth point and fills the Lv bar toward the next revive.
 * ResurrectionWinPop either opens the revive popup or goes straight to GameOverUI; a coin or video
 * revive runs BackToGameAgain, which rebuilds the roles under role.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class GameUIController : MonoBehaviour {

    /*Script*/
    public static GameUIController instance;
    
    /*Language*/
    private int LANG;
    
    /*Gobal*/
    private ResourcesManager rmanager;

    /*Roles*/
    private GameObject Role1;
    private GameObject Role2;
    /// <summary>
    /// Indexed by the ids stored under ROLE_1_USING and ROLE_2_USING, so a stored id beyond the
    /// array length throws when roles are spawned.
    /// </summary>
    public GameObject[] PrefabRole;
    
    /*RolesOut*/
    public GameObject[] PrefabsMode1R1R2;
    /// <summary>
    /// Elements 0 and 1 become the follower objects of Role1 and Role2 in mode 1; PrefabsMode1R1R2
    /// plays the same part in mode 0.
    /// </summary>
    public GameObject[] PrefabsMode2R1R2;
    
    /*Position*/
    public Transform role;

    /*Mode*/
    public GameObject Mode1;
    public GameObject Mode2;    

    /*UI*/
    public GameObject GameUI;
    public GameObject Store;
    public GameObject GameStartUI;
    public GameObject Setting;
    public GameObject GameOverObj;    
    public GameObject AdButtonObj;
    public GameObject RestoreObj;
    public GameObject MainBtnObj;
    public GameObject SoundBtnObj;
    public GameObject GameGuide;
    public GameObject CommentPanel;
    public Button soundButton;
    public GameObject Loading;

    //主界面
    public GameObject[] GameUISprites;
    public GameObject ModeSprites;


    //复活界面
    public GameObject Resurrection;

    //局内UI
    public Text titleScoreText;
    public Image titleScoreImg;

    //GameOver界面
    public GameObject GO_GameOverSprite;
    public GameObject GO_ScoreSprite;
    public GameObject GO_BestScoreSprite;
    public GameObject GO_RetrySprite;
    public Text GO_BestScoreText;
    public Text GO_ScoreText;
    
    /*Score*/
    private int Score;
    
    /*动画*/
    public RuntimeAnimatorController animatorMode1;
    public RuntimeAnimatorController animatorMode2;
    public RuntimeAnimatorController animatorGameStart;
    public RuntimeAnimatorController animatorSetting;

    /*Store*/
    private int CoinNum;
    public Text CoinNumText;

    /*MainText*/
    public Text BestScoreText;

    /*GameOverUI*/
    public GameObject coinPrefabs;
    public Transform coinSpawnLocation;
    public GameObject VideoButton;
    public Image coinImg;
    
    /*Obstacle*/
    GameObject obstacleObj;

    /*BG*/
    public Image bgL;
    public Image bgR;
    public Image bgLTiao;
    public Image bgRTiao;

    public Image ReliveContinueImg;
    public Image ReliveFreeImg;
    public Image ReliveExitImg;
    public Image CommentImg;

    public GameObject Heart;
    public Image Lv;
    public GameObject goldParticle;
    public GameObject goldParticle2;
    public Button R1;
    public Button R2;
    public SpriteRenderer BG_USprite;
    public SpriteRenderer BG_DSprite;
    public SpriteRenderer BG_LSprite;
    public SpriteRenderer BG_RSprite;

    /// <summary>
    /// Created only by RoleIntoScene. InitRoles, used after a revive, adds none, so role then holds
    /// just two children and the childCount &gt; 2 checks skip these fields.
    /// </summary>
    GameObject hadR1;
    GameObject hadR2;
    public Text adLog;
    
    public Text popText;

    /// <summary>
    /// True while a run is live; every menu button returns early while it is set, and GameOverUI
    /// clears it.
    /// </summary>
    private bool isBegin;

    /// <summary>
    /// Revives used in the current run. It scales the revive threshold BaseRelive * (ReliveTimes +
    /// 1): 30, then 60, 90 and 120 once ResurrectionWinPop caps it at 3.
    /// </summary>
    private int ReliveTimes;
    /// <summary>
    /// Points since the run began or since the last revive; SetHeart clamps it to the current
    /// threshold.
    /// </summary>
    private int ReliveScore;
    private int BaseRelive = 30;
    /// <summary>
    /// Set by BtnShowVideoADs and read by RewardVideoEffect to choose between a revive and the
    /// 15-coin reward.
    /// </summary>
    private bool isResurrection = false;

    /// <summary>
    /// Guard that lets BtnGameOverVideo start only one video until DisableVideoButton or
    /// GameOverPopDelay sets it back to 0.
    /// </summary>
    private int adVideoClickTimes;

    private int clickTimes;

    /// <summary>
    /// Puts the scene into menu state: no run live, mode roots and in-game UI hidden, saved coins
    /// shown. GameOver is set true so no run is treated as active.
    /// </summary>
    private void Start()
    {
        Score = 0;
        isBegin = false;

        adLog.text = string.Empty;
        
        CoinNum = PlayerPrefs.GetInt(Constants.COIN_NUM);
        CoinNumText.text = CoinNum.ToString();
        // Registering the label lets UpdateScore write the new coin count through
        // GameGlobal.coinNumText.
        GameGlobal.GetInstance().attachCoinNumText(CoinNumText);

        titleScoreText.text = Score.ToString();
        GameGlobal.GetInstance().GameOver = true;

        Lv.fillAmount = 0.0f;
        Heart.SetActive(false);

        Mode1.SetActive(false);
        Mode2.SetActive(false);
        GameUI.SetActive(false);
        Store.SetActive(false);
        Setting.SetActive(false);
        GameStartUI.SetActive(true);

        // Only the guide's parent panel is hidden; SetGameGuide shows it again.
        GameGuide.transform.parent.gameObject.SetActive(false);

        // Looked up by name once. CleanScreen dereferences it, so the scene must contain an object
        // with exactly this name.
        obstacleObj = GameObject.Find("ObstacleObj");

        // Start and GameOverUI choose the best score by the stored GAMEMODE key, while other
        // methods read GameGlobal.GameMode: 0 shows UD_SCORE, any other value shows LR_SCORE.
        if (PlayerPrefs.GetInt(Constants.GAMEMODE) == 0)
        {
            BestScoreText.text = PlayerPrefs.GetInt(Constants.UD_SCORE).ToString();
            GO_BestScoreText.text = PlayerPrefs.GetInt(Constants.UD_SCORE).ToString();
        }
        else
        {
            BestScoreText.text = PlayerPrefs.GetInt(Constants.LR_SCORE).ToString();
            GO_BestScoreText.text = PlayerPrefs.GetInt(Constants.LR_SCORE).ToString();
        }

        SetBackgroundColor();

        MusicBackground.Instance.StopMusic();

        // If backdoorOpen is already set, the BuildDate overlay is shown at once, as
        // BtnShowBuildTime does.
        if (AdsManager.instance().backdoorOpen == true)
        {
            BuildDate.instance.OnShow();
        }

        // The banner request is deferred through Timer with a delay of 5 instead of being made
        // here.
        Timer bannerTimer = Timer.createTimer("DelayBanner");
        bannerTimer.startTiming(5, DelayBanner, null, true, false, true);

    }


    void DelayBanner()
    {
        AdsManager.instance().showADBanner(BannerAlign.BOTTOM_Y_0);
    }

    /// <summary>
    /// Runs before Start and swaps every localized sprite to the LANG variant, then reports both
    /// stored best scores. GameModeSprites is two-dimensional, indexed by [mode, LANG].
    /// </summary>
    void Awake()
    {
        instance = this;
        clickTimes = 0;
        LANG = GameGlobal.GetInstance().isEnglish;
        rmanager = ResourcesManager.GetInstance();

        GameUISprites[0].GetComponent<Image>().sprite = rmanager.BestScoreSprites[LANG];
        GameUISprites[1].GetComponent<Image>().sprite = rmanager.BtnLeaderboardSprites[LANG];
        GameUISprites[2].GetComponent<Image>().sprite = rmanager.BtnCommentSprites[LANG];
        GameUISprites[3].GetComponent<Image>().sprite = rmanager.BtnShareSprites[LANG];
        GameUISprites[4].GetComponent<Image>().sprite = rmanager.BtnGameModeSprites[LANG];
        GameUISprites[5].GetComponent<Image>().sprite = rmanager.BtnGameStartSprites[LANG];
        CommentImg.sprite = rmanager.GOCommentSprites[LANG];

        ModeSprites.GetComponent<Image>().sprite = rmanager.GameModeSprites[GameGlobal.GetInstance().GameMode, LANG];

        GO_GameOverSprite.GetComponent<Image>().sprite = rmanager.GameOverSprites[LANG];
        GO_ScoreSprite.GetComponent<Image>().sprite = rmanager.ScoreSprites[LANG];
        GO_BestScoreSprite.GetComponent<Image>().sprite = rmanager.BestScoreSprites[LANG];
        GO_RetrySprite.GetComponent<Image>().sprite = rmanager.RetrySprites[LANG];

        titleScoreImg.sprite = rmanager.ScoreSprites[LANG];
        GameGuide.GetComponent<Image>().sprite = rmanager.GameGuideSprites[LANG];

        ReliveContinueImg.sprite = rmanager.ContinueSprites[LANG];
        ReliveFreeImg.sprite = rmanager.FreeSprites[LANG];
        ReliveExitImg.sprite = rmanager.ExitSprites[LANG];

        CommitToLeaderboard();
    }

    // Update is called once per frame
    void Update () {

    }



    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so colorRow is 0 to 6 and both
    /// GameGlobal tables need at least seven rows. Stored components are on a 0 to 255 scale and
    /// are divided by 255 for Unity's 0 to 1 Color: 255 gives 1.0, 128 gives about 0.502.
    /// </summary>
    public void SetBackgroundColor()
    {
        int colorRow = Random.Range(0, 7);
        float[] bgColor = { GameGlobal.GetInstance().background_RGB[colorRow, 0], GameGlobal.GetInstance().background_RGB[colorRow, 1], GameGlobal.GetInstance().background_RGB[colorRow, 2] };
        float[] bgTiaoColor = { GameGlobal.GetInstance().bgTiao_RGB[colorRow, 0], GameGlobal.GetInstance().bgTiao_RGB[colorRow, 1], GameGlobal.GetInstance().bgTiao_RGB[colorRow, 2] };

        bgL.color = new Color(bgColor[0] / 255.0f, bgColor[1] / 255.0f, bgColor[2] / 255.0f);
        bgR.color = new Color(bgColor[0] / 255.0f, bgColor[1] / 255.0f, bgColor[2] / 255.0f);
        bgLTiao.color = new Color(bgTiaoColor[0] / 255.0f, bgTiaoColor[1] / 255.0f, bgTiaoColor[2] / 255.0f);
        bgRTiao.color = new Color(bgTiaoColor[0] / 255.0f, bgTiaoColor[1] / 255.0f, bgTiaoColor[2] / 255.0f);
    }


    /*********************************上传成绩********************************/
    void CommitToLeaderboard()
    {
        // Parallel arrays: index 0 pairs UD_SCORE with the up-down board and index 1 pairs
        // LR_SCORE with the left-right board, the same order as the mode index in CommitNewScore.
        string[] strQueryName = { Constants.UD_SCORE, Constants.LR_SCORE };
        string[] RankingID = { "LEADERBOARD_ID_UPDOWN", "LEADERBOARD_ID_LEFTRIGHT" };

        for (int i = 0; i < 2; i++)
        {
            LeaderboardManager.instance().ReportScoreToGameCenter(PlayerPrefs.GetInt(strQueryName[i]), RankingID[i]);
        }
    }

    /*********************************排行Btn******************************/
    public void BtnLeaderboards()
    {
        if (isBegin == true)
            return;

        LeaderboardManager.instance().ShowLeaderboard();
        MusicBackground.Instance.PlaySound(3);
    }

    /*********************************评论Btn******************************/
    public void BtnGameComments()
    {
        if (isBegin == true)
            return;

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.doublejump");
        MusicBackground.Instance.PlaySound(3);
    }

    /*********************************分享Btn****************************/
    public void BtnGameShare()
    {
        if (isBegin == true)
            return;

        GameGlobal.GetInstance().socialShare();
        MusicBackground.Instance.PlaySound(3);
    }

    /*********************************模式Btn******************************/
    public void BtnGameMode()
    {
        if (isBegin == true)
            return;

        // Any mode above 0 switches to 0 and mode 0 switches to 1, so the button cycles through
        // two modes only.
        if(GameGlobal.GetInstance().GameMode > 0)
        {
            GameGlobal.GetInstance().SetGameMode(0);
            BestScoreText.text = PlayerPrefs.GetInt(Constants.UD_SCORE).ToString();
        }
        else
        {
            GameGlobal.GetInstance().SetGameMode(1);
            BestScoreText.text = PlayerPrefs.GetInt(Constants.LR_SCORE).ToString();
        }
        ModeSprites.GetComponent<Image>().sprite = rmanager.GameModeSprites[GameGlobal.GetInstance().GameMode, LANG];
        MusicBackground.Instance.PlaySound(3);
    }

    /*********************************商店ON******************************/
    public void BtnToStore()
    {
        if (isBegin == true)
            return;

        Store.SetActive(true);
        GameStartUI.SetActive(false);
        MusicBackground.Instance.PlaySound(3);

        // The store's label is rewritten from PlayerPrefs each time the store opens.
        GameStoreController.instance.CoinNumText.text = PlayerPrefs.GetInt(Constants.COIN_NUM).ToString();
    }

    /*********************************设置ON******************************/
    public void BtnSetting()
    {
        if (isBegin == true)
            return;

        Setting.SetActive(true);

        // The Animator is added only on the first opening; later openings reuse it.
        if (Setting.GetComponent<Animator>() == null)
            Setting.AddComponent<Animator>().runtimeAnimatorController = animatorSetting;
        // With ads removed, the ad and restore buttons are hidden and the two remaining buttons
        // recentred at -70 and 70, the same layout RemoveAdsSuccess applies.
        if (PlayerPrefs.GetInt(ConstantsADs.AD_REMOVED) > 0)
        {
            AdButtonObj.SetActive(false);
            RestoreObj.SetActive(false);
            MainBtnObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(-70, 0, 0);
            SoundBtnObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(70, 0, 0);
        }
        MusicBackground.Instance.PlaySound(3);
    }


    /*********************************音乐Btn******************************/
    public void BtnSoundCtrl()
    {
        if (isBegin == true)
            return;

        // The stored Sound flag is flipped: 0 means sound on, any value above 0 means muted.
        if (PlayerPrefs.GetInt(Constants.SOUND) > 0)
        {
            PlayerPrefs.SetInt(Constants.SOUND, 0);
            soundButton.image.sprite = Resources.Load<Sprite>("Sprites/icon/guandiaoshengyin");
        }
        else
        {
            PlayerPrefs.SetInt(Constants.SOUND, 1);
            soundButton.image.sprite = Resources.Load<Sprite>("Sprites/icon/guanyinyue");
        }
        MusicBackground.Instance.PlaySound(3);
    }

    /*********************************场景启动********************************/
    public void BtnStartGame()
    {
        if (isBegin == true)
            return;

        Score = 0;
        ReliveScore = 0;
        ReliveTimes = 0;
        isBegin = true;

        GameOverObj.SetActive(false);
        Heart.SetActive(false);
        Lv.fillAmount = 0.0f;
        titleScoreText.text = Score.ToString();
        titleScoreImg.gameObject.transform.parent.gameObject.SetActive(true);
        GameGlobal.GetInstance().GameOver = false;

        // Particles stay hidden until the first UpdateScore call re-enables them.
        DisableGoldParticle();


        if (GameGlobal.GetInstance().GameMode > 0)
        {
            Mode1.SetActive(false);
            Mode2.SetActive(true);
            GameStartUI.GetComponent<Animator>().runtimeAnimatorController = animatorMode2;
        }
        else
        {
            Mode1.SetActive(true);
            Mode2.SetActive(false);
            GameStartUI.GetComponent<Animator>().runtimeAnimatorController = animatorMode1;
        }
        SelectBackgroundImg(GameGlobal.GetInstance().GameMode);
        GameUI.SetActive(true);

        GameSetRole(2.5f);
        
        MusicBackground.Instance.PlaySound(3);
    }

    /*文字重新启动用的*/
    public void BtnRetry()
    {
        if (isBegin == true)
            return;

        Score = 0;
        ReliveScore = 0;
        ReliveTimes = 0;
        isBegin = true;

        GameOverObj.SetActive(false);
        Heart.SetActive(false);
        Lv.fillAmount = 0.0f;
        titleScoreText.text = Score.ToString();
        titleScoreImg.gameObject.transform.parent.gameObject.SetActive(true);
        GameGlobal.GetInstance().GameOver = false;

        CleanScreen();
        ChangeGameBg.instance.SetChangeBg();

        GameSetRole(0.5f);

        MusicBackground.Instance.PlaySound(3);
    }

    /// <summary>
    /// Schedules the role entry after time and the guide check 2 later, so with 2.5 the roles enter
    /// at 2.5 and SetGameGuide runs at 4.5.
    /// </summary>
    private void GameSetRole(float time)
    {
        Timer intoSceneTimer = Timer.createTimer("IntoScene");
        intoSceneTimer.startTiming(time, RoleIntoScene, null, true, false, true);

        Timer guideTimer = Timer.createTimer("SetGameGuide");
        guideTimer.startTiming(time + 2.0f, SetGameGuide, null, true, false, true);
    }

    /// <summary>
    /// In mode above 0 gravity points along +x and the roles start rotated at x = -10 and x = 10,
    /// with (±0.75, -1.5) passed to SetRoleType. In mode 0 gravity points down and both start at x
    /// = -10, with x = -3 at y 3.75 and -3.45 passed instead.
    /// </summary>
    void RoleIntoScene()
    {
        int R1_id = PlayerPrefs.GetInt(Constants.ROLE_1_USING);
        int R2_id = PlayerPrefs.GetInt(Constants.ROLE_2_USING);
        Role1 = Instantiate(PrefabRole[R1_id], role);
        Role2 = Instantiate(PrefabRole[R2_id], role);
        Role1.transform.SetParent(role);
        Role2.transform.SetParent(role);
        if (GameGlobal.GetInstance().GameMode>0)
        {
            Physics2D.gravity = new Vector2(9.8f, 0);
            Role1.transform.Rotate(new Vector3(0, 0, 90));
            Role1.transform.position = new Vector3(-10.0f, -1.5f, 0);
            Role1.GetComponent<PlayerController>().SetRoleType(1, new Vector3(-0.75f, -1.5f, 0.0f));
            Role2.transform.Rotate(new Vector3(180, 0, -90));
            Role2.transform.position = new Vector3(10.0f, -1.5f, 0);
            Role2.GetComponent<PlayerController>().SetRoleType(2, new Vector3(0.75f, -1.5f, 0.0f));
                
            // Each follower receives its index and the role it belongs to through SetFollow; they
            // are added after the roles, so they become children 2 and 3 of role.
            hadR1 = Instantiate(PrefabsMode2R1R2[0], role);
            hadR2 = Instantiate(PrefabsMode2R1R2[1], role);
            hadR1.transform.SetParent(role);
            hadR2.transform.SetParent(role);
            hadR1.GetComponent<HadFollow>().SetFollow(1, Role1);
            hadR2.GetComponent<HadFollow>().SetFollow(2, Role2);
        }
        else
        {
            Physics2D.gravity = new Vector2(0, -9.8f);
            Role1.transform.position = new Vector3(-10.0f, 3.75f, 0);
            Role1.GetComponent<PlayerController>().SetRoleType(1, new Vector3(-3.0f, 3.75f, 0.0f));
            Role2.transform.position = new Vector3(-10.0f, -3.45f, 0);
            Role2.GetComponent<PlayerController>().SetRoleType(2, new Vector3(-3.0f, -3.45f, 0.0f));
            Role1.transform.Rotate(new Vector3(0, 0, 0));
            Role2.transform.Rotate(new Vector3(0, 0, 0));

            hadR1 = Instantiate(PrefabsMode1R1R2[0], role);
            hadR2 = Instantiate(PrefabsMode1R1R2[1], role);
            hadR1.transform.SetParent(role);
            hadR2.transform.SetParent(role);
            hadR1.GetComponent<HadFollow>().SetFollow(1, Role1);
            hadR2.GetComponent<HadFollow>().SetFollow(2, Role2);
        }
        // Music starts only here, once the roles exist.
        MusicBackground.Instance.PlayMusic();
    }

    /******************************Btn两个重新启动的用一个即可*************************/
    public void BtnGameOverToMain()
    {
        GameUI.SetActive(false);
        Mode1.SetActive(false);
        Mode2.SetActive(false);
        GameStartUI.GetComponent<Animator>().runtimeAnimatorController = animatorGameStart;
        GameStartUI.SetActive(true);
        if (GameGlobal.GetInstance().GameMode == 0)
        {
            BestScoreText.text = PlayerPrefs.GetInt(Constants.UD_SCORE).ToString();
        }
        else
        {
            BestScoreText.text = PlayerPrefs.GetInt(Constants.LR_SCORE).ToString();
        }

        /*清理角色和障碍物*/
        CleanScreen();
        MusicBackground.Instance.PlaySound(3);

        SetBackgroundColor();
    }

    /*清理角色和障碍物*/
    private void CleanScreen()
    {
        for (int i = 0; i < obstacleObj.transform.childCount; i++)
        {
            Destroy(obstacleObj.transform.GetChild(i).gameObject);
        }
        for (int j = 0; j < role.childCount; j++)
        {
            Destroy(role.GetChild(j).gameObject);
        }
    }

    /// <summary>
    /// Draws two different indices, for example img1 = 2 and redraws img2 until it is not 2. The
    /// loop never exits if BackgroundSprites holds fewer than two sprites.
    /// </summary>
    private void SelectBackgroundImg(int mode)
    {
        int img1, img2;
        img1 = Random.Range(0, rmanager.BackgroundSprites.Length);
        while (true)
        {
            img2 = Random.Range(0, rmanager.BackgroundSprites.Length);
            if (img1 != img2)
                break;
        }
        if (mode > 0)
        {
            BG_LSprite.sprite = rmanager.BackgroundSprites[img1];
            BG_RSprite.sprite = rmanager.BackgroundSprites[img2];
        }
        else
        {
            BG_USprite.sprite = rmanager.BackgroundSprites[img1];
            BG_DSprite.sprite = rmanager.BackgroundSprites[img2];
        }
    }

    //奖励视频广告,播放奖励效果
    public void RewardVideoEffect()
    {
        Loading.SetActive(false);
        if (isResurrection)
        {
            isResurrection = false;
            // DisableLoading is the name VideoAdWait passes to Timer.createTimer.
            GameObject t_DisableLoading = GameObject.Find("DisableLoading");
            if (t_DisableLoading != null)
                Destroy(t_DisableLoading);
            BackToGameAgain();
        }
        else
        {
            int Coin = PlayerPrefs.GetInt(Constants.COIN_NUM) + 15;
            PlayerPrefs.SetInt(Constants.COIN_NUM, Coin);

            for (int i = 0; i < 15; i++)
            {
                GameObject tempCoin = Instantiate(coinPrefabs, VideoButton.transform);
                tempCoin.transform.position = VideoButton.transform.position;
                tempCoin.GetComponent<FlyProgress>().targetPosition = coinImg.transform.position;
                tempCoin.GetComponent<FlyProgress>().popType = 1;
                tempCoin.GetComponent<FlyProgress>().Flying();
            }
            Timer videoButtonTimer = Timer.createTimer("DisableVideoButton");
            videoButtonTimer.startTiming(2.0f, DisableVideoButton, null, true, false, true);
        }
    }

    /// <summary>
    /// Resets the click guard together with hiding the video panel, so the next game over can offer
    /// the video again.
    /// </summary>
    void DisableVideoButton()
    {
        adVideoClickTimes = 0;
        VideoButton.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends the run: clears isBegin so the menu buttons work again, shows the final and best scores
    /// and removes the R1Born and R2Born objects. The comment counter rises up to 10; at 10 the
    /// panel opens and the counter returns to 0. Once BtnCommentPanelComment stores 30, neither
    /// branch matches again, so the panel stops appearing.
    /// </summary>
    public void GameOverUI()
    {
        isBegin = false;
        ReliveTimes = 0;
        GameOverObj.SetActive(true);
        Lv.fillAmount = 0.0f;
        titleScoreImg.gameObject.transform.parent.gameObject.SetActive(false);
        GO_ScoreText.text = Score.ToString();

        if (PlayerPrefs.GetInt(Constants.GAMEMODE) == 0)
        {
            GO_BestScoreText.text = PlayerPrefs.GetInt(Constants.UD_SCORE).ToString();
        }
        else
        {
            GO_BestScoreText.text = PlayerPrefs.GetInt(Constants.LR_SCORE).ToString();
        }

        // Followers are hidden only when role holds more than the two roles.
        if (role.childCount > 2)
        {
            hadR1.SetActive(false);
            hadR2.SetActive(false);
        }

        GameObject t_R1B = GameObject.Find("R1Born");
        if (t_R1B)
        {
            Destroy(t_R1B);
        }
        GameObject t_R2B = GameObject.Find("R2Born");
        if (t_R2B)
        {
            Destroy(t_R2B);
        }

        //评论
        int CommentTimes = PlayerPrefs.GetInt(Constants.CommentTimes);
        if (CommentTimes < 10)
        {
            CommentTimes++;
            PlayerPrefs.SetInt(Constants.CommentTimes, CommentTimes);
        }
        if (CommentTimes >= 10 && CommentTimes < 20)
        {
            CommentPanel.SetActive(true);
            PlayerPrefs.SetInt(Constants.CommentTimes, 0);
        }
    }

    public void BtnCommentPanelClose()
    {
        CommentPanel.SetActive(false);
    }

    /// <summary>
    /// BtnGameComments returns early while isBegin is set; after a game over it is clear, so the
    /// store page opens.
    /// </summary>
    public void BtnCommentPanelComment()
    {
        CommentPanel.SetActive(false);
        BtnGameComments();
        PlayerPrefs.SetInt(Constants.CommentTimes, 30);
    }

    /// <summary>
    /// mode must be 0 or 1 to index RankingID; any other value throws IndexOutOfRangeException.
    /// </summary>
    void CommitNewScore(int mode,int newScore)
    {
        string[] RankingID = { "LEADERBOARD_ID_UPDOWN", "LEADERBOARD_ID_LEFTRIGHT" };

        LeaderboardManager.instance().ReportScoreToGameCenter(newScore, RankingID[mode]);
    }

    /*更新分数和金币*/
    public void UpdateScore()
    {
        Score++;
        ReliveScore++;
        titleScoreText.text = Score.ToString();
        if (GameGlobal.GetInstance().GameMode > 0)
        {
            if (Score > PlayerPrefs.GetInt(Constants.LR_SCORE))
            {
                PlayerPrefs.SetInt(Constants.LR_SCORE, Score);
                CommitNewScore(1, Score);
                //上传score
            }
        }
        else
        {
            if (Score > PlayerPrefs.GetInt(Constants.UD_SCORE))
            {
                PlayerPrefs.SetInt(Constants.UD_SCORE, Score);
                CommitNewScore(0, Score);
                //上传score
            }
        }

        if (Score % 5 == 0)
        {
            int coin = PlayerPrefs.GetInt(Constants.COIN_NUM);
            coin++;

            PlayerPrefs.SetInt(Constants.COIN_NUM, coin);
            GameGlobal.GetInstance().coinNumText.text = coin.ToString();
            PlayGoldParticle();
        }

        EnableGoldParticle();
        SetHeart();

        MusicBackground.Instance.PlaySound(4);
    }

    /// <summary>
    /// When ReliveScore reaches BaseRelive * (ReliveTimes + 1), Heart appears and ReliveScore is
    /// clamped to that value. An iTween value tween then runs from ReliveScore - 1 to ReliveScore
    /// over 0.5: with threshold 30 and ReliveScore 15 it moves the bar from about 0.467 to 0.5.
    /// </summary>
    private void SetHeart()
    {
        if (ReliveScore >= BaseRelive * (ReliveTimes + 1))
        {
            Heart.SetActive(true);
            ReliveScore = BaseRelive * (ReliveTimes + 1);
        }

        if (ReliveScore > 0)
        {
            iTween.ValueTo(
                 this.gameObject,
                 iTween.Hash(
                     "from", (ReliveScore - 1) * 1.0f,
                     "to", (ReliveScore) * 1.0f,
                     "time", 0.5f,
                     "onupdate", "ChangeFillAmount",
                     "onupdatetarget", this.gameObject,
                     "easetype", iTween.EaseType.easeOutSine
                 )
             );
        }
    }

    /// <summary>
    /// Called by iTween through the onupdate name, so it must keep that name. Once the bar is full
    /// it stops writing, leaving it at 1.
    /// </summary>
    private void ChangeFillAmount(float amount)
    {
        if (Lv.fillAmount >= 0.99999f)
            return;

        Lv.fillAmount = amount / (BaseRelive * (ReliveTimes + 1));
    }

    public void PlayGoldParticle()
    {
        goldParticle.GetComponent<ParticleSystem>().Play();
        goldParticle2.GetComponent<ParticleSystem>().Play();
    }

    public void DisableGoldParticle()
    {
        goldParticle.SetActive(false);
        goldParticle2.SetActive(false);
    }

    public void EnableGoldParticle()
    {
        goldParticle.SetActive(true);
        goldParticle2.SetActive(true);
    }

    //复活弹窗-- 贴主显示
    public void ResurrectionWinPop()
    {

        if (role.childCount > 2)
        {
            role.GetChild(2).gameObject.SetActive(false);
            role.GetChild(3).gameObject.SetActive(false);
        }
        
        if(ReliveTimes > 3)
        {
            ReliveTimes = 3;
        }

        if(ReliveScore < BaseRelive * (ReliveTimes+1) )
        {
            ResurrectionWinClose();
        }
        else
        {
            Timer reliveWinTimer = Timer.createTimer("ReliveWinPop");
            reliveWinTimer.startTiming(1, ReliveWinPop, null, true, false, true);
        }
    }

    /// <summary>
    /// Each counter becomes a chance of about Count * 20 percent: with Count_Inter 2, randomOne
    /// &lt;= 40 passes for 41 of 100 draws, and from 5 on it always passes. If both ads qualify,
    /// randomThree &lt;= 50 picks the interstitial for 51 of 100 draws. A counter reset here is
    /// incremented at the end, so it resumes at 1.
    /// </summary>
    void GameOverPopDelay()
    {
        int randomOne = Random.Range(0, 100);
        int randomTwo = Random.Range(0, 100);
        if (randomOne <= GameGlobal.GetInstance().Count_Inter * 20
            && AdsManager.instance().IsInterReady() == true
            && randomTwo <= GameGlobal.GetInstance().Count_Video * 20
            && ShowADs.instance.AdReady() == true)
        {
            int randomThree = Random.Range(0, 100);
            if (randomThree <= 50)
            {
                AdsManager.instance().showADInter();
                GameGlobal.GetInstance().Count_Inter = 0;
            }
            else
            {
                adVideoClickTimes = 0;
                VideoButton.transform.parent.gameObject.SetActive(true);
                GameGlobal.GetInstance().Count_Video = 0;
            }
        }
        else if (randomOne <= GameGlobal.GetInstance().Count_Inter * 20 && AdsManager.instance().IsInterReady() == true)
        {
            AdsManager.instance().showADInter();
            GameGlobal.GetInstance().Count_Inter = 0;
            if (AdsManager.instance().backdoorOpen == true)
            {
                adLog.text = AdsManager.instance().InterLog();
            }
        }
        else if (randomTwo <= GameGlobal.GetInstance().Count_Video * 20 && ShowADs.instance.AdReady() == true)
        {
            adVideoClickTimes = 0;
            VideoButton.transform.parent.gameObject.SetActive(true);
            GameGlobal.GetInstance().Count_Video = 0;
        }
        GameGlobal.GetInstance().Count_Inter++;
        GameGlobal.GetInstance().Count_Video++;
    }

    /// <summary>
    /// Opens the revive popup and clears isResurrection. When no video is ready, an interstitial is
    /// shown if randomOne &lt;= 25, 26 of 100 draws.
    /// </summary>
    void ReliveWinPop()
    {
        isResurrection = false;

        Resurrection.SetActive(true);

        if (ShowADs.instance.AdReady())
        {
            
        }
        else
        {
            int randomOne = Random.Range(0, 100);
            if (randomOne <= 25 && AdsManager.instance().IsInterReady() == true)
            {
                AdsManager.instance().showADInter();
            }
        }

        GameObject t_R1B = GameObject.Find("R1Born");
        if (t_R1B)
        {
            Destroy(t_R1B);
        }
        GameObject t_R2B = GameObject.Find("R2Born");
        if (t_R2B)
        {
            Destroy(t_R2B);
        }

        if (role.childCount > 2)
        {
            hadR1.SetActive(false);
            hadR2.SetActive(false);
        }
    }

    /// <summary>
    /// Loading stays up until RewardVideoEffect hides it or, at the latest, the timer fires after
    /// 5.
    /// </summary>
    void VideoAdWait()
    {
        Loading.SetActive(true);
        Timer loadingTimer = Timer.createTimer("DisableLoading");
        loadingTimer.startTiming(5f, DisableLoading, null, true, false, true);
    }

    public void DisableLoading()
    {
        Loading.SetActive(false);
    }

    /// <summary>
    /// Declining the revive, or having too few points, hides the revive UI, runs GameOverUI and
    /// rolls for an ad 0.3 later.
    /// </summary>
    public void ResurrectionWinClose()
    {
        VideoButton.transform.parent.gameObject.SetActive(false);
        Resurrection.SetActive(false);
        Heart.SetActive(false);

        GameOverUI();
        Timer gameOverPopTimer = Timer.createTimer("GameOverPopDelay");
        gameOverPopTimer.startTiming(0.3f, GameOverPopDelay, null, true, false, true);
    }

    /// <summary>
    /// A revive costs 50 coins: 73 leaves 23. Below 50 only a localized message appears, and Heart
    /// has already been hidden either way.
    /// </summary>
    public void SpendCoinBackToGame()
    {
        Heart.SetActive(false);

        int t_CoinNum = PlayerPrefs.GetInt(Constants.COIN_NUM);
        if (t_CoinNum >= 50)
        {
            t_CoinNum = t_CoinNum - 50;
            PlayerPrefs.SetInt(Constants.COIN_NUM, t_CoinNum);
            CoinNumText.text = t_CoinNum.ToString();
            GameGlobal.GetInstance().coinNumText.text = t_CoinNum.ToString();
            BackToGameAgain();
        }
        else
        {
            if (GameGlobal.GetInstance().isEnglish > 0)
            {
                popText.text = "Not enough";
            }
            else
            {
                popText.text = "数量不足";
            }
            popText.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Spawns the roles as RoleIntoScene does but starting much closer, at x = ±1 or x = -2.5, and
    /// without followers.
    /// </summary>
    void InitRoles()
    {
        int R1_id = PlayerPrefs.GetInt(Constants.ROLE_1_USING);
        int R2_id = PlayerPrefs.GetInt(Constants.ROLE_2_USING);
        Role1 = Instantiate(PrefabRole[R1_id], role);
        Role2 = Instantiate(PrefabRole[R2_id], role);
        Role1.transform.SetParent(role);
        Role2.transform.SetParent(role);
        if (GameGlobal.GetInstance().GameMode > 0)
        {
            Physics2D.gravity = new Vector2(9.8f, 0);
            Role1.transform.Rotate(new Vector3(0, 0, 90));
            Role1.transform.position = new Vector3(-1.0f, -1.5f, 0);
            Role1.GetComponent<PlayerController>().SetRoleType(1, new Vector3(-0.75f, -1.5f, 0.0f));
            Role2.transform.Rotate(new Vector3(180, 0, -90));
            Role2.transform.position = new Vector3(1.0f, -1.5f, 0);
            Role2.GetComponent<PlayerController>().SetRoleType(2, new Vector3(0.75f, -1.5f, 0.0f));
        }
        else
        {
            Physics2D.gravity = new Vector2(0, -9.8f);
            Role1.transform.position = new Vector3(-2.5f, 3.75f, 0);
            Role1.GetComponent<PlayerController>().SetRoleType(1, new Vector3(-3.0f, 3.75f, 0.0f));
            Role2.transform.position = new Vector3(-2.5f, -3.45f, 0);
            Role2.GetComponent<PlayerController>().SetRoleType(2, new Vector3(-3.0f, -3.45f, 0.0f));
            Role1.transform.Rotate(new Vector3(0, 0, 0));
            Role2.transform.Rotate(new Vector3(0, 0, 0));
        }
    }

    /// <summary>
    /// Continues the same run: Score is kept and ReliveScore restarts at 0. ReliveTimes is raised
    /// before ObstacleBorn, so ObstacleBorn passes true. The roles come back through InitRoles
    /// after 0.05, once CleanScreen's destroys are done.
    /// </summary>
    void BackToGameAgain()
    {
        ReliveTimes++;
        ReliveScore = 0;
        Resurrection.SetActive(false);
        Lv.fillAmount = 0.0f;
        Heart.SetActive(false);

        GameObject t_R1B = GameObject.Find("R1Born");
        if (t_R1B != null)
        {
            Destroy(t_R1B);
        }
        GameObject t_R2B = GameObject.Find("R2Born");
        if (t_R2B != null)
        {
            Destroy(t_R2B);
        }


        ObstacleBorn();

        isBegin = true;
        GameOverObj.SetActive(false);
        titleScoreText.text = Score.ToString();
        titleScoreImg.gameObject.transform.parent.gameObject.SetActive(true);
        GameGlobal.GetInstance().GameOver = false;

        CleanScreen();

        Timer initRolesTimer = Timer.createTimer("InitRoles");
        initRolesTimer.startTiming(0.05f, InitRoles, null, true, false, true);


    }

    /// <summary>
    /// Starts a revive video. isResurrection is set after the ad starts so RewardVideoEffect treats
    /// the reward as a revive.
    /// </summary>
    public void BtnShowVideoADs()
    {
        if (ShowADs.instance.AdReady())
        {
            VideoAdWait();
            ShowADs.instance.ShowADVideo();
            GameGlobal.GetInstance().Count_Video = 0;
            isResurrection = true;
        }
        else
        {
            if(GameGlobal.GetInstance().isEnglish>0)
            {
                popText.text = "Temporarily No Video Resoures";
            }
            else
            {
                popText.text = "暂无视频资源";
            }
            popText.transform.parent.gameObject.SetActive(true);
        }
        MusicBackground.Instance.PlaySound(3);
    }

    /// <summary>
    /// Starts the coin video from the game-over screen; adVideoClickTimes lets a second tap do
    /// nothing until the guard is reset.
    /// </summary>
    public void BtnGameOverVideo()
    {
        if (ShowADs.instance.AdReady())
        {
            if (adVideoClickTimes > 0)
                return;
            adVideoClickTimes = 1;

            VideoAdWait();
            ShowADs.instance.ShowADVideo();
            // Cleared so a revive video left unfinished does not turn this reward into a revive.
            isResurrection = false;
            GameGlobal.GetInstance().Count_Video = 0;
        }
        else
        {
            if (GameGlobal.GetInstance().isEnglish > 0)
            {
                popText.text = "Temporarily No Video Resoures";
            }
            else
            {
                popText.text = "暂无视频资源";
            }
            popText.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The guide is shown while the stored count is below 3, so on the first three runs, and pauses
    /// the game with timeScale 0. Obstacles then wait for BtnCloseGameGuideWin; otherwise they
    /// spawn after 0.5.
    /// </summary>
    public void SetGameGuide()
    {
        if (PlayerPrefs.GetInt(Constants.GAME_GUIDE) < 3)
        {
            GameGuide.transform.parent.gameObject.SetActive(true);
            int guideTimes = PlayerPrefs.GetInt(Constants.GAME_GUIDE);
            guideTimes++;
            PlayerPrefs.SetInt(Constants.GAME_GUIDE, guideTimes);

            Time.timeScale = 0;
        }
        else
        {
            Timer obstacleTimer = Timer.createTimer("ObstacleBorn");
            obstacleTimer.startTiming(0.5f, ObstacleBorn, null, true, false, true);
        }
    }

    /// <summary>
    /// Restores timeScale to 1 before scheduling obstacles, undoing the pause set by SetGameGuide.
    /// </summary>
    public void BtnCloseGameGuideWin()
    {
        Time.timeScale = 1;
        GameGuide.transform.parent.gameObject.SetActive(false);
        Timer obstacleTimer = Timer.createTimer("ObstacleBorn");
        obstacleTimer.startTiming(0.5f, ObstacleBorn, null, true, false, true);
        MusicBackground.Instance.PlaySound(3);
    }

    /// <summary>
    /// Passes true once the run has used at least one revive.
    /// </summary>
    void ObstacleBorn()
    {
        if (ReliveTimes > 0)
        {
            ObstacleController.instance.ObstacleBorn(true);
        }
        else
        {
            ObstacleController.instance.ObstacleBorn(false);
        }
    }

    /// <summary>
    /// Applies the ad-free settings layout, matching the branch in BtnSetting.
    /// </summary>
    public void RemoveAdsSuccess()
    {
        AdButtonObj.SetActive(false);
        RestoreObj.SetActive(false);
        MainBtnObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(-70, 0, 0);
        SoundBtnObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(70, 0, 0);
    }

    /// <summary>
    /// clickTimes is reset only in Awake, so the sixth tap and every later one set backdoorOpen,
    /// show BuildDate and request the banner.
    /// </summary>
    public void BtnShowBuildTime()
    {
        clickTimes++;
        if(clickTimes > 5)
        {
            AdsManager.instance().backdoorOpen = true;
            BuildDate.instance.OnShow();
            AdsManager.instance().showADBanner(BannerAlign.BOTTOM_Y_0);
        }
    }

    /// <summary>
    /// Shows the interstitial log text in adLog, as GameOverPopDelay does while backdoorOpen is
    /// set.
    /// </summary>
    public void ShowInterLog()
    {
        adLog.text = AdsManager.instance().InterLog();
    }
}
