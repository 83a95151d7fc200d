/*
 * Holds a Wi-Fi access point's name, signal strength and open state plus a settable password;
 * IsPasswordKnown is true only when that password is not blank.
 */
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.Net.Application.Common.Wifi
	{
	public class WifiData
		{
		public WifiData(string accessPointName, int strength, bool isOpen, string password = "")
			{
			AccessPointName = accessPointName;
			Strength = strength;
			IsOpen = isOpen;
			Password = password;
			}

		public string AccessPointName { get; }
		public bool IsOpen { get; }
		public int Strength { get; }
		public bool IsPasswordKnown => !Password.IsNullOrWhiteSpace();
		public string Password { get; set; }
		}
	}
