/*
 * Probes USB for attached Bridgemate 2 servers, Bridgemate 3 servers and pager transmitters, and
 * checks the cloud connection through a heartbeat, reporting each outcome as combined
 * ConnectionProbingResult flags. CheckForNewUSBDevice and CheckForDisconnectedDevice share the
 * _devices cache. The first adds each newly seen single device of a type, and the second reports
 * cached devices that are no longer present and can remove them. Both read the current lists
 * through GetConnectedDevices, whose static lookups log any exception and return whatever their
 * list holds. A cached device is reported as new again only after a disconnect check has removed
 * it.
 */
using BM3Infrastructure.Helpers;
using static BM3Infrastructure.Helpers.USBClass;
using BellaLin.BCS.App;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BellaLin.BCS.Net.WinUI
{
    public class BCSDeviceConnectionManager
    {
        /// <summary>
        /// Type flags are combined with state flags, Multiple and NoDriver (2048); for example a
        /// new Bridgemate 3 without a driver gives 2 | 128 | 2048 = 2178.
        /// </summary>
        [Flags]
        public enum ConnectionProbingResult
        {
            NoChange = 0,
            Bridgemate2 = 1,
            Bridgemate3 = 2,
            Pager = 4,
            App = 8,
            Connected = 128,
            Disconnected = 256,
            Reconnected = 512,
            Multiple = 1024,
            NoDriver = 1 << 11,
            /// <summary>
            /// NoDevice and Undetermined are both 0, like NoChange, so callers cannot tell the
            /// three apart.
            /// </summary>
            NoDevice = NoChange,
            Undetermined = NoChange,
        }

        /// <summary>
        /// Devices already reported as connected, removed only by CheckForDisconnectedDevice with
        /// removeFromCache set.
        /// </summary>
        private readonly HashSet<DeviceProperties> _devices;

        private readonly IAppSettings _appSettings;
        private readonly BridgemateCloudServerCommunicator _cloudServerCommunicator;


        public BCSDeviceConnectionManager(IAppSettings appSettings, Func<IBwsWriter> getWriter, 
                                          Func<IBwsReader> getReader, CancellationToken cancellationToken)
        {
            _devices = new HashSet<DeviceProperties>();
            // A null appSettings throws before either communicator is built; both communicators
            // share these settings and the cancellation token.
            _appSettings = appSettings ?? throw new ArgumentNullException(nameof(appSettings));

            var cloudSessionCommunicator = new CloudSessionCommunicator(_appSettings, cancellationToken, false);
            _cloudServerCommunicator = new BridgemateCloudServerCommunicator(_appSettings, getWriter, 
                getReader, cloudSessionCommunicator, cancellationToken);
        }


        public async Task<ConnectionProbingResult> CheckForCloudDevice()
        {
            // Only the boolean of the heartbeat tuple is used, and App is always set: success
            // gives Connected | App = 136, failure Disconnected | App = 264.
            var (_, result) = await _cloudServerCommunicator.HeartbeatAsync();

            return result ? ConnectionProbingResult.Connected | ConnectionProbingResult.App : ConnectionProbingResult.Disconnected | ConnectionProbingResult.App;
        }

        
        /// <summary>
        /// The returned ports are those of a newly cached Bridgemate 2, Bridgemate 3 and pager, in
        /// that order; each stays empty unless that device was added in this call.
        /// </summary>
        public (ConnectionProbingResult probingResult, string bm2CommPort, string bm3CommPort, string commPort) CheckForNewUSBDevice()
        {
            var all = ConnectionProbingResult.NoChange;
            (ConnectionProbingResult Result, string Port) bm2 = (ConnectionProbingResult.NoChange, "");
            (ConnectionProbingResult Result, string Port) bm3 = (ConnectionProbingResult.NoChange, "");
            (ConnectionProbingResult Result, string Port) pager = (ConnectionProbingResult.NoChange, "");

            (var connectedDevices2, var connectedDevices3, var connectedPagers) = GetConnectedDevices();

            var hasMultipleServer2 = connectedDevices2.Count > 1;
            var hasMultipleServer3 = connectedDevices3.Count > 1;
            var hasMultiplePagers = connectedPagers.Count > 1;

            // Several devices of a type report that type plus Multiple, so two Bridgemate 3
            // servers give 2 | 1024 = 1026.
            if (hasMultipleServer2) bm2.Result |= ConnectionProbingResult.Bridgemate2 | ConnectionProbingResult.Multiple;
            if (hasMultipleServer3) bm3.Result |= ConnectionProbingResult.Bridgemate3 | ConnectionProbingResult.Multiple;
            if (hasMultiplePagers) pager.Result |= ConnectionProbingResult.Pager | ConnectionProbingResult.Multiple;

            all = bm3.Result | bm2.Result | pager.Result;
            // If any type has several devices, the method returns at once with empty ports and
            // caches nothing, not even single devices of other types.
            if (all != ConnectionProbingResult.NoChange)
            {
                return (all, "", "", "");
            }

            // Here each list holds at most one entry, so Single reads it; Add returns false for an
            // already cached device, leaving that type at NoChange with an empty port.
            if (connectedDevices2.Any() && _devices.Add(connectedDevices2.Single()))
            { 
                bm2.Result = ConnectionProbingResult.Bridgemate2 | ConnectionProbingResult.Connected;

                bm2.Port = connectedDevices2.Single().COMPort; 
            }
            if (connectedDevices3.Any() && _devices.Add(connectedDevices3.Single()))
            { 
                bm3.Result = ConnectionProbingResult.Bridgemate3 | ConnectionProbingResult.Connected;
                // NoDriver is added to Bridgemate3 | Connected when IsNullOrWhiteSpace holds for
                // the device's Driver string.
                bm3.Result = connectedDevices3.Single().Driver.IsNullOrWhiteSpace() ? bm3.Result | ConnectionProbingResult.NoDriver : bm3.Result;
      
                bm3.Port = connectedDevices3.Single().COMPort;
            }

            if (connectedPagers.Any() && _devices.Add(connectedPagers.Single()))
            { 
                pager.Result = ConnectionProbingResult.Pager | ConnectionProbingResult.Connected;

                pager.Port = connectedPagers.Single().COMPort;
            }

            all = bm2.Result | bm3.Result | pager.Result;

            return (all, bm2.Port, bm3.Port, pager.Port);
        }


        /// <summary>
        /// Each cached device that is missing from the current lists adds Disconnected plus its
        /// type, so several losses merge into one value and their count is not reported.
        /// </summary>
        public ConnectionProbingResult CheckForDisconnectedDevice(bool removeFromCache)
        {
            var result = ConnectionProbingResult.NoChange;

            (var connectedDevices2, var connectedDevices3, var connectedPagers) = GetConnectedDevices();

            var connectedDevices = connectedDevices2.Concat(connectedDevices3).Concat(connectedPagers).ToList();
            var disconnectedDevices = new List<DeviceProperties>();
            // Missing devices are collected first and removed after the loop, because removing
            // from a HashSet while enumerating it throws.
            foreach (var lastKnownDevice in _devices)
            {
                if (!connectedDevices.Contains(lastKnownDevice))
                {
                    disconnectedDevices.Add(lastKnownDevice);
                    result |= ConnectionProbingResult.Disconnected;
                    // These are the same tag strings the lookup methods pass to GetUSBDevice; a
                    // device with any other tag adds only Disconnected.
                    if (lastKnownDevice.Tag == "BM2") result |= ConnectionProbingResult.Bridgemate2;
                    if (lastKnownDevice.Tag == "BM3") result |= ConnectionProbingResult.Bridgemate3;
                    if (lastKnownDevice.Tag == "BMPager") result |= ConnectionProbingResult.Pager;

                }
            }

            // Without removal, the same devices are reported again on every call, and a device
            // that returns is not reported as new.
            if (removeFromCache)
            {
                foreach (var d in disconnectedDevices)
                {
                    _devices.Remove(d);
                }

            }

            return result;
        }

        /// <summary>
        /// Lookups run in the order pagers, Bridgemate 2, then Bridgemate 3, each filling and
        /// returning the list it is given.
        /// </summary>
        private (List<DeviceProperties> connectedDevices2, List<DeviceProperties> connectedDevices3, List<DeviceProperties> connectedPagers) GetConnectedDevices()
        {
            var connectedDevices2 = new List<DeviceProperties>();
            var connectedDevices3 = new List<DeviceProperties>();
            var connectedPagers = new List<DeviceProperties>();

            connectedPagers = GetConnectedPagers(connectedPagers);
            connectedDevices2 = GetConnectedBM2(connectedDevices2);
            connectedDevices3 = GetConnectedBM3(connectedDevices3);

            return (connectedDevices2, connectedDevices3, connectedPagers);
        }


        /// <summary>
        /// Read once when the static fields are initialized; the ! only silences the nullable
        /// warning and does not check the value.
        /// </summary>
        private static readonly ILoggingService Logger = BCS.UI.App.ErrorLogger!;

        internal static List<DeviceProperties> GetConnectedPagers(List<DeviceProperties> pagers)
        {
            try
            {
                // The second vendor and product pair is tried only if the first finds no port;
                // unlike the server lookups, this one passes findMostRecentOnly.
                uint vendorId = 0x2758;
                uint productId = 0xf3bd;
                bool foundPort = USBClass.GetUSBDevice(vendorId, productId, ref pagers, findMostRecentOnly: true, "BMPager");

                if (!foundPort)
                {
                    vendorId = 0x0403;
                    productId = 0x6015;
                    foundPort = USBClass.GetUSBDevice(vendorId, productId, ref pagers, findMostRecentOnly: true, "BMPager");
                }
            }
            catch (Exception e)
            {
                // The exception is logged and the list is returned as it stands, so a failed probe
                // looks like no device to callers.
                Logger.Error("Could not check for Bridgemate pager transmitter:");
                Logger.Error(e);
            }


            return pagers;
        }

        internal static List<DeviceProperties> GetConnectedBM2(List<DeviceProperties> bm2Servers)
        {
            try
            {
               
                uint vendorId = 0x4D8;
                uint productId = 0xE5EE;

                bool foundPort = USBClass.GetUSBDevice(vendorId, productId, ref bm2Servers, false, "BM2");

                foreach (var bm2Server in bm2Servers)
                {
                    // The COMPort of every listed server is overwritten: two specific Device names
                    // get fixed port names, and any other device uses its WinRegID.
                    bm2Server.COMPort = bm2Server.Device == "BR2HA032" ? "COM41" : bm2Server.Device == "BR2HA031" ? "COM42" : bm2Server.WinRegID;
                }
            }
            catch (Exception e)
            {
                Logger.Error("Could not check for Bridgemate 2 server.:");
                Logger.Error(e);
            }

            return bm2Servers;
        }

        internal static List<DeviceProperties> GetConnectedBM3(List<DeviceProperties> bm3Servers)
        {
            try
            {
                // Three vendor and product pairs are tried in order until one finds a port, so
                // servers matching a later pair are listed only when no earlier pair matched.
                bool foundPort = USBClass.GetUSBDevice((uint)Bm3USBDotNetService.USB_VIDv1, (uint)Bm3USBDotNetService.USB_PIDv1, ref bm3Servers, false, "BM3");

                if (!foundPort)
                {
                    foundPort = USBClass.GetUSBDevice((uint)Bm3USBDotNetService.USB_VIDv2, (uint)Bm3USBDotNetService.USB_PIDv2, ref bm3Servers, false, "BM3");

                }

                if (!foundPort)
                {
                    foundPort = USBClass.GetUSBDevice(0x04c0, 0x08fe, ref bm3Servers, false, "BM3");
                }

            }
            catch (Exception e)
            {
                Logger.Error("Could not check for Bridgemate 3 server:");
                Logger.Error(e);
            }

            return bm3Servers;
        }
    }
 }
