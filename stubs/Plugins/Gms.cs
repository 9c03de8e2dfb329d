// Stand-in for the Google Play services Java types that the bindings in src/Com name but do not declare
// (types only: the game never calls them).
namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>The outcome of an asynchronous call, as a Result's getStatus returns it.</summary>
    public class Status
    {
    }

    /// <summary>A result that is not there yet; Stats.loadPlayerStats hands one out.</summary>
    public abstract class PendingResult<R> where R : Com.Google.Android.Gms.Common.Api.Result
    {
    }

    /// <summary>The connection to Play services that the API calls go through.</summary>
    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>A loaded player-stats result: the status of the load and the stats it brought.</summary>
    public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
    {
        readonly Com.Google.Android.Gms.Common.Api.Status status;
        readonly PlayerStats playerStats;

        public Stats_LoadPlayerStatsResultObject(Com.Google.Android.Gms.Common.Api.Status status, PlayerStats playerStats)
        {
            this.status = status;
            this.playerStats = playerStats;
        }

        public Com.Google.Android.Gms.Common.Api.Status getStatus() => status;

        public PlayerStats getPlayerStats() => playerStats;
    }
}
