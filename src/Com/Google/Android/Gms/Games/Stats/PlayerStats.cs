namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary>Contains a collection of player stats.</summary>
	public interface PlayerStats
	{
		/// <summary>
		/// Returns an estimate of the average length of a single player session
		/// in seconds.
		/// </summary>
		float getAverageSessionLength();

		/// <summary>
		/// Gets the estimated probability that the player will churn (not make a
		/// purchase) on the next session.
		/// </summary>
		float getChurnProbability();

		/// <summary>
		/// Gets the number of days since the player last played.
		/// </summary>
		int getDaysSinceLastPlayed();

		/// <summary>
		/// Returns the total number of times the player made a purchase in the
		/// current game.
		/// </summary>
		int getNumberOfPurchases();

		/// <summary>
		/// Gets the number of sessions that the player has played during the current
		/// 28-day period.
		/// </summary>
		int getNumberOfSessions();

		/// <summary>
		/// Gets the Lifetime Session Count percentile for this player in the respective
		/// Android platform. Percentile values range from (0, 1).
		/// </summary>
		float getSessionPercentile();

		/// <summary>
		/// Gets the Lifetime Spend percentile for this player in the respective
		/// Android platform.
		/// </summary>
		float getSpendPercentile();

		/// <summary>
		/// Gets the estimated probability that the player will spend money in the
		/// next session. Range is 0.0 to 1.0.
		/// </summary>
		float getSpendProbability();

		/// <summary>
		/// Gets the estimated probability that the player will spend a large amount
		/// of money in the next session. Range is 0.0 to 1.0.
		/// </summary>
		float getHighSpenderProbability();

		/// <summary>Gets the predicted amount that the player will spend in the next 28 days.</summary>
		float getTotalSpendNext28Days();
	}
}
