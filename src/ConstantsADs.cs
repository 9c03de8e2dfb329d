/// <summary>
/// Holds the PlayerPrefs key for the remove-ads flag and the Unity Ads rewarded placement id.
/// </summary>
public class ConstantsADs
{
    public const string AD_REMOVED = "AdRemoved";
    public const string RewardedZoneId = "rewardedVideo";
}
