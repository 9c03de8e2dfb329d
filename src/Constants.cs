/*
 * Names the PlayerPrefs keys that GameGlobal seeds and GameStoreController reads and writes, so
 * each stored setting shares one key string.
 */
using UnityEngine;

public class Constants 
{
    public const string GAMEMODE = "GameMode";
    public const string SOUND = "Sound";
    public const string UD_SCORE = "UpDownScore";
    public const string LR_SCORE = "LeftRightScore";
    public const string ROLE_1_USING = "Role1_Using";
    public const string ROLE_2_USING = "Role2_Using";
    public const string COIN_NUM = "CoinNum";
    public const string GAME_GUIDE = "GameGuide";
    public const string CommentTimes = "CommentTimes";
}
