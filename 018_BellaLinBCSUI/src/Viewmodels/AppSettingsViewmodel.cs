/*
 * Exposes the app's cloud connection settings to the UI, reading and writing club number, password
 * and endpoint index straight through to the shared settings object, so this viewmodel keeps no
 * copy of them. A connection test builds a cloud communicator from those same settings and sends a
 * heartbeat. It then stores a localized result text and writes the success flag back as the
 * registration state. A change in that state raises a property change and a registration-changed
 * event.
 */
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using System;
using System.Text;
using System.Threading.Tasks;
using BellaLin.Framework.WinUI.Viewmodels;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.BCS.App;
using BellaLin.Framework.WinUI.Helpers;

namespace BellaLin.BCS.UI.Viewmodels
{
    public class AppSettingsViewmodel : NotifyingObject
    {
        private readonly IAppSettings _appsettings;
        private readonly IErrorHandler _errorHandler;
        /// <summary>
        /// Passed unchanged to each communicator built by TestConnection.
        /// </summary>
        private readonly Func<IBwsWriter> _getWriter;
        /// <summary>
        /// Held here rather than in settings, so it starts empty for each new viewmodel.
        /// </summary>
        private string _communicationResult;
        private readonly Func<IBwsReader> _getReader;

        public event EventHandler OnRegistrationChanged;

        public AppSettingsViewmodel(IAppSettings settings, IErrorHandler errorHandler, Func<IBwsWriter> getWriter, Func<IBwsReader> getReader)
        {
            _appsettings = settings;
            _errorHandler = errorHandler ;
            _getWriter = getWriter ?? throw new ArgumentNullException(nameof(getWriter));
            _getReader = getReader ?? throw new ArgumentException(nameof(getReader));
            // The can-execute check always returns true, so a test can start at any time.
            TestConnectionCommand = CommandManager.CreateAsyncCommand(
                TestConnection,
                () => true,
                _errorHandler, false, "", "", null, null);
        }

        public string AppClubNumber
        {
            get => _appsettings.AppClubNumber;
            set =>  _appsettings.AppClubNumber = value;        
        }
        public string AppPassword
        {
            get => _appsettings.AppPassword;
            set =>  _appsettings.AppPassword = value;            
        }
        public int AppEndpointIndex
        {
            get => _appsettings.AppEndpointIndex;
            set =>  _appsettings.AppEndpointIndex = value;            
        }

        public AsyncCommand TestConnectionCommand { get; set; }

        private async Task TestConnection()
        {
            var communicator = new CloudSessionCommunicator(_appsettings, CancellationToken.None);
            // using disposes the server communicator when the test finishes, even if the heartbeat
            // throws.
            using var comm = new BridgemateCloudServerCommunicator(_appsettings, _getWriter, _getReader, communicator, CancellationToken.None);
            // Only Item2, the boolean success flag, is read from the heartbeat result.
            var result = await ((BridgemateServerCommunicator)comm).HeartbeatAsync();
            CommunicationResult = result.Item2 ? SafeResourceLoader.Instance.GetString("AppSettings_Text_ConnectionOk") : SafeResourceLoader.Instance.GetString("AppSettings_Text_ConnectionFailed");

            // A failed test after an earlier success turns true into false and raises both
            // notifications; repeating the same result raises nothing.
            IsRegistered = result.Item2;
        }

        public string CommunicationResult
        {
            get => _communicationResult;
            set
            {
                if (value == _communicationResult)
                    return;
                _communicationResult = value;
                OnPropertyChanged();
            }
        }
               
        public bool IsRegistered
        {
            get => _appsettings.IsRegistered;
            set
            {
                if (value == _appsettings.IsRegistered)
                    return;
                _appsettings.IsRegistered = value;
                OnPropertyChanged();
                // Raised after the property notification, and only when the value actually
                // changed.
                OnRegistrationChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
