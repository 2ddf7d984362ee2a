/*
 * Read-only view of one player's statistics: session count and average length, days since last
 * play, number of purchases, and float estimates for churn, spending and percentiles. It only
 * declares getters, and a Stats_LoadPlayerStatsResult hands out an instance through
 * getPlayerStats.
 */
using UnityEngine;
namespace Com.Google.Android.Gms.Games.Stats {
    //
    // Interfaces
    //
    public interface PlayerStats {
        float getAverageSessionLength();
        
        float getChurnProbability();
        
        int getDaysSinceLastPlayed();
        
        int getNumberOfPurchases();
        
        int getNumberOfSessions();
        
        float getSessionPercentile();
        
        float getSpendPercentile();

		float getSpendProbability();
        
		float getHighSpenderProbability();
        
		float getTotalSpendNext28Days();
    }
}
