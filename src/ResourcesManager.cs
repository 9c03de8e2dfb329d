/*
 * Loads every localized UI sprite, background, role portrait and role price icon from Unity
 * Resources once and keeps them in public arrays. GetInstance creates the single instance on its
 * first call, and the private constructor runs SceneUILoad, so all loading happens synchronously
 * during that call. Most arrays have one slot per language, filled from paired path arrays whose
 * entry 0 is a chinese folder path and entry 1 an english one. Resources.Load returns null for a
 * path it cannot find, so a bad path shows up later as a null sprite, not as an error here.
 */
using UnityEngine;

public class ResourcesManager {
    /// <summary>
    /// CN = 0 and EN = 1 match the order of every two-entry path array in SceneUILoad, and LANG_NUM
    /// = 2 sizes the per-language arrays.
    /// </summary>
    private const int CN = 0;
    private const int EN = 1;
    private const int LANG_NUM = 2;

    #region SceneUI
    public Sprite[] BestScoreSprites;
    public Sprite[] BtnLeaderboardSprites;
    public Sprite[] BtnCommentSprites;
    public Sprite[] BtnShareSprites;
    public Sprite[] BtnGameModeSprites;
    public Sprite[] BtnGameStartSprites;
    /// <summary>
    /// First index is the game mode, sized by GameMode.MODE_NUM (2), second is the language, so it
    /// holds 4 sprites.
    /// </summary>
    public Sprite[,] GameModeSprites;

    public Sprite[] JumpBgSprites;
    public Sprite[] ScoreSprites;
    public Sprite[] LastSprites;
    public Sprite[] GameOverSprites;
    public Sprite[] RetrySprites;

    public Sprite[] StoreSprites;
    public Sprite[] SelectImg1Sprites;
    public Sprite[] SelectImg2Sprites;
    public Sprite[] SelectRoleSprites;

    public Sprite[] BackgroundSprites;

    public Sprite[] RoleImgsSprites;
    public Sprite[] RoleCostSprites;

    public Sprite[] GameGuideSprites;

    public Sprite[] ContinueSprites;
    public Sprite[] FreeSprites;
    public Sprite[] ExitSprites;
    public Sprite[] GOCommentSprites;

    #endregion
    
    /// <summary>
    /// Private so instances come only from GetInstance; constructing one loads every sprite at
    /// once.
    /// </summary>
    private ResourcesManager()
    {
        SceneUILoad();
    }
    /// <summary>
    /// Allocates every array before filling it, so any slot can be indexed even when its load
    /// returned null.
    /// </summary>
    private void SceneUILoad()
    {
        BestScoreSprites = new Sprite[LANG_NUM];
        BtnLeaderboardSprites = new Sprite[LANG_NUM];
        BtnCommentSprites = new Sprite[LANG_NUM];
        BtnShareSprites = new Sprite[LANG_NUM];
        BtnGameModeSprites = new Sprite[LANG_NUM];
        BtnGameStartSprites = new Sprite[LANG_NUM];
        GameModeSprites = new Sprite[(int)GameMode.MODE_NUM, LANG_NUM];
        JumpBgSprites = new Sprite[LANG_NUM];
        ScoreSprites = new Sprite[LANG_NUM];
        GameOverSprites = new Sprite[LANG_NUM];
        RetrySprites = new Sprite[LANG_NUM];
        StoreSprites = new Sprite[LANG_NUM];
        LastSprites = new Sprite[LANG_NUM];
        SelectImg1Sprites = new Sprite[LANG_NUM];
        SelectImg2Sprites = new Sprite[LANG_NUM];
        SelectRoleSprites = new Sprite[LANG_NUM];

        // 22 portrait slots: RoleScroll shows slot 0 for a role whose stored key value is not
        // above 0 and slot index + 1 otherwise, so at most 21 roles fit.
        RoleImgsSprites = new Sprite[22];
        // Four price icons, loaded below from the numbers 200, 300, 400 and 500.
        RoleCostSprites = new Sprite[4];

        GameGuideSprites = new Sprite[LANG_NUM];

        ContinueSprites = new Sprite[LANG_NUM];
        FreeSprites = new Sprite[LANG_NUM];
        ExitSprites = new Sprite[LANG_NUM];
        GOCommentSprites = new Sprite[LANG_NUM];

        // Each pair lists the chinese path first and the english path second, matching CN and EN;
        // the loop below needs every pair to have exactly LANG_NUM entries.
        string[] best = new string[] { "Sprites/chinese/zueigaofen", "Sprites/english/Best" };
        string[] leaderboard = new string[] { "Sprites/chinese/jifenpaihangbang", "Sprites/english/jifenpaihangbang" };
        string[] comment = new string[] { "Sprites/chinese/youxidianping", "Sprites/english/comments" };
        string[] share = new string[] { "Sprites/chinese/fenxiang", "Sprites/english/share" };
        string[] mode = new string[] { "Sprites/chinese/moshi", "Sprites/english/mode" };
        string[] start = new string[] { "Sprites/chinese/kaishi", "Sprites/english/kaishi" };
        string[] ld_mode = new string[] { "Sprites/chinese/hengxiangmoshi", "Sprites/english/hengxiangmoshi" };
        string[] ud_mode = new string[] { "Sprites/chinese/zhongxiangmoshi", "Sprites/english/zhongxiangmoshi" };
        string[] score = new string[] { "Sprites/chinese/defen", "Sprites/english/defen" };
        string[] last = new string[] { "Sprites/chinese/defen", "Sprites/english/Last" };
        string[] over = new string[] { "Sprites/chinese/youxijieshu", "Sprites/english/game-over" };
        string[] retry = new string[] { "Sprites/chinese/zaicitiaozhan", "Sprites/english/Tap-To-Retry" };
        string[] store = new string[] { "Sprites/chinese/shangdian", "Sprites/english/store" };
        string[] select1 = new string[] { "Sprites/chinese/xuanzejuese1", "Sprites/english/xuanzejuese1" };
        string[] select2 = new string[] { "Sprites/chinese/xuanzejuese2", "Sprites/english/xuanzejuese2" };
        string[] selectRole = new string[] { "Sprites/chinese/xuanzhong", "Sprites/english/xuanzhong" };
        string[] guide = new string[] { "Sprites/chinese/shuangtiao-h", "Sprites/english/shuangtiao-h" };
        string[] jump = new string[] { "Sprites/chinese/shuangdiao", "Sprites/english/shangdian" };

        string[] continueImgs = new string[] { "Sprites/chinese/jixu", "Sprites/english/jixu" };
        string[] freeImgs = new string[] { "Sprites/chinese/mianfei", "Sprites/english/mianfei" };
        string[] exitImgs = new string[] { "Sprites/chinese/tuichu", "Sprites/english/tuichu" };
        string[] goCommentImgs = new string[] { "Sprites/chinese/comment", "Sprites/english/comment" };

        // One pass per language fills slot lang of each per-language array from the same slot of
        // its path array.
        for (int lang = 0; lang < LANG_NUM; ++lang)
        {
            BestScoreSprites[lang] = Resources.Load<Sprite>(best[lang]);
            BtnLeaderboardSprites[lang] = Resources.Load<Sprite>(leaderboard[lang]);
            BtnCommentSprites[lang] = Resources.Load<Sprite>(comment[lang]);
            BtnShareSprites[lang] = Resources.Load<Sprite>(share[lang]);
            BtnGameModeSprites[lang] = Resources.Load<Sprite>(mode[lang]);
            BtnGameStartSprites[lang] = Resources.Load<Sprite>(start[lang]);
            // Row 0 takes the ld_mode paths and row 1 the ud_mode paths.
            GameModeSprites[0, lang] = Resources.Load<Sprite>(ld_mode[lang]);
            GameModeSprites[1, lang] = Resources.Load<Sprite>(ud_mode[lang]);

            ScoreSprites[lang] = Resources.Load<Sprite>(score[lang]);
            LastSprites[lang] = Resources.Load<Sprite>(last[lang]);
            GameOverSprites[lang] = Resources.Load<Sprite>(over[lang]);
            RetrySprites[lang] = Resources.Load<Sprite>(retry[lang]);

            StoreSprites[lang] = Resources.Load<Sprite>(store[lang]);
            SelectImg1Sprites[lang] = Resources.Load<Sprite>(select1[lang]);
            SelectImg2Sprites[lang] = Resources.Load<Sprite>(select2[lang]);
            SelectRoleSprites[lang] = Resources.Load<Sprite>(selectRole[lang]);
            
            GameGuideSprites[lang] = Resources.Load<Sprite>(guide[lang]);

            ContinueSprites[lang] = Resources.Load<Sprite>(continueImgs[lang]);
            FreeSprites[lang] = Resources.Load<Sprite>(freeImgs[lang]);
            ExitSprites[lang] = Resources.Load<Sprite>(exitImgs[lang]);

            JumpBgSprites[lang] = Resources.Load<Sprite>(jump[lang]);
            GOCommentSprites[lang] = Resources.Load<Sprite>(goCommentImgs[lang]);
        }

        // Background paths; BackgroundSprites is sized from this list, so adding a path here adds
        // a slot with no other change.
        string[] bgs = new string[]{
        "Sprites/BG/cheng",
        "Sprites/BG/ci",
        "Sprites/BG/huang",
        "Sprites/BG/lan",
        "Sprites/BG/lv",
        "Sprites/BG/qing",
        "Sprites/BG/zi"};

        BackgroundSprites = new Sprite[bgs.Length];
        for (int index = 0; index < bgs.Length; index ++)
        {
            BackgroundSprites[index] = Resources.Load<Sprite>(bgs[index]);
        }
        // Slot i loads the file numbered i + 1: slot 0 reads Sprites/RoleImg/1renwu and slot 21
        // reads Sprites/RoleImg/22renwu.
        for (int roleIndex = 0; roleIndex < RoleImgsSprites.Length;roleIndex ++)
        {
            int index = roleIndex + 1;
            RoleImgsSprites[roleIndex] = Resources.Load<Sprite>("Sprites/RoleImg/" + index + "renwu");
        }
        for (int roleIndex = 0; roleIndex < RoleCostSprites.Length; roleIndex ++)
        {
            // index = roleIndex * 100 + 200, so slots 0 to 3 load jingbi200, jingbi300, jingbi400
            // and jingbi500.
            int index = roleIndex * 100 + 200;
            RoleCostSprites[roleIndex] = Resources.Load<Sprite>("Sprites/icon/jingbi" + index);
        }
    }

    /// <summary>
    /// Creates the shared instance on the first call and returns that same object afterwards; the
    /// first caller pays for all the loading.
    /// </summary>
    public static ResourcesManager GetInstance()
    {
        if (instance == null)
        {
            instance = new ResourcesManager();
        }
        return instance;
    }
    /// <summary>
    /// Shared instance, null until GetInstance first runs.
    /// </summary>
    private static ResourcesManager instance;
}
