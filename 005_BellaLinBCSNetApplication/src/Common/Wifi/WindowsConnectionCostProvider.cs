/*
 * Reports whether the current internet connection should count as metered, using the Windows
 * connection profile's cost data and an optional caller flag that also marks Wi-Fi connections as
 * metered.
 */
using BackgroundUpdater.Abstractions;
using Windows.Networking.Connectivity;
using System;

namespace BellaLin.BCS.Net.Application.Common.Wifi
	{
	public class WindowsConnectionCostProvider : IConnectionCostProvider
		{
		private readonly Func<bool> _treatWifiAsMetered;
		public WindowsConnectionCostProvider(Func<bool> treatWifiAsMetered = null)
			{
			// Without a delegate the Wi-Fi flag is always false, so only the cost data decides.
			_treatWifiAsMetered = treatWifiAsMetered ?? (() => false);
			}

		public bool IsMeteredConnection()
			{
			var profile = NetworkInformation.GetInternetConnectionProfile();
			// No internet connection profile counts as not metered.
			if (profile == null) return false;

			var cost = profile.GetConnectionCost();

			if (cost.NetworkCostType is NetworkCostType.Fixed or NetworkCostType.Variable
				|| cost.OverDataLimit || cost.Roaming)
				return true;

			// Optional: if you want to be conservative about Wi-Fi, flip this provider flag
			if (_treatWifiAsMetered() && profile.IsWlanConnectionProfile)
				return true;

			// Default allow (unrestricted / unknown)
			return false;
			}
		}
	}
