/*
 * Wraps Google Play Games behind Unity's Social API for sign-in, score submission and the
 * leaderboard screen. The single instance comes from instance(), and building it activates the
 * platform and starts sign-in. Scores are dropped while no user is signed in. When not signed in,
 * ShowLeaderboard only attempts sign-in, so a later call is needed to open the screen.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.OurUtils;

public class LeaderboardManager
{
    private int loginGameCenter;
    private static LeaderboardManager lbInstance;
    //构造函数私有化
    private LeaderboardManager()
    {
        // A new object's field starts at 0, so this branch runs on every construction, and
        // instance() limits construction to one.
        if(loginGameCenter == 0 )
        {
            loginGameCenter = 1;
            AuthenticateToGameCenter();
        }
    }
    //对外廉价完成LeaderboardManager类的实例化
    public static LeaderboardManager instance()
    {
        //判断是否已经存在LeaderboardManager类的实例，若不存在，我们才构造
        if (lbInstance == null)
        {
            lbInstance = new LeaderboardManager();
        }
        return lbInstance;
    }
    //与Gamecenter交互
    public void ReportScoreToGameCenter(long score, string leaderboardID)
    {
        ReportScore(score, leaderboardID);
    }
    static public void AuthenticateToGameCenter()
    {
        // Activate makes Play Games the active Social platform. This must happen before
        // Social.localUser.Authenticate so that sign-in goes through it.
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        // authenticate user:
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Login Success");
            }
            else
            {
                Debug.Log("Login Failed");
            }
        });
    }
    //提交游戏分数到官方服务器
    static public void ReportScore(long score, string leaderboardID)
    {
        // Without a signed-in user the score is neither sent nor queued, and nothing is logged.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, leaderboardID, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Report score success");
                }
                else
                {
                    Debug.Log("Failed to report score");
                }
            });
        }
    }


    public void ShowLeaderboard()
    {
        // When not signed in, this only starts sign-in and does not open the leaderboard
        // afterwards, even on success.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("Login Success");
                }
                else
                {
                    Debug.Log("Login Failed");
                }
            });
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }
}
