namespace GoogleMobileAds.Api
{
	/// <summary>Placements of ads.</summary>
	public enum AdPosition
	{
		/// <summary>Aligns the ad at the top of the screen.</summary>
		Top,
		/// <summary>Aligns the ad at the bottom of the screen.</summary>
		Bottom,
		/// <summary>Aligns the ad at the top left.</summary>
		TopLeft,
		/// <summary>Aligns the ad at the top right.</summary>
		TopRight,
		/// <summary>Aligns the ad at the bottom left.</summary>
		BottomLeft,
		/// <summary>Aligns the ad at the bottom right.</summary>
		BottomRight,
		/// <summary>Aligns the ad horizontally in the center.</summary>
		Center
	}
}
