/*
 * Declares how player statistics are loaded. loadPlayerStats takes a GoogleApiClient and a bool
 * and returns a PendingResult typed on Stats_LoadPlayerStatsResultObject. The result interface
 * adds getPlayerStats to the getStatus inherited from Result.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using Com.Google.Android.Gms.Common.Api;
namespace Com.Google.Android.Gms.Games.Stats {
    public interface Stats_LoadPlayerStatsResult :  Result {
        //
        // Methods
        //
        PlayerStats getPlayerStats();
    }

    //
    // Interfaces
    //
    public interface Stats {
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }
}
