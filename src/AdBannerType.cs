/// <summary>
/// Banner ad network choices, AD_BANNER_NUM counting them, plus three alignment presets.
/// </summary>
public enum AdBannerType {
	AD_BANNER_BAIDU,
	AD_BANNER_GDT,
	AD_BANNER_ADMOB,
	AD_BANNER_NUM, 
};

public enum BannerAlign{
	BOTTOM_Y_0 = 0, 
	BOTTOM_Y_15 = 1,
	CENTER_X_Y = 2,
};
