namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary>The Player Stats API is a collection of a user's play stats.</summary>
	/// <remarks>
	/// The Player Stats API is a collection of a user's play stats.
	/// <p>You can get a user's stats using the
	/// <see cref="loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient, bool)"></see>
	/// command.</p>
	/// </remarks>
	public interface Stats
	{
		/// <summary>
		/// Retrieves the Player Stats for the currently signed in player.
		/// </summary>
		/// <param name="arg_bool_2">
		/// If false, this call will return cached data.
		/// If true, this call will fetch data from the server.
		/// </param>
		Com.Google.Android.Gms.Common.Api.PendingResult<Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}

	/// <summary>
	/// Extends Result, so getStatus is available before getPlayerStats is read.
	/// </summary>
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
		/// <summary>Returns a new PlayerStats object.</summary>
		Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
	}
}
