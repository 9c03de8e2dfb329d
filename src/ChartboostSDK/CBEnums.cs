namespace ChartboostSDK
{
	/// <summary>
	/// Determines whether notch background color extensions should appear.
	/// Respect - follow status bar prefs of device
	/// Ignore - ignore status bar prefs, do not display extensions
	/// RespectButtons - follow status bar prefs of device, but always show navigation buttons
	/// </summary>
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// Values follow this order from 0, not the order in the summary; reordering changes what
		/// each number means.
		/// </summary>
		Ignore, RespectButtons, Respect,
	}

	/// <summary>
	/// Reasons for Chartboost click failures
	/// </summary>
	public enum CBClickError
	{
		/// <summary>
		/// Values 0 to 3, in declaration order.
		/// </summary>
		UriInvalid, UriUnrecognized, AgeGateFailure, Internal,
	}

	/// <summary>
	/// So publishers can handle logic within Unity based on their own data
	/// </summary>
	public enum CBLevelType
	{
		/// <summary>
		/// Values are explicit and start at 1, so 0 is not a valid level type.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1, CURRENT_AREA = 2, CHARACTER_LEVEL = 3, OTHER_SEQUENTIAL = 4, OTHER_NONSEQUENTIAL = 5,
	}

}
