namespace GoogleMobileAds.Api
{
	/// <summary>Used for assigning a user's gender when making an ad request.</summary>
	public enum Gender
	{
		/// <summary>Indicates that using the user's gender by ad targeting is not intended.
		/// 	</summary>
		Unknown,
		/// <summary>Indicates the user is male.</summary>
		Male,
		/// <summary>Indicates the user is female.</summary>
		Female
	}
}
