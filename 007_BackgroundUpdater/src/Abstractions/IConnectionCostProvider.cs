namespace BackgroundUpdater.Abstractions
{
	/// <summary>
	/// Provides information about the network connection cost.
	/// </summary>
	public interface IConnectionCostProvider
	{
		/// <summary>
		/// Determines if the current network connection is metered.
		/// </summary>
		/// <returns>True if the connection is metered, false otherwise.</returns>
		bool IsMeteredConnection();
	}
}
