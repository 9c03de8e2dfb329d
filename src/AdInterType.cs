/// <summary>
/// Interstitial ad network choices; AD_INTER_NUM comes last and equals their count, 6.
/// </summary>
public enum AdInterType {
    AD_INTER_BAIDU,
    AD_INTER_GDT,
	AD_INTER_ADMOB,
    AD_INTER_CHARTBOOST,
	AD_INTER_APPLOVIN,
	AD_INTER_ADCOLONY,
	AD_INTER_NUM,
}
