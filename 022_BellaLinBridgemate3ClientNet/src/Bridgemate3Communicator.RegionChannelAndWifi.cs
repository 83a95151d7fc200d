/*
 * Reads the server's radio channel and region, runs a WiFi scan and sends a heartbeat through the
 * shared server client. The scan and heartbeat methods take server access first and release it in
 * a finally block, so every return inside their try frees it. The scan starts with up to three
 * attempts, then either waits once and stops, or polls every five seconds until results appear,
 * cancellation comes or the timeout passes.
 */
namespace BellaLin.Bridgemate3.Client.Net;

using System.Threading;
using BM3Infrastructure.Enums;
using ResultCode = BM3Infrastructure.Enums.ResultCode;
using Regions = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.Regions;
using BridgemateServerType = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType;

public partial class Bridgemate3Communicator
{
	public async Task<(BridgemateServerType, Regions, int)> GetRegionChannelAsync()
	{
		DebugLogger.Debug("Bridgemate3Communicator.GetRegionChannelAsync()");
		var result = await GetServerVariables(new[] { "RfChannel", "RfRegion" });
		// Any failed read, or a count other than two, yields region None and channel -1. Values
		// are read by position in request order: index 0 is RfChannel, index 1 is RfRegion.
		if (!result.success || result.values.Count != 2) return (this.ServerType, Regions.None, -1);

		// A failed parse only warns; TryParse leaves the out value at 0, so channel 0 or region
		// (Regions)0 is returned.
		if (!int.TryParse(result.values[0], out var channel))
		{
			CompositeErrorLogger.Warn($"The supposed value for the server channel '{result.values[0]}' could not be parsed.");
		}

		if (!int.TryParse(result.values[1], out var region))
		{
			CompositeErrorLogger.Warn($"The supposed value for the server channel '{result.values[1]}' could not be parsed.");
		}

		return (this.ServerType, (Regions)region, channel);
	}

	/// <summary>
	/// </summary>
	/// <returns>list of WiFi devices (name, signal, IP/Dongle is set)</returns>
	public async Task<(ResultCode resultCode, List<(string bridgemateName, int signalQuality, bool assignedToServer)> wifiDevices)> GetWifiDataAsync(byte? timeOutInSeconds = null, IProgress<int>? pollingProgressReporter = null, bool pollOnce = false, CancellationToken cancellationToken = default)
	{
		if (!await GetServerAccessAsync()) return (ResultCode.ServerNotAvailable, []);
		try
		{
			pollingProgressReporter ??= new Progress<int>();
			var startAttempt = 0;
			// Tries to start the scan three times, 500 ms apart; after the third failure the
			// converted code of that last attempt is returned.
			for (; startAttempt < 3; ++startAttempt)
			{
				var startResult = await _bm3ServerClient.StartWifiScanAsync(timeOutInSeconds);
				if (startResult.status == CommunicationResult.OK) break;

				if (startAttempt < 2) await Task.Delay(500);
				else
				{
					return (ConvertCommunicationResult(startResult).resultCode, []);
				}
			}
			// The default is applied after the start call, so the server still receives null when
			// the caller gave none; 30 seconds governs only the local waiting.
			timeOutInSeconds ??= 30;

			if (pollOnce)
			{
				try
				{
					// Cancellation just ends the wait early; the scan is still stopped and its
					// results fetched.
					await Task.Delay(timeOutInSeconds.Value * 1000, cancellationToken);
				}
				catch (OperationCanceledException){}
				var stopResult = await _bm3ServerClient.StopWifiScanAsync();
				if (stopResult.status != CommunicationResult.OK) return (ConvertCommunicationResult(stopResult).resultCode, []);
				var scanResults = await _bm3ServerClient.GetWifiScanResultsAsync();

				var (resultCode, _) = ConvertCommunicationResult((scanResults.status,""));
				pollingProgressReporter.Report(1);
				return (resultCode, FilterValidSections(scanResults.results).ToList());
			}

			pollingProgressReporter.Report(0);

			// we'll poll now
			for (int pollingSeconds = 0; pollingSeconds <= timeOutInSeconds; pollingSeconds += 5) // poll every 5 seconds
			{
				var canceled = false;
				try
				{
					await Task.Delay(5000, cancellationToken);
				}
				catch (OperationCanceledException)
				{
					canceled = true;
				}
				var scanResults = await _bm3ServerClient.GetWifiScanResultsAsync();
				pollingProgressReporter?.Report(pollingSeconds / 5 + 1);

				// After cancellation the loop still stops the scan and returns the last fetch,
				// which may be empty; the code then reflects only the stop call.
				if (!canceled && !scanResults.results.Any()) continue;

				// We have results, or canceled, finish the Scan
				var stopResult = await _bm3ServerClient.StopWifiScanAsync();
				if (stopResult.status != CommunicationResult.OK)
				{
					ErrorLogger.Warn($"StopWifiScanAsync failed with message: '{stopResult.message}'");
				}
				else
				{
					DebugLogger.Trace("StopWifiScanAsync succeeded.");
				}
				return (stopResult.status == CommunicationResult.OK ? ResultCode.Succeeded : ResultCode.FAIL, FilterValidSections(scanResults.results).ToList());
			}

			// Reached when the timeout passed with no results and no cancellation.
			return (ResultCode.FAIL,[]);
		}
		catch (Exception e)
		{
			CompositeErrorLogger.Error(e);
			return (ResultCode.Exception, []);
		}
		finally
		{
			ReleaseServerAccess();
		}
	}

	/// <summary>
	/// Sends a Heartbeat telegram to a Bridgemate server.
	/// </summary>
	/// <returns>A task returning true, if the server acknowledges; otherwise false.</returns>
	public async Task<(BridgemateServerType, bool)> HeartbeatAsync()
	{
		if (!await GetServerAccessAsync()) return (ServerType, false);
		try
		{
			var now = DateTime.Now;
			var nowTicks = now.Ticks;

			var result = (await _bm3ServerClient.HeartbeatAsync(nowTicks).ConfigureAwait(continueOnCapturedContext: false)).status == CommunicationResult.OK;
			return (ServerType, result);
		}
		catch (Exception e)
		{
			DebugLogger.Error(e);
			return (ServerType, false);
		}
		finally
		{
			ReleaseServerAccess();
		}

	}
}
