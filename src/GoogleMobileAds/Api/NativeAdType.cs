namespace GoogleMobileAds.Api
{
	/// <summary>The supported types of native ads.</summary>
	public enum NativeAdType
	{
		/// <summary>A custom template native ad.</summary>
		CustomTemplate
	}
}
