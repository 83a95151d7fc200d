using System;

namespace BackgroundUpdater.Abstractions
{
	/// <summary>
	/// Receives the log messages of update operations.
	/// </summary>
	public interface IUpdateLogger
	{
		void LogInfo(string message);
		void LogWarning(string message);
		void LogError(string message, Exception ex = null);
	}
}
