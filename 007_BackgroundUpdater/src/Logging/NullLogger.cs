using System;
using BackgroundUpdater.Abstractions;

namespace BackgroundUpdater.Logging
{
	/// <summary>
	/// A no-operation logger that discards all log messages.
	/// Used as a default when no logger is provided.
	/// </summary>
	public class NullLogger : IUpdateLogger
	{
		/// <summary>
		/// Logs an informational message (does nothing).
		/// </summary>
		/// <param name="message">The message to log.</param>
		public void LogInfo(string message)
		{
			// No-op
		}

		/// <summary>
		/// Logs a warning message (does nothing).
		/// </summary>
		/// <param name="message">The message to log.</param>
		public void LogWarning(string message)
		{
			// No-op
		}

		/// <summary>
		/// Logs an error message (does nothing).
		/// </summary>
		/// <param name="message">The message to log.</param>
		/// <param name="ex">An optional exception related to the error.</param>
		public void LogError(string message, Exception ex = null)
		{
			// No-op
		}
	}
}
