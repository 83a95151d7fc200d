/*
 * Turns a list of requested Bridgemate server types into paused server entries and appends them to
 * a list the caller supplies. It first connects to every requested type through _monitor. It then
 * gives each Ftdi or PhysicalId connection up to five single-type reconnect attempts and drops any
 * that still fail from the caller's serverTypes. Next it asks _monitor for server info on the
 * remaining types, retrying up to three times, and skips results that timed out or reported an
 * error. Each remaining result is wrapped in a Bridgemate 2, Bridgemate 3 or mock server object
 * built around that type's communicator.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Text.Json;
using BellaLin.Bridge.Net5;
using BellaLin.Bridge.Net5.ScoreCalculation;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Migrations;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.DapperBwsProvider;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Services;
using static BellaLin.BCS.Net.WinUI.BCSDeviceConnectionManager;
using BellaLin.BCS.Net.WinUI.Viewmodels;
using BM3Infrastructure.Enums;
using BellaLin.BCS.UI.Controls;
using BellaLin.BCS.UI.Settings;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Dialogs;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation.Collections;
using Windows.Storage;
using Windows.Storage.Pickers;
using WinUIEx;

namespace BellaLin.BCS.UI.Viewmodels;

public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
{
   /// <summary>
   /// Both lists are changed in place: serverTypes loses composite types that never reconnect, and
   /// servers gains one entry per usable server info result. A missing communicator, a missing
   /// firmware updater or an AppServer result throws and ends the method, leaving servers with
   /// whatever was added before. From result, only FtdiId and PhysicalId are read.
   /// </summary>
   private async Task AddBridgematesToPortsAsync(List<BridgemateServerType> serverTypes, 
      (ConnectionProbingResult Result, string FtdiId, string PhysicalId, string LocationId) result, 
      List<ObservableServer> servers)
   {
      var connections = await _monitor.ConnectToServicesAsync(serverTypes);
      // Every Ftdi or PhysicalId entry goes through the retry loop below, whatever its IsConnected
      // state in this first pass. Connections of other types are left as they are.
      var composite = connections.Where(connection => 
         connection.ServerType == BridgemateServerType.Ftdi ||
         connection.ServerType == BridgemateServerType.PhysicalId);
      var compositeNotConnected = composite.Any();

      foreach (var compositeConnection in composite)
      {
         // Set again for each connection so that a success on an earlier type does not carry over.
         // The initial Any() value is only a starting point, because it is overwritten before it
         // is read.
         compositeNotConnected = true;
         // Up to five single-type attempts, each after a 100 ms delay. A type that never connects
         // therefore costs at least 500 ms of waiting before it is given up.
         for (var attemptNum = 1; attemptNum <= 5; ++attemptNum)
         {
            await Task.Delay(100);
            var retried = await _monitor.ConnectToServicesAsync([compositeConnection.ServerType]);
            // Single() throws unless the call returns exactly one entry for the one type
            // requested.
            if (retried.Single().IsConnected)
            {
               compositeNotConnected = false;
               AddToLog($"{compositeConnection.ServerType} was connected at attempt {attemptNum}", compositeConnection.ServerType.ToSource(),
                  LogCategory.Communication, LogLevel.Debug, null);
               break;
            }
         }
         if (compositeNotConnected)
         {
            AddToLog($"Failed attempt to connect to recently connect {compositeConnection.ServerType} server. Please reïnsert the server",
               compositeConnection.ServerType.ToSource(), LogCategory.Communication, LogLevel.Critical, null);
            // Removing the type here keeps it out of the server info request below.
            serverTypes.Remove(compositeConnection.ServerType);
         }
      }

      // Sometime after inserting a device, there are problems connecting to the device because it hasn't been yet enumerated.
      // That is why we are first doing a ConnectToServicesAsync and repeating if we don't get it.
      List<ServerInfoResult> serverInfoResults = [];
      // Three attempts, numbered 0, 1 and 2. If serverTypes is empty, for example because every
      // requested type was a composite one removed above, the call is skipped, serverInfoResults
      // stays empty and nothing is added to servers.
      for (var attempts = 0; attempts <= 2; ++attempts)
      {
         try
         {
            if (serverTypes.Any())
            {
               // ConfigureAwait(false) lets the rest of the method continue on a thread-pool
               // thread rather than the caller's context. That includes building the server
               // objects and adding them to servers.
               serverInfoResults =
                  await _monitor.GetServerInfoAsync(serverTypes).ConfigureAwait(false);
            }
            break;
         }
         catch (Exception e)
         {
            // Attempts 0 and 1 log "trying again...", and attempt 2 logs "definitely.". After the
            // third failure the loop ends with serverInfoResults still empty.
            AddToLog($"Attempt to retrieve server info failed {(attempts < 2 ? ", trying again..." : "definitely.")}", 
               B3I_Source.Miscellaneous, LogCategory.Communication, LogLevel.Debug, e);
            await Task.Delay(100);
         }
      }

      if (serverInfoResults.Count != 0)
      {
         foreach (var serverInfoResult in serverInfoResults)
         {
            // Timed-out and erroring results are logged and skipped, so they never become servers.
            // Timeouts log at Debug and connection errors at Critical.
            if (serverInfoResult.ServerInfo.ConnectionTimedOut)
            {
               AddToLog($"Attempt to connect to {serverInfoResult.ServerType} timed out", serverInfoResult.ServerType.ToSource(),
                  LogCategory.Communication, LogLevel.Debug, null);
               continue;
            }
            if (serverInfoResult.ServerInfo.ConnectionError)
            {
               AddToLog($"Attempt to connect to {serverInfoResult.ServerType} timed out {Environment.NewLine} " +
                        $"Please remove, reset and then reconnect the server.", serverInfoResult.ServerType.ToSource(),
                        LogCategory.Communication, LogLevel.Critical, null);
               continue;
            }
            ObservableServer observableServer;
            // Each branch needs a communicator registered with _monitor for its type and throws if
            // there is none, which abandons the rest of the results.
            if(serverInfoResult.ServerType == BridgemateServerType.Bridgemate2)
            {
               var bm2Communicator = _monitor.GetCommunicator<Bridgemate2Communicator>(serverInfoResult.ServerType);
               if (bm2Communicator is null)
               {
                  throw new NullReferenceException("bm2Communicator is null.");
               }
               var firmwareUpdater = bm2Communicator.FirmwareUpdater ?? throw new NullReferenceException("FirmwareUpdater");
               // Only the Bridgemate 2 server gets an update viewmodel, built from its
               // communicator's firmware updater and a file picker produced by BuildBm2FilePicker.
               var filePicker = new FilePickerWrapper(BuildBm2FilePicker);
               var bm2UpdateViewmodel =
                  new Bridgemate2UpdateViewmodel(firmwareUpdater, filePicker, DebugLogger, ErrorLogger, PerformanceLogger);
               observableServer = new ObservableBridgemate2Server(
                     this,
                     serverInfoResult.ServerInfo,
                     bm2Communicator,
                     ApplicationSettingsManager.Instance,
                     InitializeServerAsync,
                     RefreshMonitors,
                     CommandErrorLogger,
                     () => Notifier,
                     _monitor.GetBridgemate2SettingsAsync,
                     UpdateBridgemate2Settings,
                     bm2UpdateViewmodel)
               { IsPaused = true, UriSource = "../Images/Servers/Bridgemate.ico" };
            }
            else if (serverInfoResult.ServerType == BridgemateServerType.Bridgemate3)
            {
               var bm3Communicator = _monitor.GetCommunicator<Bridgemate3Communicator>(serverInfoResult.ServerType);
               if (bm3Communicator is null)
               {
                  throw new NullReferenceException("A new Bridgemate 3 server was found, but no communicator for it was initialized.");
               }
               observableServer = new ObservableBridgemate3Server(
                     this,
                     serverInfoResult.ServerInfo,
                     bm3Communicator,
                     ApplicationSettingsManager.Instance,
                     GetBridgemate3SettingsProvider(),
                     InitializeServerAsync,
                     RefreshMonitors,
                     CommandErrorLogger,
                     () => Notifier,
                     _monitor.GetBridgemate3SettingsAsync,
                     UpdateBridgemate3Settings
               )
               { IsPaused = true, UriSource = "../Images/Servers/Bridgemate.ico" };
            }
            else if (serverInfoResult.ServerType == BridgemateServerType.AppServer)
            {
               // An AppServer result throws here instead of being skipped, so the remaining
               // results are not processed.
               throw new NotSupportedException("App server cannot be detected here");
            }
            else
            {
               // Any other server type falls through to this branch, whose communicator is looked
               // up under MockServer rather than under the result's own type.
               var mockCommunicator = _monitor.GetCommunicator<MockServerCommunicator>(BridgemateServerType.MockServer);
               if (mockCommunicator is null)
               {
                  throw new NullReferenceException("A new mock server was found, but no communicator for it was initialized.");
               }

               observableServer = new ObservableMockServer(
                     this,
                     serverInfoResult.ServerInfo,
                     mockCommunicator,
                     ApplicationSettingsManager.Instance,
                     InitializeServerAsync,
                     RefreshMonitors,
                     CommandErrorLogger,
                     () => Notifier)
               { IsPaused = true, UriSource = "../Images/Servers/Bridgemate.ico" };
            }
            // Example: with FtdiId "A1" and PhysicalId "P7", a Bridgemate 2 entry shows "A1", a
            // Bridgemate 3 entry shows "P7" and a mock entry shows "na".
            observableServer.PortDescription = observableServer.ServerType switch
               {
                  BridgemateServerType.Bridgemate2 => result.FtdiId,
                  BridgemateServerType.Bridgemate3 => result.PhysicalId,
                  _ => "na"
               };

            // Every entry added here starts with IsPaused set to true and the same icon path,
            // whichever branch created it.
            servers.Add(observableServer);
         }
      }
   }
}
