/*
 * Gives a localized label for each CurrentWifiNetworkInfo.WifiNetworkState value, held in a single
 * lazily created instance.
 */
using BellaLin.Framework.Net5.SpecialTypes;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;

namespace BellaLin.BCS.UI.EnumDescription
{
    public class WifiNetworkStateTextDescriptor : WinUIEnumDescriptor<CurrentWifiNetworkInfo.WifiNetworkState>
    {
        private static WifiNetworkStateTextDescriptor _instance;
        public static WifiNetworkStateTextDescriptor Instance
        {
            // Created on first access and reused afterwards.
            get { return _instance ?? ( _instance = new WifiNetworkStateTextDescriptor());}
        }

        private WifiNetworkStateTextDescriptor()
        {
        }

        protected override void FillDescriptions()
        {
            // The key prefixes differ. OffOrUnknown and the encryption states use Wifi_State_
            // keys, while NotConnected and Connected use Wifi_Status_ keys.
            Items.Add(new EnumDescriptionItem<CurrentWifiNetworkInfo.WifiNetworkState>(CurrentWifiNetworkInfo.WifiNetworkState.OffOrUnknown, ResourceLoader.GetString("Wifi_State_OffOrUnknown")));
            Items.Add(new EnumDescriptionItem<CurrentWifiNetworkInfo.WifiNetworkState>(CurrentWifiNetworkInfo.WifiNetworkState.NotConnected, ResourceLoader.GetString("Wifi_Status_NotConnected")));
            Items.Add(new EnumDescriptionItem<CurrentWifiNetworkInfo.WifiNetworkState>(CurrentWifiNetworkInfo.WifiNetworkState.Connected, ResourceLoader.GetString("Wifi_Status_Connected")));
            Items.Add(new EnumDescriptionItem<CurrentWifiNetworkInfo.WifiNetworkState>(CurrentWifiNetworkInfo.WifiNetworkState.ConnectedEncrypted, ResourceLoader.GetString("Wifi_State_Encrypted")));
            // The VPN state reuses the Wifi_State_Encrypted text, so it shows the same label as
            // ConnectedEncrypted.
            Items.Add(new EnumDescriptionItem<CurrentWifiNetworkInfo.WifiNetworkState>(CurrentWifiNetworkInfo.WifiNetworkState.ConnectedEncrypted_Vpn, ResourceLoader.GetString("Wifi_State_Encrypted")));
            // Not-encrypted connections get their own text, distinct from both encrypted states.
            Items.Add(new EnumDescriptionItem<CurrentWifiNetworkInfo.WifiNetworkState>(CurrentWifiNetworkInfo.WifiNetworkState.ConnectedNotEncrypted, ResourceLoader.GetString("Wifi_State_NotEncrypted")));
        }
    }
}
