/*
 * Lazily created singleton that holds session state, such as the language flag, game mode,
 * game-over flag, two counters and the coin label. It also writes PlayerPrefs defaults. The
 * constructor runs on the first GetInstance call, reads the language from Common.instance and
 * writes 0 for each missing key, so later reads always find a value. Sharing goes through GPShare.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameGlobal {
    public int isEnglish;

    public int GameMode;

    public bool GameOver = false;

    public int Count_Inter = 0;
    public int Count_Video = 0;

    public Text coinNumText { get; private set; }

    public float[,] background_RGB = new float[,]{{179, 102, 96},   { 179 , 102, 96 },    { 187 , 158, 46}, { 60 , 90 , 147 }, { 119 , 147 , 60 }, { 60 , 147 , 146}, { 116 , 94 , 152 }};
    public float[,] bgTiao_RGB = new float[,] { { 161, 73, 63 },      { 161 , 73, 63 }, { 157 , 126, 20 }, { 40 , 59 , 98 }, { 79 , 98 , 40 }, { 40 , 98 , 98 }, { 81 , 61 , 111 } };

    public void SetGameMode(int mode) {
        PlayerPrefs.SetInt(Constants.GAMEMODE, mode);
        this.GameMode = mode;
    }

    public string GetRoleKey(int idx)
    {
        return "Role" + idx;
    }

    private static GameGlobal instance;

    public static GameGlobal GetInstance()
    {
        if (instance == null)
        {
            instance = new GameGlobal();
        }
        return instance;
    }

    private  GameGlobal()
    {
        // isEnglish is 0 when Common reports Chinese and 1 otherwise, so it also serves as the 0/1
        // index into the language sprite arrays.
        isEnglish = Common.instance.isChineseLanguge() > 0 ? 0 : 1;

        if (!PlayerPrefs.HasKey(Constants.GAMEMODE))
        {
            PlayerPrefs.SetInt(Constants.GAMEMODE, 0);
        }
        GameMode = PlayerPrefs.GetInt(Constants.GAMEMODE);

        if (!PlayerPrefs.HasKey(Constants.SOUND))
        {
            PlayerPrefs.SetInt(Constants.SOUND, 0);
        }

        // Only the up/down key is checked; both score keys are written together.
        if (!PlayerPrefs.HasKey(Constants.UD_SCORE))
        {
            PlayerPrefs.SetInt(Constants.UD_SCORE, 0);
            PlayerPrefs.SetInt(Constants.LR_SCORE, 0);
        }
        
        if(!PlayerPrefs.HasKey(Constants.ROLE_1_USING))
        {
            PlayerPrefs.SetInt(Constants.ROLE_1_USING, 0);
            PlayerPrefs.SetInt(Constants.ROLE_2_USING, 0);
        }

        if (!PlayerPrefs.HasKey(Constants.COIN_NUM))
            PlayerPrefs.SetInt(Constants.COIN_NUM, 0);

        if (!PlayerPrefs.HasKey(Constants.GAME_GUIDE))
            PlayerPrefs.SetInt(Constants.GAME_GUIDE, 0);

        if(!PlayerPrefs.HasKey(Constants.CommentTimes))
            PlayerPrefs.SetInt(Constants.CommentTimes, 0);                

        // Seeds ownership flags Role0 to Role20, 21 roles in all, leaving existing ones untouched.
        for (int i = 0; i < 21; i++)
        {
            string Role_Key = GetRoleKey(i);
            if(!PlayerPrefs.HasKey(Role_Key))
                PlayerPrefs.SetInt(Role_Key, 0);
        }
        // Role 0 is marked owned on every construction, so the starting role is always available.
        PlayerPrefs.SetInt(GetRoleKey(0), 1);
    }

    public void attachCoinNumText(Text coinText)
    {
        coinNumText = coinText;
    }

    public void socialShare()
    {
        string url = "https://play.google.com/store/apps/details?id=com.zenbetix.doublejump";
        if (isEnglish > 0)
        {
            SendShareMsg("Double Jump - Challenge your skills and reflexes!",url);
        }
        else
        {
            SendShareMsg("双跳 - 挑战您的技巧和反应极限！",url);
        }
    }

    public static void SendShareMsg(string text,string url)
    {
        // Text and url are joined with no separator; GPShare.instance must already exist.
        GPShare.instance.ShareToAndroid("Share",text + url);
    }
}
