/*
 * Talks to a USB-attached scoring server over a serial port and turns table, round, score,
 * settings, hand record and firmware requests into framed byte exchanges. DetectServerAsync must
 * first find exactly one device by vendor and product ID and store it in ServerProperties.
 * ConnectToServer then opens that COM port, drains leftover bytes, and reads the hardware version
 * and serial number one byte at a time through TransportData. Every later request builds its bytes
 * with RfCommand and goes through SendCommandAndRetrieveResultAsync. That method holds the access
 * gate, makes up to five passes, and relies on ExchangeCommandAndReplyAsync for framing and reply
 * checks and on ExchangeDataWithServerAsync for the timed write and read. The open port and the
 * gate are shared by all these paths, and the static logging flags are shared by every instance.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BellaLin.Bridge.Net5.Domain;
using SysThr = System.Threading.Tasks;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.Threading;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BM3Infrastructure.Helpers;
using static BM3Infrastructure.Helpers.USBClass;

namespace BellaLin.Bridgemate2.Client
{
    /// <summary>
    /// Some terms that are used in the documentation and maybe even in the code:
    /// "Command" is the action that must be taken by the server, both when sending and when receiving <br />
    /// "Package" and "message" is the combination of command and add-ons that is send from the server to the bridgemate or vice versa <br />
    /// "Frame" is the complete sequence of commands and replies that define a stream of bytes needed to senda a message <br />
    /// "TRANSPORT" is the lowest level. It may be either the RF or USB port<br />
    /// </summary>
    public partial class Bm2USBService : IDisposable
    {
        //Server USB Vendor ID and Product ID

        public const uint BM2VID = 0x4D8;
        /// <summary>
        /// Together with the vendor ID above, this is handed by GetConnectedServers to GetUSBDevice
        /// to pick the server out of the attached USB devices.
        /// </summary>
        public const uint BM2PID = 0xFE98;

        /// <summary>
        /// Region offsets for the channel byte. SetServerChannelAsync adds the offset for the
        /// chosen region before sending, and GetServerChannelAsync subtracts it from the channel
        /// byte it reads back. Regions without an entry here, such as Europe, are sent unchanged.
        /// </summary>
        public const int JapenChannelCorrection = 16;
        /// <summary>
        /// Adds 128 for North America, so channel 5 goes out as 133 and reads back as 5.
        /// ReadScoreDataFromServerAsync also uses this value as the 0x80 bit mask that marks a
        /// board as played.
        /// </summary>
        public const int NorthAmericaChannelCorrection = 128;
        public const int OceaniaChannelCorrection = 192;
        public const int IsraelChannelCorrection = 193;

		/// <summary>
		/// Kept for the lifetime of the instance. The gate reads it through a lambda,
		/// DetectServerAsync checks it between retries, and ExchangeDataWithServerAsync passes it
		/// to ReadAsync, so cancelling it surfaces as OperationCanceledException from a pending
		/// read.
		/// </summary>
		readonly CancellationToken _cancellationToken;

        /// <summary>
        /// Set only by DetectServerAsync, and only when exactly one device is found.
        /// ConnectToServer reads its COMPort, so detection has to succeed before connecting.
        /// </summary>
        internal DeviceProperties ServerProperties { get; private set; }
        /// <summary>
        /// Null until ConnectToServer assigns a fully opened port, and set back to null by
        /// DisposePort. TransportData and ExchangeDataWithServerAsync use it without a null check,
        /// so no command may run before a connect or after disposal.
        /// </summary>
        private IBm2Port _port;

        internal IBm2Port Port => _port;
        /// <summary>
        /// Serialises access to the port. ConnectToServer takes it around its single-byte
        /// handshake, and SendCommandAndRetrieveResultAsync takes it around each framed command, so
        /// two exchanges never interleave their bytes on the wire.
        /// </summary>
        private readonly ServerAccessGate _gate;

        #region Commands
        /// <summary>
        /// The single-byte commands below are sent through TransportData, which reads one reply
        /// byte per byte written. This one asks for the next pending output byte and is used by
        /// FlushByteFromOutputBuffer and TestCommunication.
        /// </summary>
        internal const byte COMMAND_SENDBYTE = 0x00;  		// 00000000
        internal const byte COMMAND_VERSION = 0x40;			// 01000000
        internal const byte COMMAND_HARDWAREVERSION = 0x80;	// 10000000
        /// <summary>
        /// Sent alone when a pass is in ErrorState.Three, so that the server repeats the result
        /// byte of the previous command instead of the whole command being sent again.
        /// </summary>
        internal const byte COMMAND_PREVIOUSRESULT = 0xC0;	// 11000000
        /// <summary>
        /// Appended as the last byte of every framed packet by ExchangeCommandAndReplyAsync. Its
        /// reply is the trailing byte that is read and then ignored.
        /// </summary>
        internal const byte COMMAND_CHECKSUMPREVIOUSRESULT = 0xC1;
        /// <summary>
        /// Base of the read-back sequence for result data. Byte n of a result is requested with
        /// 0xC2 + n - 1, so three data bytes are fetched with 0xC2, 0xC3, 0xC4.
        /// </summary>
        internal const byte COMMAND_BYTEPREVIOUSRESULT = 0xC2;
        /// <summary>
        /// Sixteen of these make up GetSerialNumber. ClearSerialNumber also uses it to drain a
        /// serial number the server is still sending, because the drain command has the same value
        /// as the byte it receives back.
        /// </summary>
        internal const byte COMMAND_GETSERIALNUMBER = 0x55; // 01010101
        internal const byte COMMAND_TEST = 0X3C;
        #endregion

        //Responses
        internal const int RESPONSE_TIMEOUT = -1;
        /// <summary>
        /// The reply to a flush command when the server has nothing pending. ActivateServer and
        /// TestCommunication both test for it.
        /// </summary>
        internal const int RESPONSE_EMPTYRESPONSE = 0;

        //Other
        internal const int BRIDGEMATE_NAMES_MAXLENGTH = 18; //When changed, also the original code in BM2Upload.bas must be updated

        #region BM2 Data
        /// <summary>
        /// GetBM2USBServerHandRecordAsync decodes a reply only when it is exactly this long; any
        /// other length yields a null hand record.
        /// </summary>
        internal const int HANDRECORD_BYTECOUNT = 13;
        /// <summary>
        /// Sixteen bytes give 128 bits, one per board number 0–127, which GetHandrecordMapAsync
        /// unpacks with board 0 skipped.
        /// </summary>
        internal const int HANDRECORDMAP_BYTECOUNT = 16;
        #endregion

        #region Server communication

        /// <summary>
        /// Used both as the fallback port's read and write timeout and as the polling limit in
        /// ExchangeDataWithServerAsync, so a framed exchange gives up roughly 600 ms after its
        /// write.
        /// </summary>
        internal const int SERVERRESPONSE_TIMEOUT_MS = 600;
        internal const byte XORVALUE = 0x55;

        //bits 01
        internal const byte RF_COMMAND_ACTIVATEMESSAGEATTENTIONBIT = 0x13;
        internal const byte RF_COMMAND_CHANNELSELECTION = 0x14;
        internal const byte RF_COMMAND_SCORECALCULATION = 0x15;
        internal const byte RF_COMMAND_CONFIRMNEWBUFFERVALUE = 0x16;
        internal const byte RF_COMMAND_ADDORERASEHANDRECORD = 0x17;
        internal const byte RF_COMMAND_READHANDRECORD = 0x18;
        internal const byte RF_COMMAND_UPLOADBM2FIRMWARE = 0x19;
        internal const byte RF_COMMAND_BROADCASTBM2FIRMWARE = 0x1A;
        internal const byte RF_COMMAND_PAIRNUMBERINGINSECTION = 0x1B;
        internal const byte RF_COMMAND_TABLEGROUPNUMBER = 0x1C;
        internal const byte RF_COMMAND_PLAYERNUMBERSNAMES = 0x1D;
        internal const byte RF_COMMAND_FIRSTPAIRPLAYERNUMBERS = 0x1E;
        internal const byte RF_COMMAND_AUTOPOWEROFF = 0x1F;
        internal const byte RF_COMMAND_SERVERSETTINGS = 0x20;

        #region Command codes - Other Server messages
        // See the band manual, Manual Hardware.V1_05.pdf, page 21
        internal const byte SERVER_BRIDGEMATE_LOGON = 0x01;
        internal const byte SERVER_BRIDGEMATE_LOGOFF = 0x02;
        internal const byte SERVER_DATARECEIVE_ON = 0x01;
        internal const byte SERVER_DATARECEIVE_OFF = 0x02;
        internal const byte DEVICE_UNKNOWN = 0x00;
        internal const byte DEVICE_SERVER = 0x01;
        internal const byte DEVICE_BRIDGEMATE = 0x02;
        internal const int SEND_ERROR = 3;
        #endregion
		#endregion

        #region Bm2 specific settings
        /// <summary>
        /// Several of these codes share their value with a member of ServerResponse.ServerReply.
        /// For example, 0x0F and 0x10 are the codes that SetSpecificSettingAsync accepts when
        /// setting the attention bit.
        /// </summary>
        internal const byte RF_ERROR_MEMORYFULL = 0x08;
        internal const byte RF_ERROR_BRIDGEMATEALREADYINSERVER = 0x09;
        internal const byte RF_ERROR_ROUNDALREADYEXISTS = 0x0B;
        internal const byte RF_ERROR_NEWBUFFERFULL = 0x0C;
        internal const byte RF_ERROR_ROUNDDOESNOTEXIST = 0x0D;
        internal const byte RF_ERROR_BOARDDOESNOTEXIST = 0x0E;
        internal const byte RF_ERROR_BRIDGEMATENOTLOGGEDON = 0x0F;
        internal const byte RF_ERROR_MESSAGEATTENTIONBITSTILLACTIVE = 0x10;
        internal const byte RF_ERROR_NEWBUFFERDATACORRUPT = 0x11;
        internal const byte RF_ERROR_GROUPSECTIONNOTUPDATED = 0x13;
        internal const byte RF_ERROR_REDUNDANTNEWBUFFERCONFIRMATION = 0x14;
        internal const byte RF_ERROR_CORRUPTFIRMWARE = 0x15;
        internal const byte RF_ERROR_WRONGSERVERMODE = 0x16;
        internal const byte RF_ERROR_INCOMPLETEFIRMWAREUPLOAD = 0x17;
        internal const byte RF_ERROR_RFUPDATEINPROGRESS = 0x18;
        internal const byte RF_ERROR_INDEXNOTSEQUENTIAL = 0x19;
        #endregion

        #region settings help constants
        /// <summary>
        /// Minimum number of settings bytes GetSpecificSettingsAsync needs before it decodes them.
        /// A shorter reply falls back to default settings.
        /// </summary>
        internal const byte BRIDGEMATE2_SPECIFICSETTINGS_MAXBYTE = 10;
        #endregion

        #region DEBUG
        internal bool PUB_DEBUG_StartNewPackage;
        internal bool pubDEBUGByteLogModeOn;
        internal bool pubDEBUGByteModeTemporarily;
        internal bool ServerCommError;
        internal bool pubServerDetected;
        internal bool pubCriticalPortError;
        #endregion

        #region Debug
        /// <summary>
        /// Static, so every instance writes to the same two loggers. This one receives the
        /// byte-level traffic, and ErrorLogger receives connection failures and warnings.
        /// </summary>
        public static ILoggingService BM2ByteLogger;  //For low level logging
        public static ILoggingService ErrorLogger;

        /// <summary>
        /// Only when this is true does ExchangeDataWithServerAsync log the sent packet, the
        /// received reply, and any stale bytes it discarded. Each of those log calls has its own
        /// empty catch, so a logging failure cannot break an exchange.
        /// </summary>
        public static bool LogBytes { get; set; }

        /// <summary>
        /// Runs once per process before the first use of the type. Registering
        /// CodePagesEncodingProvider makes the legacy code-page encodings available through
        /// Encoding on .NET Core, which otherwise offers only a few built-in encodings.
        /// </summary>
        static Bm2USBService()
        {
            BM2ByteLogger = LoggingProvider.GetLogger("BM2ByteLogger");
            ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
            // Byte logging starts switched on. It is only switched off again after an exchange
            // succeeds following a failed pass, see SendCommandAndRetrieveResultAsync.
            DoLog = true;
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        }

        /// <summary>
        /// Gates the per-byte logging in TransportData. SendCommandAndRetrieveResultAsync turns it
        /// on after any failed pass and back off after the next success.
        /// </summary>
        internal static bool DoLog { get; set; }
        internal static bool StartNewDebugPackage { get; set; }
        /// <summary>
        /// Marks that DoLog was forced on by a failure. The next successful pass then knows it may
        /// turn DoLog off again.
        /// </summary>
        internal static bool IsLoggingAfterError { get; set; }
        #endregion

        /// <summary>
        /// Only prepares the access gate, with a 1000 ms wait for access. No port is opened here,
        /// so DetectServerAsync and ConnectToServer must be called before any command.
        /// </summary>
        public Bm2USBService(CancellationToken cancellationToken)
        {
			_cancellationToken = cancellationToken;
			// The token is passed as a lambda, so the gate reads the stored field each time it
			// waits.
			_gate = new ServerAccessGate(timeOut: 1000, cancellationToken: ()=>_cancellationToken);
		}

        #region Server acces (lock/wait)
        /// <summary>
        /// CallerMemberName fills caller with the name of the method that asks for access, and that
        /// name is handed on to the gate.
        /// </summary>
        private SysThr.Task<bool> GetServerAccessAsync([CallerMemberName] string caller = "") => _gate.GetServerAccessAsync(caller: caller);
		private bool GetServerAccess([CallerMemberName] string caller = "") => _gate.GetServerAccess(caller: caller);

		/// <summary>
		/// Must only follow a successful GetServerAccess or GetServerAccessAsync. Both
		/// ConnectToServer and SendCommandAndRetrieveResultAsync make sure of this.
		/// </summary>
		private void ReleaseServerAccess() => _gate.ReleaseServerAccess();
		#endregion

		#region Server detection and connection

		/// <summary>
		/// Detects the connected server, retrying until the time-out has passed.
		/// </summary>
		/// <param name="timeOut">Time span in milliseconds</param>
		/// <returns>True if exactly one server was found</returns>
		public async SysThr.Task<bool> DetectServerAsync(int timeOut)
        {
            try
            {
                // The USB devices are listed again on every attempt, so a server plugged in during
                // the wait is found on the next pass.
                var servers = GetConnectedServers();

                switch (servers.Count)
                {
                    case 0:
                        // No device yet: the method waits 50 ms, lowers the budget and calls
                        // itself again. With timeOut 120, scans happen at budgets 120, 70, 20 and
                        // -30; the last one is not retried, so four scans are made before false is
                        // returned. Cancellation stops the retries but does not throw.
                        if (timeOut > 0 && !_cancellationToken.IsCancellationRequested)
                        {
                            await SysThr.Task.Delay(50);
                            timeOut -= 50;

                            return await DetectServerAsync(timeOut);
                        }
                        return false;

                    // Single() is safe here because the count is known to be 1. This is the only
                    // place ServerProperties gets its value.
                    case 1:
                        ServerProperties = servers.Single();
                        return true;

                    // With two or more servers attached, false is returned at once and
                    // ServerProperties keeps whatever it held before.
                    default:
                        return false;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public (Version serverVersion, string serialNumber) ConnectToServer()
        {
            // Checked before the old port is touched, so calling this without a detected server
            // leaves any current connection open.
            if (string.IsNullOrWhiteSpace(ServerProperties.COMPort))
            {
                throw new InvalidOperationException("The Bridgemate 2 server is not connected.");
            }

            // Any previous port is closed and cleared first. If opening fails below, _port stays
            // null rather than pointing at the old port.
            DisposePort();

            // The object initializer applies only to the fallback serial port. A port returned by
            // the OpenPort delegate is used with whatever settings it already has, including its
            // own timeouts.
            var newPort = OpenPort?.Invoke(ServerProperties.COMPort) ?? new Bm2SerialPort(ServerProperties.COMPort)
            {
                BaudRate = 9600,
                Parity = Parity.None,
                DataBits = 8,
                StopBits = StopBits.One,
                Handshake = Handshake.None,
                ReadTimeout = SERVERRESPONSE_TIMEOUT_MS,
                WriteTimeout = SERVERRESPONSE_TIMEOUT_MS,
                DtrEnable = false,  //Settling .5 second seems sometimes needed to let the server do its business
                RtsEnable = true    //Added 27/07/2014. Especially other BridgemateII models won't be recognized if this is not set, even though it is set by default when called through drivers.
            };

			var open = false;
            var lastException = new Exception();
            // Up to ten attempts 200 ms apart, so a busy port can hold this call for about two
            // seconds before the last open exception is rethrown.
            for (var count = 1; count <= 10; count++)
            {
                try
                {
					newPort.Open();
					open = true;
                    Thread.Sleep(200);
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    Thread.Sleep(200);
                    continue;
                }

                break;
            }

            // Reached only when all ten attempts threw. The exception from the tenth attempt is
            // the one rethrown.
            if (!open)
            {
                throw lastException;
            }

            // The control lines are swapped from their values at open, DTR on and RTS off. The 100
            // ms pause and the buffer discards that follow make sure bytes emitted around the
            // switch are not read as replies.
            newPort.DtrEnable = true;
            newPort.RtsEnable = false;

            Thread.Sleep(100);

            newPort.DiscardInBuffer();
            newPort.DiscardOutBuffer();

            // _port is assigned only once the port is open and settled, because TransportData
            // reads it directly.
            _port = newPort;

            // Tracks whether the gate was actually taken, so the finally block releases it only in
            // that case.
            bool haveServerAccess = false;
			try
			{
                // Synchronous wait on the gate. A timeout becomes a TimeoutException, which is
                // logged and rethrown like any other failure below.
                if (!GetServerAccess())
                {
                    throw new TimeoutException("Connection to the server failed.");
                }

                haveServerAccess = true;
                
                //The first bytes in the port typically (for no BM2 reason?) return 85 (serial number stuff) or "00" (Something else) as responses
                //The command needed is the same as returned as answer, so to clear the buffer:
                ClearSerialNumber();
                // Runs after ClearSerialNumber, so a serial number still being sent has already
                // been drained before the pending-byte loop starts.
                ClearRunningCommands();

                // Read through TransportData, one byte decoded as two hex digits by
                // ExtractVersion.
                var serverVersion = GetHardwareVersion();

                // Major and minor digits are checked separately. 1.1 and 1.5 pass, while 0.9 and
                // 1.0 are rejected.
                if (serverVersion.Minor < 1 || serverVersion.Major < 1)

                {
                    throw new Exception("Server hardware version (" + serverVersion.ToString() + ") is too low. It must be at least 1.1");
                }


                // Read while the gate is still held, just before the finally block releases it.
                string serialNumber = GetSerialNumber();



                return (serverVersion, serialNumber);
            }
            catch (Exception ex)
            {
                // Every failure after the port was opened is logged before being rethrown. The new
                // port is left assigned to _port.
                ErrorLogger.Error(ex);
                throw;
            }
			finally
			{
                // Without this guard, a failed GetServerAccess would release access it never held.
                if (haveServerAccess)
                {
                    ReleaseServerAccess();
                }
			}

		}

        /// <summary>
        /// Two flush probes without the gate: the first must time out and the second must return
        /// the empty reply. Any other pair of replies gives false.
        /// </summary>
        public bool ActivateServer()
        {
            // A first probe that returns a byte, even 0, already makes activation fail.
            if (FlushByteFromOutputBuffer() != RESPONSE_TIMEOUT)
            {
                return false;
            }

            if (FlushByteFromOutputBuffer() != RESPONSE_EMPTYRESPONSE)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Drains a serial number that the server is still sending. It issues up to 17 get-serial
        /// commands, one more than GetSerialNumber reads, and stops at the first one that gets no
        /// reply within the timeout.
        /// </summary>
        private void ClearSerialNumber()
        {
            //When teh first byte was 85, the serial number was advertised. We send "85" until the result is not 85 anymore
            if (FlushByteFromOutputBuffer() == 85)
            {
                BM2ByteLogger.Trace("Clear serial number");
                // If every one of the 17 commands gets a reply, the loop simply ends; there is no
                // error.
                for (int i = 1; i <= 17; i++)
                {
                    if (TransportData(COMMAND_GETSERIALNUMBER) == RESPONSE_TIMEOUT)
                    {
                        BM2ByteLogger.Trace($"Serial number cleared after {i} attempts");
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// Flushes up to 66 pending bytes. An empty or timed-out reply only ends the loop once
        /// count has dropped below 63, so at least five flushes are always made (count 66 down to
        /// 62). Any other byte just keeps flushing.
        /// </summary>
        private void ClearRunningCommands()
        {
            for (int count = 64 + 2; count > 0; count--)
            {
                var datum = FlushByteFromOutputBuffer();

                switch (datum)
                {
                    case RESPONSE_EMPTYRESPONSE:
                    case RESPONSE_TIMEOUT:
                        // For replies at counts 66 to 63 this test fails, so even an empty reply
                        // there falls through to the next flush.
                        if (count < 64 - 1)
                        {
                            if (count > 1)
                            {
                                BM2ByteLogger.Trace($"Running commands cleared after {count} attempts.");
                            }
                            else
                            {
                                BM2ByteLogger.Trace("No running commands");
                            }

                            return;
                        }

                        break;
                }
                // Reached on every pass that does not return, including passes that received a
                // data byte.
                BM2ByteLogger.Trace("No running commands");

            }
        }

        /// <summary>
        /// Returns the reply byte to a flush command, 0–255, or RESPONSE_TIMEOUT when no byte came.
        /// Exceptions other than timeouts propagate to the caller.
        /// </summary>
        private int FlushByteFromOutputBuffer()
        {
            try
            {
                return TransportData(COMMAND_SENDBYTE);
            }
            catch (TimeoutException)
            {
                // TransportData already turns read timeouts into -1 itself; this catch also maps a
                // TimeoutException thrown anywhere else in the call.
                return RESPONSE_TIMEOUT;
            }
        }

        /// <summary>
        /// A timeout (-1) cast to byte becomes 0xFF. ExtractVersion cannot parse "F" as a decimal
        /// digit, so a missing reply ends in a FormatException rather than a version.
        /// </summary>
        internal Version GetHardwareVersion()
        {
            var versionByte = (byte)TransportData(COMMAND_HARDWAREVERSION);
            
            return ExtractVersion(versionByte);
        }

        /// <summary>
        /// Reads the byte as two hex nibbles and parses each nibble as a decimal digit. 0x12
        /// becomes version 1.2, while a nibble of A–F makes int.Parse throw.
        /// </summary>
        private static Version ExtractVersion(byte versionByte)
        {
            // For a single byte, Convert.ToHexString always returns exactly two upper-case
            // characters, so First and Last are the high and low nibble.
            var hexString = Convert.ToHexString([versionByte]);
            var major = int.Parse(hexString.First().ToString());
            var minor = int.Parse(hexString.Last().ToString());
            return new Version(major, minor);
        }

        /// <summary>
        /// Uses the same nibble decoding as the hardware version, and has the same FormatException
        /// on a timed-out reply.
        /// </summary>
        internal Version GetServerSoftwareVersion()
        {
            var versionByte = (byte)TransportData(COMMAND_VERSION);
            
            return ExtractVersion(versionByte);
        }

        /// <summary>
        /// A single flush without taking the gate. It is true only when the server answers with the
        /// empty reply 0.
        /// </summary>
        internal bool TestCommunication()
        {
            return TransportData(COMMAND_SENDBYTE) == RESPONSE_EMPTYRESPONSE;
        }

		#endregion

        #region Server serialnumber and firmware
        /// <summary>
        /// Sends sixteen get-serial commands and appends each reply byte as one character. A
        /// timed-out reply (-1) cast to char becomes U+FFFF inside the string.
        /// </summary>
        internal string GetSerialNumber()
        {
            StringBuilder number = new StringBuilder();
            for (int idx = 1; idx <= 16; idx++)
            {
                // Each TransportData call first discards the input buffer, so a byte that arrived
                // late for the previous character cannot shift the string.
                char character = (char)TransportData(COMMAND_GETSERIALNUMBER);
                number.Append(character);
            }

            return number.ToString();
        }

        /// <summary>
        /// Filled by GetServerFirmwareAsync. CommandSetVersion keeps its default of 0 unless the
        /// reply carried a third byte.
        /// </summary>
        public class ServerFirmwareReponse
        {
            internal byte Result;
            internal byte CommandSetVersion;
            internal string FirmwareVersion;
        }

        /// <summary>
        /// Gets server firmware version
        /// </summary>
        /// <returns>The firmware version and, when returned by the server, the command set version</returns>
        public async SysThr.Task<ServerFirmwareReponse> GetServerFirmwareAsync()
        {
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.FIRMWARE);
            var response = await SendCommandAndRetrieveResultAsync(cmds).ConfigureAwait(false);
            var res = response.Result;
            var serverFirmware = new ServerFirmwareReponse();

            // Accepts only result codes 0x41–0x43, meaning one to three data bytes. Any other
            // reply, including a transport failure, throws.
            if (res != ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE + 3
                && res != ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE + 2
                && res != ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE + 1)
            {
                throw new Exception($"wrong resultbyte: {res}");
            }

            // Bits 2–4 hold the major number minus one, bits 0–1 the minor number, and bits 5–7 a
            // beta index. For example, 0x0D decodes to major 1 + 3 = 4 and minor 1, giving "4.1",
            // with no beta bits set.
            const byte firmwareVersionMajorMask = 0b00011100;
            const byte firmwareVersionMinorMask = 0b00000011;
            const byte firmwareBetaMask = 0b11100000;
            var firmBeta = string.Empty;

            // Checked after the result code, so an accepted code that arrives without data still
            // throws instead of indexing an empty array.
            if (!response.ResultArrayAvailable)
            {
                throw new Exception($"No reponse data for command {RfCommand.RfCommands.FIRMWARE}");
            }
            // More than three bytes is rejected because only the version, build and command-set
            // positions are defined here.
            if (response.ResultArray.Length > 3)
            {
                throw new Exception($"Response data for command {RfCommand.RfCommands.FIRMWARE} too long ({response.ResultArray.Length})");
            }

            //By default set major.minor, in later versions also set the .build and bit more info in firmware and set the  and commandset
            byte versionByte = response.ResultArray[0];
            serverFirmware.FirmwareVersion = $"{1 + ((versionByte & firmwareVersionMajorMask) >> 2)}.{versionByte & firmwareVersionMinorMask}";

            // The beta index (1–7) is turned into a suffix by ToLowerCaseAscii. That suffix is
            // only appended when a build byte follows.
            if ((versionByte & firmwareBetaMask) > 0)
            {
                firmBeta = ((versionByte & firmwareBetaMask) >> 5).ToLowerCaseAscii().ToString();
            }

            // A build byte 7 on top of the example above gives "4.1.7", plus any beta suffix.
            if (response.ResultArray.Length >= 2)
            {
                //add the .build number
                byte buildByte = response.ResultArray[1];
                serverFirmware.FirmwareVersion += $".{buildByte}{firmBeta}";
            }

            // The third byte is copied as is into CommandSetVersion.
            if (response.ResultArray.Length == 3)
            {
                //get the commandset
			    byte commandSetByte = response.ResultArray[2];
				serverFirmware.CommandSetVersion = commandSetByte;
            }

            return serverFirmware;
        }

        #endregion

        #region Server functions
        /// <summary>
        /// Sends the signal to all clients to reset
        /// </summary>
        internal async SysThr.Task ForceRestartServerAsync()
        {
            // Only the plain executed reply 0x07 counts as success. A data reply, an RF error or a
            // transport failure (USBSEND_ERROR) all throw.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.FORCERESTART);
            var result = (await SendCommandAndRetrieveResultAsync(cmds)).Result;

            if (result != ServerResponse.ServerReply.COMMANDEXECUTED)
            {
                throw new Exception($"Unexpected result: {result}");
            }
        }

        /// <summary>
        /// Resets logged on bridgemates. RF channels and scoring mode are preserved.
        /// </summary>
        /// <returns><see cref="ServerResponse"/></returns>
        internal async SysThr.Task<ServerResponse> ResetServer2Async([CallerMemberName] string caller = "")
        {
            // The response is returned unchecked, so the caller has to inspect Result and
            // ResultError itself.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.RESET);

            var response = await SendCommandAndRetrieveResultAsync(cmds);

            return response;
        }

        /// <summary>
        /// Gets Bridgemate Score id
        /// </summary>
        /// <remarks>This calculated "Score ID" is used to determine is the scores that are in memory are still valid for the current entered board and table !!??</remarks>
        internal async SysThr.Task<(ServerResponse response, int scoreId)> GetNewDataAsync()
        {
            // NumberOfResponseBytes is derived from the result code, so a reply of 0x41 gives the
            // single score id byte. Any other reply, including failures, gives -1 as the id.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.GETNEWDATA);

            var response = await SendCommandAndRetrieveResultAsync(cmds);

            if (response.NumberOfResponseBytes == 1)
            {
                return (response, (int)response.ResultArray.Single());
            }
            else
            {
                return (response, -1);
            }
        }

        /// <summary>
        /// Add Bridgemate Entry To Server
        /// </summary>
        /// <param name="sectionNumber"></param>
        /// <param name="tableNumber"></param>
        /// <returns>ServerResponse</returns>
        /// <remarks></remarks>
        internal async SysThr.Task<ServerResponse> AddBridgemateEntryToServerAsync(int sectionNumber, int tableNumber)
        {
            // Section and table are encoded into the command bytes by RfCommand.BytesFor, and the
            // raw response is returned for the caller to interpret.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.ADDBRIDGEMATE, sectionNumber, tableNumber);
            return await SendCommandAndRetrieveResultAsync(cmds);
        }

        /// <summary>
        /// Remove Bridgemate Entry From Ser Server
        /// </summary>
        /// <param name="sectionNumber"></param>
        /// <param name="tableNumber"></param>
        /// <returns>ServerResponse</returns>
        /// <remarks></remarks>
        internal async SysThr.Task<ServerResponse> RemoveBridgemateEntryFromSerServer(int sectionNumber, int tableNumber)
        {
            // Uses the same section and table encoding as AddBridgemateEntryToServerAsync, with
            // the removal command code.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.REMOVEFROMSERVER, sectionNumber, tableNumber);
            return await SendCommandAndRetrieveResultAsync(cmds);
        }
        #region Rem blok
        /// <summary>
        /// Log on bridgemate
        /// </summary>
        /// <param name="sectionNumber"></param>
        /// <param name="tableNumber"></param>
        /// <returns>ServerResponse</returns>
        /// <remarks></remarks>
        internal async SysThr.Task<ServerResponse> MakeBridgemateOperationalAsync(int sectionNumber, int tableNumber)
        {
            // A section and table wrapper like the ones around it; the response is returned
            // unchecked.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.MAKEBRIDGEMATEOPERATIONAL, sectionNumber, tableNumber);
            return await SendCommandAndRetrieveResultAsync(cmds);
        }

        /// <summary>
        /// Block (Lock) or Unblock Server To Bridgemate Traffic
        /// </summary>
        /// <param name="sectionNumber"></param>
        /// <param name="tableNumber"></param>
        /// <returns>ServerResponse</returns>
        /// <remarks></remarks>
        internal async SysThr.Task<ServerResponse> LockBridgemateAsync(int sectionNumber, int tableNumber)
        {
            // Sends the lock command for one table and returns the raw response.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.LOCKBRIDGEMATE, sectionNumber, tableNumber);
            return await SendCommandAndRetrieveResultAsync(cmds);
        }
        #endregion
        /// <summary>
        /// Gets Server Bridgemate List
        /// </summary>
        /// <param name="checkForExistenceOfMinimumOneTabelOnly"></param>
        /// <returns>List of SessionDataBridgemateServer</returns>
        /// <remarks>List of SessionDataBridgemateServer. DataItemCount will be zero if there is no Bridgemate were found or If there is an error ( I don't think you can tell them apart ).</remarks>
        internal async SysThr.Task<List<BridgemateInServerDetails>> GetServerBridgemateList(bool checkForExistenceOfMinimumOneTabelOnly = false, string preparingLabel=null)
        {
			// Any non-null label is refused before a single byte is sent.
			if (preparingLabel!=null)
			{
                throw new NotSupportedException("Update preparing label is not supported");
			}
            //Live update is not supported any more... It was never used by teh application probably. It caused crash issues...
            var bridgemates = new List<BridgemateInServerDetails>();

            // Walks the server's entry indexes in order, 0–255, or index 0 only when just checking
            // that at least one table exists. The walk stops at the first empty index, so entries
            // after a gap are not listed.
            int idx = 0;
            while (idx <= (checkForExistenceOfMinimumOneTabelOnly ? 0 : 255))
            {
                // The index is sent as one byte, which is why the walk ends at 255.
                byte[] cmds = RfCommand.BytesFor(RfCommand.RfCommands.GETBRIDGEMATELIST, (byte)idx);
                var response = await SendCommandAndRetrieveResultAsync(cmds);

                // An empty index is the normal end of the list, not an error.
                if (response.Result == ServerResponse.ServerReply.ERROR_EMPTYBRIDGEMATEINDEX)
                {
                    break;
                }
                else if (response.Result == ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE + 3)
                {
                    (int sectionNumber, int tableNumber) = BasSession.ConvertServerEntryBitsToLijnTafel(response.ResultArray[2], response.ResultArray[1], response.ResultArray[0]);
                    // Each listed table costs a second command for its group number. Every
                    // SendCommandAndRetrieveResultAsync call takes and releases the gate on its
                    // own, so this nested call does not wait on the outer one.
                    var tableGroupNumber = await GetBridgemateGroupNumberAsync(sectionNumber, tableNumber);


                    var item = new BridgemateInServerDetails
                                {
                                    SectionNumber = sectionNumber,
                                    TableNumber = tableNumber,
                                    GroupNumber = tableGroupNumber
                                };

                    bridgemates.Add(item);
                }
                else
                {
                    // Any other reply ends the whole listing with an exception, including
                    // USBSEND_ERROR and TIMEOUT_ERROR from the transport layer, and the tables
                    // collected so far are discarded.
                    throw new Exception($"Something went wrong. Erro code: {response.Result}");
                }

				idx++;
            }
            return bridgemates;
        }


        /// <summary>
        /// List on bridgemate
        /// </summary>
        /// <param name="sectionNumber"></param>
        /// <param name="tableNumber"></param>
        /// <returns>RFStatus</returns>
        /// <remarks></remarks>
        internal async SysThr.Task<RfStatus> GetBridgemateRFstatusAsync(int sectionNumber, int tableNumber)
        {
            // Needs the 0x41 reply with data. An empty index maps to its own status, and every
            // other failure maps to RfStatus.Error.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.GETRFSTATUS, sectionNumber, tableNumber);
            var result = await SendCommandAndRetrieveResultAsync(cmds);

            if (result.Result != ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE + 1 || !result.ResultArrayAvailable)
            {
                if (result.Result == ServerResponse.ServerReply.ERROR_EMPTYBRIDGEMATEINDEX)
                {
                    return RfStatus.ERROR_EMPTYBRIDGEMATEINDEX;
                }
                else
                {
                    return RfStatus.Error;
                }
            }
            else
            {
                var status = result.ResultArray.Single();

                // Bit 6 selects the lock state, bit 5 logged on, and bit 4 the message-attention
                // state. The result is built from one state plus the lock value.
                const int loggedOffMask = 0b01000000;
                const int loggedInMask = 0b00100000;
                const int messageAttentionMask = 0b00010000;

                // LOGGEDOFF is 0, so when bit 6 is clear no lock flag is added. Status 0x20, for
                // example, gives LOGGEDOFF here and then LOGGEDON below.
                var rfstatus = (status & loggedOffMask) == 0 ? RfStatus.LOGGEDOFF : RfStatus.LOCKED;

                // When bit 5 is clear, the attention bit is not looked at at all.
                if ((status & loggedInMask) == 0)
                {
                    rfstatus = RfStatus.LOGGEDOFF.SetFlag(rfstatus);
                }
                else if ((status & messageAttentionMask) == 0)
                {
                    rfstatus = RfStatus.LOGGEDON.SetFlag(rfstatus);
                }
                else
                {
                    rfstatus = RfStatus.LOGGEDONMESSAGEATTENTION.SetFlag(rfstatus);
                }

                return rfstatus;
            }
        }

        /// <summary>
        /// Logs off a table from the server
        /// </summary>
        /// <param name="sectioNumber"></param>
        /// <param name="tableNumber"></param>
        /// <returns>ServerResponse</returns>
        /// <remarks></remarks>
        internal async SysThr.Task<ServerResponse> LogOffTableFromServerAsync(int sectioNumber, int tableNumber)
        {
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.LOGOFFBRIDGEMATE, sectioNumber, tableNumber);
            return await SendCommandAndRetrieveResultAsync(cmds);
        }

        /// <summary>
        /// Set the specific setting for each section and table
        /// </summary>
        /// <param name="settingsForBridgemates"></param>
        /// <returns>A list of section, table and its result </returns>
        internal async SysThr.Task<List<(int section, int table, ServerResponse result)>> SetSpecificSettingAsync(IEnumerable<(int tableNumber, IEnumerable<int> sectionNumberTables, bool isTotalCrossImp, IBridgemate2Settings settings)> settingsForBridgemates)
        {
            var serverResponses = new List<(int section, int table, ServerResponse result)>();
            // Each entry's settings bytes are built once and written to every table in its inner
            // list. The entry's first item is passed as the section argument and each inner value
            // as the table.
            foreach (var section in settingsForBridgemates)
            {
                // The two false flags are passed to MaakByteArrayVoorSpecificSettings unchanged
                // for every entry.
                var settingsBytes = BasSession.MaakByteArrayVoorSpecificSettings(section.isTotalCrossImp, false, false, section.settings);
                foreach (var table in section.sectionNumberTables)
                {
                    // This resolves to the single-table overload below, which takes a byte
                    // sequence, not to this list-based method.
                    var response = await SetSpecificSettingAsync(section.tableNumber, table, settingsBytes);

                    if (response.Result == ServerResponse.ServerReply.COMMANDEXECUTED)
                    {
                        // The attention bit is only set after a successful write. Not-logged-on
                        // and still-active replies are accepted silently, and any other reply is
                        // logged as a warning.
                        var attentionResponse = await ActivateMessageAttentionBitAsync(section.tableNumber, table);
                        if (attentionResponse.Result != ServerResponse.ServerReply.COMMANDEXECUTED
                            && attentionResponse.Result != ServerResponse.ServerReply.RF_ERROR_BRIDGEMATENOTLOGGEDON
                            && attentionResponse.Result != ServerResponse.ServerReply.RF_ERROR_MESSAGEATTENTIONBITSTILLACTIVE)
                        {

                            ErrorLogger.Warn($"The settings for table {section.tableNumber}:{table} were written, but the " + 
                                                                             $"attention bit could not be set ('{attentionResponse.Result}').");
                        }
                    }

                    // The write response is recorded even when setting the attention bit failed
                    // afterwards, so the list reflects the settings writes only.
                    serverResponses.Add((section.tableNumber, table, response));
                }
            }

            return serverResponses;
        }
        /// <param name="newChannel">The channel number: 138 - 193</param>
        /// <param name="newRegion">
		/// The equivalent region number as stored by this application: 
		/// 0 = resetting the server, 1 = Europe, 2 = Northamerica, 3 = Oceania and 4 = Israel
		/// </param>
        internal async SysThr.Task<ServerResponse> SetServerChannelAsync(int newChannel, ServerInfo.Regions newRegion)
        {
            // An unset region is sent as Europe, which has no offset.
            if (newRegion == ServerInfo.Regions.NotSet)
            {
                newRegion = ServerInfo.Regions.Europe;
            }

            // Regions without a case, Europe included, keep the channel number as given.
            switch (newRegion)
            {
                case ServerInfo.Regions.Japan:
                    newChannel += JapenChannelCorrection;
                    break;

                case ServerInfo.Regions.NorthAmerica:
                    newChannel += NorthAmericaChannelCorrection;
                    break;

                case ServerInfo.Regions.Oceania:
                    newChannel += OceaniaChannelCorrection;
                    break;

                case ServerInfo.Regions.Israel:
                    newChannel += IsraelChannelCorrection;
                    break;
            }

            // The (byte) cast keeps only the low eight bits, so a channel plus offset above 255
            // wraps; for example 70 + 193 becomes 7. The region is sent as the numeric value of
            // the enum.
            byte[] data = { (byte)newChannel, (byte)newRegion };
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.CHANNELSELECTION,data);
            return await SendCommandAndRetrieveResultAsync(cmds);
        }

        /// <summary>
        /// Gets Server Channel And Region
        /// </summary>
        /// <returns>
        /// Result: Return server Reply code
        /// Channel: Real channel number, with the correction taken away
        /// Region: The equivalent region number as stored by this application: 0 = resetting the server, 1 = Europe (= No correction: 1, 2), 2 = Northamerica, 3 = Oceania and 4 = Israel
		/// the return values are:
		/// (byte) Result 
		/// (int) channel 
		/// (TServerInfo.Regions) Region
		/// </returns>
		/// <remarks></remarks>
		internal async SysThr.Task<(ServerResponse response, int channel,ServerInfo.Regions region)> GetServerChannelAsync()
        {
			// The same command code as SetServerChannelAsync but without data, which the server
			// treats as a read.
			var cmds = RfCommand.BytesFor(RfCommand.RfCommands.CHANNELSELECTION);
			var result = await SendCommandAndRetrieveResultAsync(cmds);

			// Needs exactly two data bytes (0x42) and at least two array entries: byte 0 is the
			// channel and byte 1 the region.
			if (result.Result == ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE + 2 && result.ResultArray.Length >= 2)
			{
				int regionByte = result.ResultArray[1];
				byte channelByte = result.ResultArray[0];

				// The subtraction on a byte wraps as well, so this reverses the wrap applied when
				// setting. For example, North America 133 reads back as 5.
				switch (regionByte)
				{
					case (int)ServerInfo.Regions.Japan:
						channelByte -= JapenChannelCorrection;
						break;

					case (int)ServerInfo.Regions.NorthAmerica:
						channelByte -= NorthAmericaChannelCorrection;
						break;

					case (int)ServerInfo.Regions.Oceania:
						channelByte -= OceaniaChannelCorrection;
						break;

					case (int)ServerInfo.Regions.Israel:
						channelByte -= IsraelChannelCorrection;
						break;

						//For all other regions: No correction must be applied to the Frequency
				}

				// An unset region is reported as Europe with channel 0, whatever channel byte was
				// read.
				if (regionByte == (int)ServerInfo.Regions.NotSet)
				{
					regionByte = (int)ServerInfo.Regions.Europe;
					channelByte = 0;
				}
				return (result, channelByte, (ServerInfo.Regions)regionByte);
			}
			else
			{
				// Any other reply is reported as channel -1 with region NotSet, together with the
				// raw response.
				return (result, -1, ServerInfo.Regions.NotSet);
			}
		}

        /// <summary>
        /// Activates the message attention bit
        /// </summary>
        /// <returns>The server response</returns>
        internal async SysThr.Task<ServerResponse> ActivateMessageAttentionBitAsync(int sectionNumber, int tableNumber)
        {
            // Sends the attention command for one table. SetSpecificSettingAsync calls this after
            // each successful settings write.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.ACTIVATEMESSAGEATTENTIONBIT, sectionNumber, tableNumber);

            return await SendCommandAndRetrieveResultAsync(cmds);
        }

        /// <summary>
        /// Gets the specific settings for a table
        /// </summary>
        /// <param name="sectionNumber"></param>
        /// <param name="tableNumber"></param>
        /// <returns>BasicBridgemate2Settings</returns>
        /// <remarks></remarks>
        internal async SysThr.Task<BridgemateSettingsServerResponse> GetSpecificSettingsAsync(int sectionNumber, int tableNumber)
        {
            // Reads the settings block of one table. Result codes below 0x40, and replies shorter
            // than BRIDGEMATE2_SPECIFICSETTINGS_MAXBYTE, fall back to defaults.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.GETSPECIFICSETTINGS,sectionNumber, tableNumber);
            var result = await SendCommandAndRetrieveResultAsync(cmds);

            //In case of a failure, return the original values
            if (result.Result < ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE
                || result.ResultArray.Length < BRIDGEMATE2_SPECIFICSETTINGS_MAXBYTE)
            {
                ErrorLogger.Warn($"The specific settings of table {sectionNumber}/{tableNumber} could not be read: " + 
                                                                $"result {result.Result}, {result.ResultArray.Length} bytes returned.");

				// The defaults come with SettingsWereRead set to false, and the raw reply fields
				// are copied so the caller can still see why the read failed.
				return new BridgemateSettingsServerResponse(Bridgemate2Settings.DefaultSettings(sectionNumber, tableNumber)) {
                    SettingsWereRead = false,
                    ResultArray = result.ResultArray,
                    Result = result.Result,
                    ResultError = result.ResultError,
                    ResultErrorNr = result.ResultErrorNr
                };
			}

            // Section and table are set after conversion, so the returned settings always name the
            // table that was asked for.
            var settings = BasSession.ConvertSettingsBytesToClass(result.ResultArray.ToList());
            settings.SectionNumber = sectionNumber;
            settings.TableNumber = tableNumber;

            return new BridgemateSettingsServerResponse(settings)
            {
                ResultArray = result.ResultArray,
                Result = result.Result,
                ResultError = result.ResultError,
                ResultErrorNr = result.ResultErrorNr
            };
		}
        /// <summary>
        /// A ServerResponse that also carries decoded settings. Its constructor rejects null, so
        /// Settings is never null after construction.
        /// </summary>
        internal class BridgemateSettingsServerResponse: ServerResponse
        {
            /// <summary>
            /// Defaults to true; only the fallback path in GetSpecificSettingsAsync sets it to
            /// false.
            /// </summary>
            internal bool SettingsWereRead { get; set; } = true;

			internal BridgemateSettingsServerResponse(Bridgemate2Settings settings)
            {
                Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            }

            internal Bridgemate2Settings Settings { get; set; }
        }

        /// <summary>
        /// Writes the specific settings of a table
        /// </summary>
        /// <returns>The server response</returns>
        internal async SysThr.Task<ServerResponse> SetSpecificSettingAsync(int sectionNumber, int tableNumber, IEnumerable<byte> settings)
        {
            // Uses SettingsBytesFor rather than BytesFor to pack the settings sequence behind the
            // section and table bytes.
            var cmds = RfCommand.SettingsBytesFor(RfCommand.RfCommands.SETSPECIFICSETTINGS, sectionNumber, tableNumber, settings);
            return await SendCommandAndRetrieveResultAsync(cmds);
        }


#region HandleRounds
        /// <summary>
        /// Adds the round to bridgemate.
        /// </summary>
        /// <param name="sectionNumber">The section number.</param>
        /// <param name="tableNumber">The table number.</param>
        /// <param name="roundNumber">The round number.</param>
        /// <param name="pairNS">The pair ns.</param>
        /// <param name="pairEW">The pair ew.</param>
        /// <param name="boardNumbers">The boards to play.</param>
        /// <returns>ServerResponse.</returns>
		internal async SysThr.Task<ServerResponse> AddRoundToBridgemateInServerAsync(int sectionNumber, int tableNumber, int roundNumber, int pairNS, int pairEW, IEnumerable<int> boardNumbers)
		{
			(byte NS1, byte NS2, byte EW) serverPairNumbers = BasSession.ConvertPaarNZOWToServerPaarBits(pairNS, pairEW);
			// The payload is the round, three pair bytes, a zero byte, then one byte per board.
			// Round 2 with boards 1–3 becomes [2, NS1, NS2, EW, 0, 1, 2, 3].
			var boardData = new List<byte>() { (byte)roundNumber, serverPairNumbers.NS1, serverPairNumbers.NS2, serverPairNumbers.EW, 0x00 };
			// Each board number is cast to a byte, so only its low eight bits are sent.
			boardData.AddRange(boardNumbers.Select(nr => (byte)nr));

			var cmds = RfCommand.BytesFor(RfCommand.RfCommands.ADDROUNDTOBRIDGEMATEINSERVER, sectionNumber,tableNumber, boardData);
			return await SendCommandAndRetrieveResultAsync(cmds);
		}

		internal async SysThr.Task<ServerResponse> DeleteRoundsFromServerAsync(int sectionNumber, int tableNumber, int startRoundNumber)
        {
            // Only the starting round is sent, as one byte.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.DELETEROUNDSFROMBRIDGEMATE, sectionNumber, tableNumber, (byte)startRoundNumber);
            return await SendCommandAndRetrieveResultAsync(cmds);
        }

        /// <summary>
        /// Reads the boards of one round for a table, possibly in several passes. Error is true for
        /// an empty index or a missing round, sitOut is true for a plain executed reply, and boards
        /// already collected are returned in every case.
        /// </summary>
        internal async SysThr.Task<(bool error,bool sitOut,List<ServerScoreData> data)> ReadScoreDataFromServerAsync(int sectionNumber, int tableNumber, int roundNumber)
        {
			// Per-pass offset added to the table's middle entry byte, stepping 0, 16, 32 and so on
			// up to 96.
			byte i = 0x00;

            (byte, byte, byte) tableInSectionBytes = BasSession.ConvertLijnTafelToServerEntryBits(sectionNumber, tableNumber);
            // The unshifted byte is kept, so each pass adds its offset to the original value and
            // not to the previous pass.
            byte originalHighTableByte = tableInSectionBytes.Item2;
			var results = new List<ServerScoreData>();
			bool atLeastOneBoardFound;
			do
			{
                tableInSectionBytes.Item2 = (byte)(originalHighTableByte +  i);
				// The three entry bytes are sent in reverse tuple order, followed by the round
				// number.
				var cmdData = new byte[4] { tableInSectionBytes.Item3, tableInSectionBytes.Item2, tableInSectionBytes.Item1, (byte)roundNumber };
				var cmds = RfCommand.BytesFor(RfCommand.RfCommands.READSCOREDATA, cmdData);

				var result = await SendCommandAndRetrieveResultAsync(cmds);


                // The early returns below leave atLeastOneBoardFound unassigned, which is allowed
                // only because they leave the method.
                switch (result.Result)
                {
                    // An empty index or a missing round ends the read with error set, keeping
                    // boards from earlier passes.
                    case ServerResponse.ServerReply.ERROR_EMPTYBRIDGEMATEINDEX:
                    case ServerResponse.ServerReply.ERROR_ROUNDDOESNOTEXIST:
                        return (true, false, results);
                    // A plain executed reply without data is treated as a sit-out round.
                    case ServerResponse.ServerReply.COMMANDEXECUTED:
                        return (false, true, results);
                    default:
                        // A data reply too short to hold the three pair bytes ends the read
                        // without error and without sit-out.
                        if (!result.HasResultData || result.ResultArray.Length < 3)
                        {
                            ErrorLogger.Warn($"No score data was returned for table {sectionNumber}:{tableNumber} " + 
                                                                                $"round {roundNumber} ('{result.Result}').");

                            return (false, false, results);
                        }
                        else
                        {
                            (int NorthSouth, int EastWest) pairNumbers = BasSession.ConvertServerPaarBitsToPaarNZOW(result.ResultArray[0], result.ResultArray[1], result.ResultArray[2]);

                            // Bytes 0–2 hold the pair numbers and byte 3 is skipped, so board
                            // entries start at index 4.
                            int pdataLast = result.ResultArray.Length - 1;

                            // Bit 7 of a board byte is the played flag, tested with the 128 value
                            // of NorthAmericaChannelCorrection, and the low seven bits are the
                            // board number.
                            const int boardNumberMask = 0b01111111;

							atLeastOneBoardFound = false;

                            // Entries have variable length: an unplayed board takes 1 byte and a
                            // played board takes 4 (board, contract, result, lead card). Board
                            // bytes 0x05, 0x86, c, r, l give board 5 unplayed and board 6 played.
                            for (int p = 4; p <= pdataLast; )
                            {
                                atLeastOneBoardFound = true;
                                var items = result.ResultArray[p];
                                ServerScoreData item;
                                results.Add(item = new ServerScoreData() { SectionNumber = sectionNumber, TableNumber = tableNumber, RoundNumber = roundNumber });

                                item.BoardNumber = items & boardNumberMask; //Strip MSB
                                item.PairNs = pairNumbers.NorthSouth;
                                item.PairEw = pairNumbers.EastWest;
                                item.HasBeenPlayed = items.HasSetBits(NorthAmericaChannelCorrection);
                                var datesSize = !item.HasBeenPlayed;

                                if (item.HasBeenPlayed)
                                {
                                    var contractByte = result.ResultArray[p + 1];
                                    var resultByte = result.ResultArray[p + 2];
                                    var leadCardByte = result.ResultArray[p + 3];
                                    (BridgeContract contract, bool IsSwitched) getResult = BasSession.DecideContractResult(contractByte, resultByte, leadCardByte);
                                    item.IsSwitched = getResult.IsSwitched;
                                    item.Contract = getResult.contract;
                                }
                                // Advances past the entry just read, using the same played test as
                                // above.
                                p += datesSize ? 1 : 4;

                            }
                        }
                        break;
                }
				// Another pass is made only while the last pass found a board, the offset is below
				// 112, and the total number of boards is a multiple of 8. A pass that brings the
				// count to 5 therefore ends the read.
				i += (byte)16;
			} while (atLeastOneBoardFound && i < 112 && results.Count % 8 == 0);

			// Reached when the loop condition fails, so the read counts as neither an error nor a
			// sit-out.
			return (false, false, results);
        }
#endregion




        /// <summary>
        /// Erase And Realign Table
        /// </summary>
        /// <param name="sectionNumber"></param>
        /// <param name="tableNumber"></param>
        /// <param name="roundNumber"></param>
        /// <returns>ServerResponse</returns>
        /// <remarks></remarks>
        internal async SysThr.Task<ServerResponse> EraseResultFromServerAsync(int sectionNumber, int tableNumber, int roundNumber, int boardNumber)
        {
            // The same command code as AddResultToServerAsync, but only round and board are sent.
            // The shorter two-byte payload is what makes this an erase.
            var cmdData = new byte[] {(byte) roundNumber, (byte) boardNumber };
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.ADDORERASEBOARDRESULT, sectionNumber, tableNumber, cmdData);
            return await SendCommandAndRetrieveResultAsync(cmds);
        }

        internal async SysThr.Task<ServerResponse> AddResultToServerAsync(int sectionNumber, int tableNumber, int roundNumber, int boardNumber,BridgeContract contract, bool declaredByNortSouth, bool isSwitched = false)
        {
			(byte NS1NS2, byte EW1, byte conractGetal) = BasServer.ConvertContractResultInServerBytes(contract, declaredByNortSouth, isSwitched);
			// Five bytes: round, board and the three contract bytes from
			// ConvertContractResultInServerBytes.
			var scoreData = new byte[] { (byte)roundNumber, (byte)boardNumber, NS1NS2, EW1, conractGetal };

            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.ADDORERASEBOARDRESULT, sectionNumber, tableNumber, scoreData);
            return await SendCommandAndRetrieveResultAsync(cmds);
		}

        /// <summary>
        /// Returns the level with true on a 0x41 reply, -1 with false on any other reply, and -2
        /// with false on an exception.
        /// </summary>
        internal async SysThr.Task<(int batteryLevel, bool hasValue)> GetBatteryStatusAsync()
        {
            try
            {
                var cmds = RfCommand.BytesFor(RfCommand.RfCommands.BATTERYSTATUS);
                var result = await SendCommandAndRetrieveResultAsync(cmds);

                if (result.Result == ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE + 1)
                {
                    return ((int) result.ResultArray.Single(),true);
                }
                else
                {
                    return (-1,false);
                }
            }
            catch (Exception)
            {
                // The catch covers every exception, so a cancelled token also ends here as -2
                // instead of propagating.
                return(-2, false);
            }
        }
        #region  Score calculation
        /// <summary>
        /// The group and the maximum number of scores are always sent; the scoring type byte is
        /// added only when a value is given.
        /// </summary>
        internal async SysThr.Task<ServerResponse> SetScoreCalculationAsync(byte groupNumber,byte maxScoresToShow, Bridgemate2ScoringType? scoringType=null)
        {
			var data = new List<byte> { groupNumber, maxScoresToShow };
			if (scoringType.HasValue)
			{
				data.Add((byte)scoringType.Value);
			}
			var cmds = RfCommand.BytesFor(RfCommand.RfCommands.SCORECALCULATION, data);
			return await SendCommandAndRetrieveResultAsync(cmds);
        }

        internal async SysThr.Task<(ServerResponse response, int maxScoresToShow, Bridgemate2ScoringType scoringType)> GetScoreCalculationAsync(byte groupNumber)
        {
            // Sending only the group number makes this a read of the same command.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.SCORECALCULATION, groupNumber);

            var response = await SendCommandAndRetrieveResultAsync(cmds);

            // Needs exactly two data bytes: byte 0 is the maximum and byte 1 the scoring type.
            // Otherwise the result is -1 and Unknown.
            if (response.Result == ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE + 2)
            {
                return (response, response.ResultArray[0], (Bridgemate2ScoringType)response.ResultArray[1]);
            }
            else
            {
                return (response, -1, Bridgemate2ScoringType.Unknown);
            }
        }
        #endregion

        /// <summary>
        /// Sends the confirmation command with no data and returns the raw response.
        /// </summary>
        internal async SysThr.Task<ServerResponse> SendNewBufferConfirmationAsync()
        {
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.CONFIRMNEWBUFFERVALUE);
            return await SendCommandAndRetrieveResultAsync(cmds);
        }

        #region  Handrecords


        /// <summary>
        /// Adds Handrecord To Server
        /// </summary>
        /// <param name="groupNumber"></param>
        /// <param name="boardNumber"></param>
        /// <param name="handrecord"></param>
        /// <returns>ServerResponse</returns>
        /// <remarks></remarks>
		internal async SysThr.Task<ServerResponse> AddHandRecordAsync(byte groupNumber, int boardNumber, BridgeHandrecord handrecord)
		{
			// The payload is the group, the board number, then the bytes produced by
			// FillHandRecordArray.
			var data = new List<byte>();
			data.Add(groupNumber);
			data.Add((byte)boardNumber);
			byte[] handRecordArray = BasSession.FillHandRecordArray(handrecord);
			data.AddRange(handRecordArray);

			var cmds = RfCommand.BytesFor(RfCommand.RfCommands.ADDORERASEHANDRECORD, data);

			return await SendCommandAndRetrieveResultAsync(cmds);
		}

        /// <summary>
        /// Same command as AddHandRecordAsync with group and board only, which is the erase form.
        /// </summary>
        internal async SysThr.Task<ServerResponse> EraseHandrecordAsync(byte groupNumber, int boardNumber)
        {
            var data = new byte[]{groupNumber,(byte)boardNumber};
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.ADDORERASEHANDRECORD, data);

            return await SendCommandAndRetrieveResultAsync(cmds);

        }


        /// <summary>
        /// Gets BM2 USB Server Hand Record
        /// </summary>
        /// <param name="groupNumber"></param>
        /// <param name="boardNumber"></param>
        /// <returns>ServerResponse And Bridgemate2HandRecord</returns>
        /// <remarks></remarks>
		internal async SysThr.Task<(ServerResponse response, BridgeHandrecord handrecord)> GetBM2USBServerHandRecordAsync(byte groupNumber, int boardNumber)
		{
			// Group and board together request one hand record; GetHandrecordMapAsync sends the
			// group alone instead.
			var data = new byte[] { groupNumber, (byte)boardNumber };
			var cmds = RfCommand.BytesFor(RfCommand.RfCommands.READHANDRECORD, data);

			var result = await SendCommandAndRetrieveResultAsync(cmds);
			// Any length other than 13 returns a null hand record next to the response, and that
			// includes transport failures.
			if (result.ResultArray.Length != HANDRECORD_BYTECOUNT)
			{
				//Invalid handrecord data received
				return (result, null);
			}

            var handRecord = BasServer.DecodeHandRecordBytes(result.ResultArray);

			return (result, handRecord);
		}

        /// <summary>
        /// Reads which boards of a group are marked, as a 16-byte bitmap. Any failure or wrong
        /// length gives an empty dictionary.
        /// </summary>
        internal async SysThr.Task<(ServerResponse response, Dictionary<int,bool> hasBeenPlayed)> GetHandrecordMapAsync(byte groupNumber)
        {
            var data = new byte[] { groupNumber };
            // The same command as GetBM2USBServerHandRecordAsync, but with only the group byte,
            // which asks for the map.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.READHANDRECORD, data);

            var result = await SendCommandAndRetrieveResultAsync(cmds);
            if (!result.HasResultData)
            {
                return (result, new Dictionary<int, bool>());
            }

            var receivedMap = result.ResultArray;
            if (receivedMap.Length != HANDRECORDMAP_BYTECOUNT)
			{
				ErrorLogger.Error($"Invalid response for {nameof(GetHandrecordMapAsync)} on group {groupNumber}: {HANDRECORDMAP_BYTECOUNT} bytes expected but {receivedMap.Length} received.");
				return (result, new Dictionary<int, bool>());
			}
			Dictionary<int, bool> map=new Dictionary<int, bool>();

			// Byte i, bit j stands for board i*8+j. Bit 2 of byte 1 is therefore board 10, and
			// keys run from 1 to 127.
			for (int i = 0; i < 16; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    // Board 0 does not exist, so bit 0 of the first byte is skipped.
                    if (i == 0 && j == 0)
                    {
                        continue;
                    }
                    var board = i * 8 + j;
                    var hasBeenPlayed = receivedMap[i].GetBit(j);
                    map.Add(board, hasBeenPlayed);
                }
            }

            return (result, map);
        }
        #endregion


        #region Firmware
        /// <summary>
        /// One firmware chunk: page number, index within the page, then exactly 48 data bytes.
        /// </summary>
        internal async SysThr.Task<ServerResponse> AddBM2FirmwareToServerAsync(int pageNumber, int idx, byte[] firmware)
        {
            // Checked before any traffic. A chunk of another length throws ArgumentException.
            if (firmware.Length != 48)
            {
                throw new ArgumentException($"Length of firmware array must be exactly 48 bytes, but it is {firmware.Length}");
            }
            var data = new List<byte>();
            data.Add((byte)pageNumber);
            data.Add((byte)idx);
            data.AddRange(firmware);

            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.UPLOADBM2FIRMWARE, data);

            return await SendCommandAndRetrieveResultAsync(cmds);
        }

        /// <summary>
        /// Starts The Broadcast Bm2 Firmware.
        /// </summary>
        /// <param name="numberOfTimes">The number of times.</param>
        /// <returns>ServerResponse.</returns>
        internal async SysThr.Task<ServerResponse> StartBroadcastBM2FirmwareAsync(int numberOfTimes)
        {
            // The repeat count is sent as one byte, so values above 255 wrap.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.BROADCASTBM2FIRMWARE, (byte)numberOfTimes);
            return await SendCommandAndRetrieveResultAsync(cmds);
        }
        internal async SysThr.Task<ServerResponse> StopBroadcastBM2FirmwareAsync()
        {
			// A count of 0 is the stop form of the broadcast command.
			return await StartBroadcastBM2FirmwareAsync(0);
        }

		/// <summary>
		/// Get and update broadcast firmware status. After a broadcast starts or stops (it triggers a restart of the server)
		/// the status is a value but may not exactly indicate the status.
		/// Therefore, after a change of this status must check the update status either this function elsewhere in the software.
		/// </summary>
		/// <returns></returns>
		internal async SysThr.Task<ServerResponse> GetStatusOfBroadcastBM2FirmwareAsync()
        {
			// The broadcast command without data is a status read. The raw response is returned
			// for the caller to interpret.
			var cmds = RfCommand.BytesFor(RfCommand.RfCommands.BROADCASTBM2FIRMWARE);
			return await SendCommandAndRetrieveResultAsync(cmds);
		}
        #endregion

		#region Progressive numbering for waiter scoring

		internal async SysThr.Task<ServerResponse> SetPairNumberingForSectionAsync(int sectionNumber, bool pairNumbersAreUnique)
        {
            // The section goes out zero-based, so section 1 is sent as 0. Unique pair numbering is
            // sent as 0x00 and non-unique as 0x01.
            var cmdData = new byte[] { (byte)(sectionNumber - 1), (byte)(pairNumbersAreUnique ? 0x00 : 0x01) };
			var cmds = RfCommand.BytesFor(RfCommand.RfCommands.PAIRNUMBERINGINSECTION, cmdData);

			return await SendCommandAndRetrieveResultAsync(cmds);
		}

        internal async SysThr.Task<ServerResponse> GetPairNumberingForSectionAsync(int sectionNumber)
        {
            // Sends only the zero-based section, which is the read form, and returns the raw
            // response.
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.PAIRNUMBERINGINSECTION, (byte)(sectionNumber - 1));

            var result = await SendCommandAndRetrieveResultAsync(cmds);

            return result;
        }


		#endregion

		#region Table Group Number functions

		/// <summary>
		/// A group number of 0 is not appended by SetGetBridgemateGroupNumberAsync, so passing 0
		/// here sends the read form instead of a write.
		/// </summary>
		internal async SysThr.Task<ServerResponse> SetBridgemateGroupNumberAsync(int sectionNumber, int tableNumber, byte groupNumber)
        {
            return await SetGetBridgemateGroupNumberAsync(sectionNumber, tableNumber, groupNumber);
        }

        internal async SysThr.Task<byte> GetBridgemateGroupNumberAsync(int sectionNumber, int tableNumber)
        {
            // Calls the shared helper with 0, which leaves the group byte off and turns the
            // command into a read.
            var response = await SetGetBridgemateGroupNumberAsync(sectionNumber, tableNumber, 0);
            
            // A failed or data-less reply reads as group 0 after a warning.
            // GetServerBridgemateList relies on this to keep listing.
            if (!response.HasResultData)
            {
                ErrorLogger.Warn($"The group number of table {sectionNumber}:{tableNumber} could not be read " + 
                                                           $"('{response.Result}'). It is treated as ungrouped.");
                return 0;
            }

            return response.ResultArray[0];
        }

        private async SysThr.Task<ServerResponse> SetGetBridgemateGroupNumberAsync(int sectionNumber, int tableNumber, byte groupNumber)
        {
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.TABLEGROUPNUMBER, sectionNumber, tableNumber);
            // The group byte is only appended for values above 0; without it the command is a
            // read.
            if (groupNumber > 0)
            {
                // The spread expression builds a new array one byte longer, leaving the array
                // returned by BytesFor untouched.
                cmds = [.. cmds, groupNumber];
            }
			return await SendCommandAndRetrieveResultAsync(cmds);
		}
		#endregion

		#region Playernumbers and names
        /// <summary>
        /// Sets the player numbers and names.
        /// </summary>
        /// <param name="sectionNumber">The section number.</param>
        /// <param name="tableNumber">The table number.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="playerNumber">The player number.</param>
        /// <param name="name">The name.</param>
        /// <returns>ServerResponse.</returns>
        /// <exception cref="ArgumentException">The playernumber can be at most 16 characters</exception>
        internal async SysThr.Task<ServerResponse> SetPlayerNumbersNamesAsync(int sectionNumber, int tableNumber, BasSession.Bridgemate2PlayerDirection direction, string playerNumber, string name)
        {
			// Only the length of the number text is limited here. Digits are not checked, and a
			// longer string throws before any traffic.
			if (playerNumber.Length > 16)
			{
				throw new ArgumentException("The playernumber can be at most 16 characters");
			}

			// Names longer than BRIDGEMATE_NAMES_MAXLENGTH are cut to that many characters instead
			// of being rejected.
			if (name.Length > BRIDGEMATE_NAMES_MAXLENGTH)
			{
				name = name[..BRIDGEMATE_NAMES_MAXLENGTH];
			}

			var cmds = RfCommand.BytesFor(RfCommand.RfCommands.PLAYERNUMBERSNAMES, sectionNumber, tableNumber, direction);

			// A number that does not parse leaves 0, which is then sent as the player number.
			long.TryParse(playerNumber, out long playernrAsNumber);
			byte[] bcd = playernrAsNumber.ToBCD();

			//Add the playernumber
			int zeroPadding = 8 - bcd.Length;
			// Pads the BCD bytes with trailing zeros up to 8 bytes; a 3-byte BCD value gets five
			// zero bytes. GetPlayerNumberNamesAsync strips this padding again.
			if (zeroPadding > 0)
			{
				bcd = [.. bcd, .. new byte[zeroPadding]];
			}

			//Add the player name
			IEnumerable<byte> unicodeString = name.Select(letter => (byte)Microsoft.VisualBasic.Strings.Asc(letter));

			// The frame is the command bytes from BytesFor, 8 number bytes, then one byte per name
			// character from Strings.Asc.
			cmds = [.. cmds, .. bcd, .. unicodeString];
			return await SendCommandAndRetrieveResultAsync(cmds);
        }
        /// <summary>
        /// Reads one player's number and name. A reply without data gives two empty strings.
        /// </summary>
        internal async SysThr.Task<(ServerResponse response, string playernumber, string playername)> GetPlayerNumberNamesAsync(int sectionNumber, int tableNumber, BasSession.Bridgemate2PlayerDirection direction)
        {
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.PLAYERNUMBERSNAMES, sectionNumber, tableNumber, direction);

            var response = await SendCommandAndRetrieveResultAsync(cmds);

            if (!response.HasResultData)
            {
                //Error
                return (response, "", "");
            }
            else
            {
                // Only the trailing zero bytes, the padding, are dropped before decoding. A number
                // whose last BCD byte is 00, such as 100, cannot be told from its padding and reads
                // back as 1.
                var playernumber = response.ResultArray.Take(8)
                                                       .Reverse()
                                                       .SkipWhile(bte => bte == 0)
                                                       .Reverse()
                                                       .FromBcdToInt()
                                                       .ToString();

                // Every byte after the 8 number bytes is turned back into a character with
                // Strings.Chr, the reverse of the Asc encoding used when writing.
                var playername = new string(response.ResultArray.Skip(8)
                                                    .Select(bte => Microsoft.VisualBasic.Strings.Chr(bte))
                                                    .ToArray());

                return (response, playernumber, playername);
            }
        }

        #endregion

        #region First pair player numbers for score entry
        internal async SysThr.Task<ServerResponse> SetFirstPairNumbersAsync(int sectionNumber, int tableNumber, int northSouth = 0, int eastWest = 0)
        {
			// The pair numbers are handed to BytesFor as ints; both default to 0.
			var cmds = RfCommand.BytesFor(RfCommand.RfCommands.FIRSTPAIRPLAYERNUMBERS, sectionNumber, tableNumber,northSouth,eastWest);

			return await SendCommandAndRetrieveResultAsync(cmds);
		}
        /// <summary>
        /// The four player bytes are sent in the order north, east, south, west, all defaulting to
        /// 0.
        /// </summary>
        internal async SysThr.Task<ServerResponse> SetFirstPlayerNumbersAsync(int sectionNumber, int tableNumber, byte north=0, byte east=0, byte south=0, byte west=0)
        {
            var data = new List<byte>();
            data.Add(north);
            data.Add(east);
            data.Add(south);
            data.Add(west);

			var cmds = RfCommand.BytesFor(RfCommand.RfCommands.FIRSTPAIRPLAYERNUMBERS, sectionNumber, tableNumber, data);

			return await SendCommandAndRetrieveResultAsync(cmds);
		}

        /// <summary>
        /// The number of data bytes tells the reply apart: 3 bytes are pair numbers, and 4 bytes
        /// are individual player numbers.
        /// </summary>
        internal async SysThr.Task<(ServerResponse result, int northSouth, int eastWest, int? south, int? west)> GetFirstPairPlayerNumbersAsync(int sectionNumber, int tableNumber)
        {
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.FIRSTPAIRPLAYERNUMBERS, sectionNumber, tableNumber);

            var response = await SendCommandAndRetrieveResultAsync(cmds);

            // Three data bytes are decoded with the same pair-bit conversion that
            // ReadScoreDataFromServerAsync uses.
            if (response.NumberOfResponseBytes == 3)
            {
                //North/South and East/West numbers
                var paar = BasSession.ConvertServerPaarBitsToPaarNZOW(response.ResultArray[0], response.ResultArray[1], response.ResultArray[2]);
                return (response, paar.NS, paar.EW, null, null);
            }
            else if (response.NumberOfResponseBytes == 4)
            {
                //North, East, South en West numbers
                return (response, response.ResultArray[0],response.ResultArray[1],
                        response.ResultArray[2], response.ResultArray[3]);
            }
            else
            {
                //Error
                return (response, -1, -1, null, null);
            }
        }

		#endregion

		#region Server autopoweroff

		internal async SysThr.Task<ServerResponse> SetUSBServerAutoPowerOffAsync(byte autoPowerOffValue)
        {
			// The value is sent as one byte; the reply is not checked here.
			var cmds = RfCommand.BytesFor(RfCommand.RfCommands.AUTOPOWEROFF, autoPowerOffValue);

			return await SendCommandAndRetrieveResultAsync(cmds);
        }

        /// <summary>
        /// One data byte is returned as the value; any other reply gives -1.
        /// </summary>
        internal async SysThr.Task<(ServerResponse response, int seconds)> GetUSBServerAutoPowerOffAsync()
        {
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.AUTOPOWEROFF);
            var response = await SendCommandAndRetrieveResultAsync(cmds);

            // Like the other getters, this is keyed on the result code's byte count rather than on
            // the array length.
            if (response.NumberOfResponseBytes == 1)
            {
                return (response, (int)response.ResultArray.Single());
            }
            else
            {
                return (response, -1);
            }
        }
		#endregion

		#region Server settings

        /// <summary>
        /// Packs the two options into one byte. Both true gives 3 and only ewReturnHome gives 2.
        /// </summary>
        internal async SysThr.Task<ServerResponse> SetUSBServerSettingsAsync(bool whereToGoAcrossSections, bool ewReturnHome)
        {
			//Bit 0: If 1, a the server gives ‘rounds to play’ to its Bridgemates regardless if the Bridgemates were from different groups.
			//Bit 1: If 1, an E/W pair stays E/W even if NS have played more boards.
			int data = (whereToGoAcrossSections ? 1 : 0);
			// The OR keeps bit 0 as set on the line before.
			data|= ewReturnHome ? 2 : 0;

			var cmds = RfCommand.BytesFor(RfCommand.RfCommands.SERVERSETTINGS, (byte)data);

			return await SendCommandAndRetrieveResultAsync(cmds);
        }

        /// <summary>
        /// The two bits are read back in the same positions that SetUSBServerSettingsAsync writes
        /// them; any reply other than one data byte gives nulls.
        /// </summary>
        internal async SysThr.Task<(ServerResponse response, bool? roundsFromGrouppedBridgematesAreMixed, bool? ewAlwaysReturnsHome)> GetUSBServerSettingsAsync()
        {
            var cmds = RfCommand.BytesFor(RfCommand.RfCommands.SERVERSETTINGS);
			var response = await SendCommandAndRetrieveResultAsync(cmds);

            if (response.NumberOfResponseBytes == 1)
            {
                var data = response.ResultArray.Single();
                // HasSetBits(1) tests bit 0 and HasSetBits(2) tests bit 1, matching the masks used
                // when writing.
                var roundsFromGrouppedBridgematesAreMixed = data.HasSetBits(1);
                var ewAlwaysReturnsHome = data.HasSetBits(2);

                return (response, roundsFromGrouppedBridgematesAreMixed, ewAlwaysReturnsHome);
            }
            else
            {
				return (response, null, null);
			}
		}
        #endregion
        #endregion
        #region Byte exchange  =====================================================
        /// <summary>
        /// Result of one framed command. Result holds the server's result code or a local transport
        /// code, and ResultArray holds the data bytes. For replies without a data phase,
        /// ResultArray holds the reply bytes of the frame itself.
        /// </summary>
        internal class ServerResponse()
        {
            /// <summary>
            /// Values from 0x01 to 0x11 are per-byte and final codes sent by the server.
            /// USBSEND_ERROR and TIMEOUT_ERROR are assigned only by this client.
            /// </summary>
            internal enum ServerReply : byte
            {
                NotSet = 0x00,
                LENGTHRECEIVED = 0x01,
                DATAEXPECTED = 0x02,
                CHECKSUMEXPECTED = 0x03,
                INCORRECTCHECKSUM = 0x04,
                INVALIDFIRMWARE = 0x05,
                UNKNOWNCOMMAND = 0x06, //Command number does not exist
                COMMANDEXECUTED = 0x07, 
                ERROR_EXISTINGTABLE = 0x09,
				ERROR_EMPTYBRIDGEMATEINDEX = 0x0A,
				RF_ERROR_ROUNDALREADYEXISTS = 0x0B,
				ERROR_NEWBUFFERFULL = 0x0C,
                ERROR_ROUNDDOESNOTEXIST = 0x0D,
                RF_ERROR_BOARDDOESNOTEXIST = 0x0E,
                RF_ERROR_BRIDGEMATENOTLOGGEDON = 0x0F,
                RF_ERROR_MESSAGEATTENTIONBITSTILLACTIVE = 0x10,
                NEWBUFFERCORRUPT = 0x11,
                COMMANDEXECUTED_RESULTBYTE = 0x40,  //add the number of data bytes (with server data also part of first byte)
                ERROR = 0x80, //Or this number with other error codes 

                /// <summary>
                /// Set by SendCommandAndRetrieveResultAsync after a failed pass or an exception.
                /// Being at least 0x80, it makes Failed true.
                /// </summary>
                USBSEND_ERROR = 132,
				TIMEOUT_ERROR = 133,
            }

            /// <summary>
            /// Set by ExchangeCommandAndReplyAsync when the data-byte phase of a reply times out.
            /// </summary>
            internal enum ServerResponseErrorCode
            {
                READERRORCODE_NOREPLY = 0x01,
                READERRORCODE_WRONGCHECKSUM = 0x02
            }

            /// <summary>
            /// True whenever any bytes are stored. Because frame replies are kept as well, a plain
            /// executed reply usually counts as available too.
            /// </summary>
            internal bool ResultArrayAvailable => ResultArray != null && ResultArray.Any();
            /// <summary>
            /// Transport codes 132 and 133 are at least 0x80, so they always count as failed even
            /// without ResultError.
            /// </summary>
            internal bool Failed => ResultError || Result >= ServerReply.ERROR;
            /// <summary>
            /// Only codes 0x41–0x7F outside the failure range carry data; 0x40 itself means no data
            /// bytes.
            /// </summary>
            internal bool HasResultData => !Failed && Result > ServerReply.COMMANDEXECUTED_RESULTBYTE;
            /// <summary>
            /// The difference is cast to byte, so 0x43 gives 3. A code below 0x40 with stored bytes
            /// wraps: 0x07 gives 199, which never equals the small counts callers compare against.
            /// </summary>
            internal int NumberOfResponseBytes => ResultArrayAvailable ? (byte)(Result - ServerReply.COMMANDEXECUTED_RESULTBYTE) : 0;
            internal ServerReply Result { get; set; }

            internal bool ResultError { get; set; }
            internal ServerResponseErrorCode ResultErrorNr { get; set; }
            /// <summary>
            /// Starts as an empty array, never null, so Length checks on a fresh response are
            /// valid.
            /// </summary>
            internal byte[] ResultArray { get; set; } = Array.Empty<byte>();
            internal ErrorState ErrorState { get; set; }
        }



        /// <summary>
        /// Bit values meant to be combined: bit 0 adds the average-plus-3 variant to an IMP type.
        /// For example, NBB 0x0C | 0x01 is 0x0D.
        /// </summary>
        [Flags]
        public enum Bridgemate2ScoringType : int
        {
            Pairs = 0x00,
            ImpAveragePlus_3 = 0x01,
            TeamImp = 0x02,
            CrossImp_TotalSum = 0x04,
            CrossImp_AverageComparison = 0x06,
            Imp_DateScoreMethod_NoExclusion = 0x08,
            Imp_DateScoreMethod_NBB = 0x0C,
            Imp_DateScoreMethod_TenPercent = 0x0E,
            Unknown = 0x80
        }

        /// <summary>
        /// This inumeration is used to denote how extreme scores must be excluded from an Imp calculation,
        /// </summary>
        public enum DateScoreType : int
        {
            NoExclusion = 0,
            NBB = 1,
            TenPercent = 2
        }

        /// <summary>
        /// Maps a date-score option and the average-plus-3 switch onto the domain enum. Values
        /// outside the three defined options give NotSet.
        /// </summary>
        public static BM3Infrastructure.Enums.ScoringTypes ConvertToDomainScoringType(DateScoreType dateScoreType, bool useAveragePlus3)
        {
            switch (dateScoreType)
            {
                case DateScoreType.TenPercent:
                    return useAveragePlus3 ? BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_TenPercent_AveragePlus_3 : BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_TenPercent;
                case DateScoreType.NoExclusion:
                    return useAveragePlus3 ? BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_NoExclusion_AveragePlus_3 : BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_NoExclusion;
                case DateScoreType.NBB:
                    return useAveragePlus3 ? BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_NBB_AveragePlus_3 : BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_NBB;
                default:
                    return BM3Infrastructure.Enums.ScoringTypes.NotSet;
            }
        }

		/// <summary>
		/// NBB and ten-percent domain types, with or without the plus-3 variant, map to their
		/// option. Every other type, including non-IMP ones, maps to NoExclusion.
		/// </summary>
		public static DateScoreType ConvertToBridgemate2DateScoreOption(BM3Infrastructure.Enums.ScoringTypes scoringType)
		{
            if (scoringType is BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_NBB or BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_NBB_AveragePlus_3)
			{
				return DateScoreType.NBB;
			}

			if (scoringType is BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_TenPercent or BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_TenPercent_AveragePlus_3)
			{
				return DateScoreType.TenPercent;
			}

			return DateScoreType.NoExclusion;
		}
		/// <summary>
		/// Builds the byte-level scoring type from the domain type. The plus-3 bit is added for
		/// butler and team IMP when averagePlusScore3 is true, and always for cross-IMP.
		/// </summary>
		public static Bridgemate2ScoringType ConvertToBridgemate2ScoringType(BM3Infrastructure.Enums.ScoringTypes bm3ScoringType, DateScoreType dateScoreType=DateScoreType.NoExclusion, bool averagePlusScore3 = true, bool useTotalCrossimp = false)
        {
            //BM2Upload checks if score 3 and 21 are set and therefore gives error "21 and 3 may not be combined".
            Bridgemate2ScoringType bridgemate2ScoringType = averagePlusScore3 ? Bridgemate2ScoringType.ImpAveragePlus_3 : Bridgemate2ScoringType.Pairs;
			switch (bm3ScoringType)
            {
                case BM3Infrastructure.Enums.ScoringTypes.MP:
                    return Bridgemate2ScoringType.Pairs;

                // Cross-IMP always carries bit 0, giving 0x05 for total sum and 0x07 for average
                // comparison.
                case var crossImpType when crossImpType.IsCrossImpScoringMethod():
                    return (useTotalCrossimp ? Bridgemate2ScoringType.CrossImp_TotalSum : Bridgemate2ScoringType.CrossImp_AverageComparison)
                           | Bridgemate2ScoringType.ImpAveragePlus_3;

                // Butler types take their date-score option; any option other than NBB or
                // NoExclusion becomes ten percent.
                case var butlerImpType when butlerImpType.IsButlerImpScoringMethod():
                    var dateScoreOption = dateScoreType switch
                    {
                        DateScoreType.NBB => Bridgemate2ScoringType.Imp_DateScoreMethod_NBB,
                        DateScoreType.NoExclusion => Bridgemate2ScoringType.Imp_DateScoreMethod_NoExclusion,
                        _ => Bridgemate2ScoringType.Imp_DateScoreMethod_TenPercent
                    };

                    return dateScoreOption | bridgemate2ScoringType;

                // Team IMP becomes 0x03 with the default plus-3 setting, or 0x02 without it.
                case BM3Infrastructure.Enums.ScoringTypes.IMP_TB:	
                    return Bridgemate2ScoringType.TeamImp | bridgemate2ScoringType;

				// Types not handled above are sent as plain pairs scoring.
				default:
					return Bridgemate2ScoringType.Pairs;
			}
		}

		/// <summary>
		/// Reverses ConvertToBridgemate2ScoringType. Bit 0 is stripped first and then picks the
		/// plus-3 variant: 0x0D becomes 0x0C, which is NBB, and maps to
		/// Imp_DateScoreMethod_NBB_AveragePlus_3.
		/// </summary>
		public static BM3Infrastructure.Enums.ScoringTypes ConvertToBridgemate3ScoringType(Bridgemate2ScoringType bridgemate2ScoringType)
        {
            var averageScore3 = true;
            // HasFlag checks bit 0 only. Cross-IMP 0x05 therefore becomes 0x04 here and maps to
            // the total-sum type.
            if (bridgemate2ScoringType.HasFlag(Bridgemate2ScoringType.ImpAveragePlus_3))
			{
				averageScore3 = false;
				bridgemate2ScoringType = bridgemate2ScoringType.ResetFlag(Bridgemate2ScoringType.ImpAveragePlus_3);
            }

			// The switch compares whole values, so Unknown (0x80) or any other bit mix reaches the
			// default and throws.
			switch (bridgemate2ScoringType)
            {
                case Bridgemate2ScoringType.Pairs:
                    return BM3Infrastructure.Enums.ScoringTypes.MP;
                case Bridgemate2ScoringType.CrossImp_TotalSum: 
                    return BM3Infrastructure.Enums.ScoringTypes.CrossImp_BM3CrossImpMethod_BM2Result;
                case Bridgemate2ScoringType.CrossImp_AverageComparison:
                    return BM3Infrastructure.Enums.ScoringTypes.CrossImp_BB;

                case Bridgemate2ScoringType.Imp_DateScoreMethod_NoExclusion:
					return averageScore3? BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_NoExclusion: BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_NoExclusion_AveragePlus_3;

                case Bridgemate2ScoringType.Imp_DateScoreMethod_NBB:
					return averageScore3 ? BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_NBB : BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_NBB_AveragePlus_3;
                case Bridgemate2ScoringType.Imp_DateScoreMethod_TenPercent:
                    return averageScore3 ? BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_TenPercent : BM3Infrastructure.Enums.ScoringTypes.Imp_DateScoreMethod_TenPercent_AveragePlus_3;

				case Bridgemate2ScoringType.TeamImp:
                    return BM3Infrastructure.Enums.ScoringTypes.IMP_TB;

				default:
					throw new ArgumentOutOfRangeException(nameof(bridgemate2ScoringType));
			}
		}
		#endregion

		/// <summary>
		/// Drives the retry loop. One makes the next pass send a cancel, Two makes it resend the
		/// framed command, and Three makes it ask for the previous result.
		/// </summary>
		internal enum ErrorState : int
        {
            NoError = 0,
            One,
            Two,
            Three,
            NoData
        }
		#region BM2 Status
		/// <summary>
		/// LOGGEDOFF is 0, so HasFlag(LOGGEDOFF) is true for every value; callers have to compare
		/// whole values to detect it.
		/// </summary>
		[Flags]
        internal enum RfStatus : int
        {
            Error = 0x80,
            LOGGEDOFF = 0,              //Set MSB
            LOGGEDON = 1,              //Remove MSB - LSB
            MESSAGEATTENTION = 2,       //Remove MSB - LSB
            LOCKED = 4,                 //Set LSB
            ERROR_EMPTYBRIDGEMATEINDEX = 8, //Invalid table number
            LOGGEDONMESSAGEATTENTION = LOGGEDON | MESSAGEATTENTION,
        }
		#endregion

		#region Client to BM2 server communication
		/// <summary>
		/// The only entry point for framed commands. It takes the gate, makes up to five passes
		/// through ExchangeCommandAndReplyAsync or CancelCommandAsync, and returns the last
		/// response. Only cancellation is thrown; other exceptions become a USBSEND_ERROR response.
		/// </summary>
		internal async SysThr.Task<ServerResponse> SendCommandAndRetrieveResultAsync(byte[] command, ErrorState xerrorState = ErrorState.NoError)
        {
            if (DoLog)
            {
                StartNewDebugPackage = true;
            }

            // When access cannot be had, a TIMEOUT_ERROR response is returned before the try
            // block, so the finally block does not release access that was never taken.
            if (!await GetServerAccessAsync())
            {
                return new ServerResponse(){Result = ServerResponse.ServerReply.TIMEOUT_ERROR,
                                            ResultError = true};
            }

            try
            {
                var response = new ServerResponse();
                response.ErrorState = xerrorState;

                // Five passes at most. A typical recovery is exchange (fails, One), cancel (Two),
                // then resend (NoError), which uses three passes.
                int count = 1;
                while (count <= 5)
                {
                    // A pass that cancels does not send the command. Only the error state of the
                    // kept response is updated for the next pass.
                    if (response.ErrorState == ErrorState.One)
                    {
                        response.ErrorState = await CancelCommandAsync();
                    }
                    else
                    {
                        // The previous state goes in so that a Three pass asks for the previous
                        // result instead of resending the command.
                        response = await ExchangeCommandAndReplyAsync(command, response.ErrorState).ConfigureAwait(false);
                    }

                    switch (response.ErrorState)
                    {
                        case ErrorState.NoError:
                            response.ResultError = false;
                            // The first success after a failed pass turns the byte logging back
                            // off again.
                            if (IsLoggingAfterError)
                            {
                                IsLoggingAfterError = false;
                                DoLog = false;
                            }
                            break;
                        default:
                            // Each failed pass overwrites Result. If all five passes fail, the
                            // caller sees USBSEND_ERROR with ResultError set.
                            response.Result = ServerResponse.ServerReply.USBSEND_ERROR;
                            response.ResultError = true;

                            DoLog = true;
                            IsLoggingAfterError = true;
                            BM2ByteLogger.Error($"ExCmd error: {count} - {response.ErrorState});  {response.ResultErrorNr}; {response.Result}");
                            break;
                    }

                    if (response.ErrorState == ErrorState.NoError)
                    {
                        break;
                    }
                    count++;
                }
                // The response of the last pass, successful or not.
                return response;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                BM2ByteLogger.Error(ex);
                // Other exceptions, such as a write on a closed port, become a failed response
                // instead of being thrown.
                return new ServerResponse { Result = ServerResponse.ServerReply.USBSEND_ERROR,
                                            ResultError = true };
            }
            finally
            {
                // Runs after every path inside the try, so access is released exactly once per
                // successful acquisition.
                ReleaseServerAccess();
            }

        }
#pragma warning disable CA1822 // Mark members as static
        /// <summary>
        /// Sends one frame and checks the reply byte by byte. The frame is the length byte plus
        /// 0x40, the command bytes, a checksum byte and 0xC1. If the result code announces data,
        /// the data bytes are then fetched with 0xC2 onward.
        /// </summary>
        private async SysThr.Task<ServerResponse> ExchangeCommandAndReplyAsync(byte[] command, ErrorState xerrorState, bool isLowLevelCommand = false)
        {
            var response = new ServerResponse();
            response.ErrorState = xerrorState;

            byte ansLength;

            List<byte> arrData;
            byte dataLength;
            byte checkSum;
            // In state Three, only [0xC0, 0xC1] is sent and two reply bytes are expected. The
            // first of them is the previous command's result code.
            if (response.ErrorState == ErrorState.Three)
            {
                ansLength = 2;
                dataLength = 1;
                arrData = new byte[dataLength].ToList();
                //This command is not passed by this routine...
                arrData[0] = COMMAND_PREVIOUSRESULT;
            }
            else
            {
                // The state is pessimistic until a full reply arrives. Any early return below then
                // reports One and triggers a cancel on the next pass.
                response.ErrorState = ErrorState.One;

                // Lengths are bytes. A command of 2 bytes expects 5 reply bytes: one per sent
                // byte, including the checksum and the trailing 0xC1.
                dataLength = (byte)command.Length;
                ansLength = (byte)(dataLength + 3);

                arrData = [];
                // The first byte sent doubles as the checksum seed: length + 0x40, or the bare
                // length for low-level commands.
                checkSum = isLowLevelCommand ? dataLength : (byte)(dataLength + 0x40);

                arrData.Add(checkSum);
                for (int i = 0; i < command.Length; i++)
                {
                    var databyte = command[i];
                    arrData.Add(databyte);
                    // Command [0x10] seeds 0x41 and updates to 0x92.
                    checkSum = UpdateCheckSum(checkSum, databyte);
                }

                // Folds the checksum into a 6-bit value with the top bit set. For 0x92 (146): 146
                // / 64 truncated is 2, 148 & 0x3F is 20, and 20 | 0x80 gives 0x94, so the frame is
                // [0x41, 0x10, 0x94, 0xC1].
                checkSum = (byte)(0x80 | (int)(Math.Truncate(checkSum / 64d) + checkSum) & 0x3F);
                // From here on dataLength is the index count up to and including the result byte:
                // command length + 2.
                dataLength += 2;

                arrData.Add(checkSum);
            }

            arrData.Add(COMMAND_CHECKSUMPREVIOUSRESULT); //Set Command response

            var packets = arrData.ToArray();
            (bool timeOutError, List<byte> result) reply = await ExchangeDataWithServerAsync(packets, ansLength).ConfigureAwait(false);

            // The raw reply bytes are stored now. Unless a data phase replaces them, they remain
            // in ResultArray.
            response.ResultArray = reply.result.ToArray();

            // A timed-out exchange leaves the state at One, or at Three in the previous-result
            // branch.
            if (!reply.timeOutError)
            {
                response.ErrorState = ErrorState.NoError;
            }

            arrData = reply.result;
            // A short reply aborts before any bytes are indexed.
            if (arrData.Count < ansLength)
            {
                return response; // Abort
            }

            // Expected per-byte replies, checked from the back: 1 for the length byte, 2 for each
            // command byte after the first, and 3 just before the result. A 2-byte command must
            // therefore return [1, 2, 3, result, trailer].
            var currentServerReply = ServerResponse.ServerReply.CHECKSUMEXPECTED;

            //Checks the reply for error replies, and says what it must reply on the positions 1 to dataLength-1,
            for (int i = dataLength - 2; i >= 0; i--)
            {
                // A mismatch only marks the state; the loop still runs to the end.
                if (arrData[i] != (byte)currentServerReply)
                {
                    response.ErrorState = ErrorState.One;
                }

                // The expected value for the next, lower index: LENGTHRECEIVED for index 0 and
                // DATAEXPECTED for the rest.
                currentServerReply = i == 1 ? ServerResponse.ServerReply.LENGTHRECEIVED : ServerResponse.ServerReply.DATAEXPECTED;
            }

            if (response.ErrorState != ErrorState.NoError)
            {
                return response; // Abort
            }

            // The byte after the per-byte replies is the server's result code for the whole frame.
            response.Result = (ServerResponse.ServerReply)arrData[dataLength - 1];

            // The reply to the trailing 0xC1 is read and dropped.
            _ = arrData[ansLength - 1]; // Postambula


            // Codes 0–3 are per-byte replies appearing where a result belongs, so the next pass
            // cancels.
            if (response.Result < ServerResponse.ServerReply.INCORRECTCHECKSUM)
            {
                response.ErrorState = ErrorState.One;
            }
            else if  (response.Result == ServerResponse.ServerReply.INCORRECTCHECKSUM)
			{
				// A rejected checksum leads to a resend on the next pass, without a cancel first.
				response.ErrorState = ErrorState.Two;
			}
            else
            {
                checkSum = (byte)response.Result;

                // Codes 0x41–0x7E mean 1–62 data bytes follow; every other code ends the exchange
                // with no data phase.
                if (response.Result > ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE && response.Result <= ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE + 62)
                {

                    // ansLength is reused here as the number of data bytes.
                    ansLength = (byte)(response.Result - ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE);

                    // One request byte per data byte: 3 data bytes are requested with [0xC2, 0xC3,
                    // 0xC4].
                    byte[] arrData2 = Enumerable.Range(1, ansLength).Select(i => (byte)(COMMAND_BYTEPREVIOUSRESULT + i - 1)).ToArray();
                        reply = await ExchangeDataWithServerAsync(arrData2, ansLength);

                        // A timed-out data phase sets state Three, so the next pass asks for the
                        // result again with COMMAND_PREVIOUSRESULT.
                        if (reply.timeOutError)
                        {
                            response.ErrorState = ErrorState.Three;
                            response.ResultErrorNr = ServerResponse.ServerResponseErrorCode.READERRORCODE_NOREPLY;
                        }
                        else
                        {
                            for (int i = 0; i < ansLength; i++)
                            {
                                checkSum = UpdateCheckSum(checkSum, arrData2[i]);
                            }

                            // The data bytes replace the frame replies stored earlier.
                            response.ResultArray = reply.result.ToArray();
                        }


                }
            }


            return response;
        }



        /// <summary>
        /// Sends 65 flush bytes in one write. The server is considered ready for a resend (Two)
        /// only when all 65 replies arrive and the last one is 0; otherwise the next pass cancels
        /// again.
        /// </summary>
        private async SysThr.Task<ErrorState> CancelCommandAsync()
        {
            // A new byte array is all zeros, and 0x00 is COMMAND_SENDBYTE, so this is 65 flush
            // commands.
            var arrData = new byte[65];
            (bool timeOutError, List<byte> result) = await ExchangeDataWithServerAsync(arrData, 65);

            if (!timeOutError && result.Count >= 65 && result[64] == 0)
            {
                return ErrorState.Two;
            }

            return ErrorState.One;
        }
#pragma warning restore CA1822 // Mark members as static

        /// <summary>
        /// Writes arrData and then polls for exactly ansLength reply bytes. It returns a timeout
        /// flag together with the bytes read, and the bytes are returned only on success.
        /// </summary>
        private async SysThr.Task<(bool timeOutError, List<byte> result)> ExchangeDataWithServerAsync(byte[] arrData, byte ansLength)
        {
            List<byte> responseData = [];
            bool timeOutError = true;

            try
            {
                // Bytes left waiting from an earlier exchange are read away and reported as a
                // timeout without sending anything, so the caller's next pass starts from a clean
                // port.
                if (_port.BytesToRead > 0)
                {
                    string responseMsg = _port.ReadExisting();

                    if (LogBytes)
                    {
                        try
                        {
                            BM2ByteLogger.Warn("Bytes left after last command:");
                            BM2ByteLogger.Debug(responseMsg);
                        }
                        catch
                        {
                        }
                    }

                    return (true, responseData);
                }

                if (LogBytes)
                {
                    try
                    {
                        // The second byte of a frame is the command code, the first being the
                        // length byte. A one-byte array is logged by its only byte.
                        var cmdCode = arrData.Length > 1 ? arrData[1] : arrData[0];
                        RfCommand.RfCommands cmd = (RfCommand.RfCommands)cmdCode;
                        BM2ByteLogger.Debug(cmd.ToString());
                        BM2ByteLogger.Debug("S:" + string.Join(",", arrData.Select(d => d.ToString())));
                    }
                    catch
                    {
                    }
                }

                // Written in one call; the port's write timeout applies.
                _port.Write(arrData, 0, arrData.Length);

                Stopwatch timer = new();
                timer.Start();
                while (true)
                {
                    // Polls every 5 ms. As soon as at least ansLength bytes are waiting,
                    // everything present is read in one go.
                    int numberOfIncomingBytes = _port.BytesToRead;
                    int inbufferCount = numberOfIncomingBytes - ansLength;
                    byte[] dummyBuffer = new byte[numberOfIncomingBytes];

                    if (inbufferCount >= 0)
                    {
                        var length = await _port.BaseStream.ReadAsync(dummyBuffer, 0, numberOfIncomingBytes, _cancellationToken).ConfigureAwait(false);
                        // Success needs exactly ansLength bytes waiting and all of them read. More
                        // bytes than expected count as a timeout, and they have been consumed.
                        if (inbufferCount == 0 && length == numberOfIncomingBytes)
                        {
                            responseData.AddRange(dummyBuffer.Take(ansLength));
                            timeOutError = false;
                            break;
                        }
                        else
                        {
                            timeOutError = true;
                            break;
                        }
                    }
                    
                    // Checked only after the byte count, so a reply that completes just before the
                    // limit is still accepted.
                    if (timer.ElapsedMilliseconds > SERVERRESPONSE_TIMEOUT_MS)
                    {
                        timeOutError = true;
                        break;
                    }

                    // Task.Delay gets no token here. Cancellation is noticed at the next
                    // ReadAsync, or when the gate is taken for the next command.
                    await SysThr.Task.Delay(5);
                }


                if (LogBytes)
                {
                    try
                    {
                        BM2ByteLogger.Debug("R:" + string.Join(",", responseData.Select(d => d.ToString())));
                    }
                    catch
                    {
                    }
                }

                return (timeOutError, responseData);
            }
            catch (OperationCanceledException opEx)
            {
                BM2ByteLogger.Debug(opEx.Message);
                throw;
            }
            catch (Exception ex)
            {
                BM2ByteLogger.Error(ex);
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Sends one command byte and waits synchronously for one reply byte, returning it as
        /// 0–255, or -1 on a timeout or IO error. It does not take the gate; ConnectToServer holds
        /// it around these calls.
        /// </summary>
        int TransportData(byte datum)
        {
            if (!_port.IsOpen)
            {
                throw new InvalidOperationException("Serial port '" + _port.PortName + "' is not open.");
            }

            // Drops any stale input first, so the byte read next answers this command.
            _port.DiscardInBuffer();

            if (DoLog)
            {
                BM2ByteLogger.Debug($"S {datum}");
            }

            byte[] arrData = { datum };
            _port.Write(arrData, 0, arrData.Length);
            // Stays -1 when the read below throws a timeout or IO exception.
            int res = RESPONSE_TIMEOUT;

            try
            {
                res = _port.ReadByte();
                if (DoLog)
                {
                    BM2ByteLogger.Debug($"R {res}");
                }
            }
            catch (TimeoutException)
            {
                if (DoLog)
                {
                    BM2ByteLogger.Error("Transport byte error");
                }
            }
            catch (IOException)
            {
                if (DoLog)
                {
                    BM2ByteLogger.Error("Transport byte error");
                }
            }
            catch (Exception ex)
            {
                BM2ByteLogger.Error(ex.Message);
                throw;
            }
            

            // Other exceptions are logged and rethrown before this point, so only a real byte or
            // -1 is returned.
            return res;
        }

        /// <summary>
        /// Rotates the running checksum left by one bit and adds the data byte modulo 256. 0x41
        /// rotates to 0x82, and adding 0x10 gives 0x92.
        /// </summary>
        byte UpdateCheckSum(byte checkSum, byte dataByte)
        {
            checkSum = (byte)(((0x7F & checkSum) * 2 + Math.Truncate(checkSum / 128d) + dataByte) % 256d);
            return checkSum;
        }

        #region IDisposable Support
        /// <summary>
        /// Exceptions from closing the port are logged rather than thrown. Repeated calls are
        /// harmless because DisposePort checks for null.
        /// </summary>
        public void Dispose()
        {
            try
            {
                DisposePort();
            }
            catch (Exception ex)
            {
                ErrorLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Closes an open port and disposes it, then clears the field; TransportData and the framed
        /// exchanges cannot run again until ConnectToServer opens a new port.
        /// </summary>
        private void DisposePort()
        {
            if (_port != null)
            {
                if (_port.IsOpen)
                {
                    _port.Close();
                }

                _port.Dispose();
                // Clearing the field is what lets ConnectToServer and repeated Dispose calls skip
                // a port that is already gone.
                _port = null;
            }
        }
        #endregion

        /// <summary>
        /// Builds a new list on every call, so DetectServerAsync sees the devices attached at that
        /// moment.
        /// </summary>
        internal static List<DeviceProperties> GetConnectedServers()
        {
            List<DeviceProperties> servers = [];
            
            // GetUSBDevice fills the list passed by ref with the devices that match the vendor and
            // product IDs; the remaining two arguments are passed through as they are.
            GetUSBDevice(BM2VID, BM2PID, ref servers, true, "BM2");
            
            return servers;
        }
    }
}
