/*
 * Handles Bridgemate 2 firmware from file to broadcast. UnpackFirmwareFile first decodes an
 * encoded file and then splits it into BM2ProgramInfo records of paged 48-byte paragraphs.
 * UploadFirmwareToServer sends one such record to the server paragraph by paragraph.
 * StartTransmitFirmware then starts a server broadcast and arms a one-shot timer, and
 * CheckTransmission polls the broadcast status, reports progress and re-arms the timer while
 * transmission is flagged active. Three flags shared by these methods back IsActive and
 * IsUploadComplete, and Reset clears them. Failures are logged to both loggers and come back as
 * false or an empty list, not as exceptions.
 */
using System.Timers;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Bridgemate2.Client.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BM3Infrastructure.Extensions;

using FirmwareToUpdate = System.Collections.Generic.List<BellaLin.Bridgemate2.Client.FirmwareUpdater.BM2ProgramInfo>;
using TransmissionProgress = System.IProgress<(bool TransmissionInProgress, bool Error, int Progress)>;
using TaskBool = System.Threading.Tasks.Task<bool>;

namespace BellaLin.Bridgemate2.Client {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Diagnostics.CodeAnalysis;

#nullable enable

    public class FirmwareUpdater: IDisposable  {
        static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
        static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
        /// <summary>
        /// Errors are written to both the debug log and the error log through this composite.
        /// </summary>
        static readonly ILoggingService CompositeErrorLogger = new CompositeLogger(new[] { DebugLogger, ErrorLogger });


        public const int IrrelevantProgress = -1;
        /// <summary>
        /// Polling timer for broadcast status, started by StartTransmitFirmware and stopped by
        /// StopTransmitFirmware or Dispose.
        /// </summary>
        readonly System.Timers.Timer _transmissionCheckTimer;
        /// <summary>
        /// Progress sink used by the timer callback. It stays null until StartTransmitFirmware
        /// stores one, and a second start call while already transmitting does not replace it.
        /// </summary>
        TransmissionProgress? _transmissionProgress;

        /// <summary>
        /// Set for the duration of UploadFirmwareToServer and cleared in its finally block.
        /// </summary>
        bool _uploadInProgress;
        /// <summary>
        /// True only after every paragraph of a program has been accepted by the server.
        /// </summary>
        bool _firmwareUploaded;
        /// <summary>
        /// Set only after the server confirms a broadcast start. While it is true,
        /// CheckTransmission keeps re-arming the timer.
        /// </summary>
        bool _transmissionInProgress;

        readonly Bm2USBService _service;
        
        /// <summary>
        /// Only allow instantiation by Bm2USBService
        /// </summary>
        /// <param name="bm2USBService"></param>
        internal FirmwareUpdater(Bm2USBService bm2USBService) {
            _service = bm2USBService ?? throw new ArgumentNullException(nameof(bm2USBService));
            // AutoReset is false, so each Start yields exactly one Elapsed event. The next poll is
            // scheduled only after the previous status reply has been handled, and polls cannot
            // overlap.
            _transmissionCheckTimer = new System.Timers.Timer(interval: 1000) { AutoReset = false };
            _transmissionCheckTimer.Elapsed += CheckTransmission;
            Reset();
        }

        /// <summary>
        /// Only the timer is released here. A broadcast already running on the server is not
        /// stopped by Dispose.
        /// </summary>
        public void Dispose() {
            if(_transmissionCheckTimer != null) {
                _transmissionCheckTimer.Stop();
                // The handler is detached before disposal, so an Elapsed event raised afterwards
                // does not reach CheckTransmission.
                _transmissionCheckTimer.Elapsed -= CheckTransmission;
                _transmissionCheckTimer.Dispose();
            }        
        }
        
        public void Reset() {
            DebugLogger.Debug("Enter Reset");
            _transmissionInProgress = false;
            _uploadInProgress = false;
            _firmwareUploaded = false;
        }

        public bool IsActive => _transmissionInProgress || _uploadInProgress;
        public bool IsUploadComplete => _firmwareUploaded;

        /// <summary>
        /// Returns true at once when no transmission is flagged. Otherwise it asks the server to
        /// stop, and any reply other than COMMANDEXECUTED is logged and returns false.
        /// </summary>
        public async TaskBool StopTransmitFirmware() {
            DebugLogger.Debug("Enter StopTransmitFirmware");
            try {
                if(!_transmissionInProgress) {
                    return true;
                }
                var response = await _service.StopBroadcastBM2FirmwareAsync();
                if(response.Result != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED)
                    throw new Exception($"An error occurred while stopping transmission of the Bridgemate 2 firmware from the server: {response.Result}");
                return true;
            } catch(Exception e) {
                CompositeErrorLogger.Error(e);
                return false;
            } finally {
                // This finally block runs on every path, including the early return and a refused
                // stop, so polling always ends and the flag is always cleared.
                _transmissionCheckTimer?.Stop();
                _transmissionInProgress = false;
            }
        }

        public async TaskBool StartTransmitFirmware(bool once, TransmissionProgress progress) {
            DebugLogger.Debug("Enter StartTransmitFirmware");
            try {
                // When a broadcast is already running, this method reports progress 0 to the new
                // sink and returns true without issuing a second server start.
                if(_transmissionInProgress) {
                    progress.Report((TransmissionInProgress: true, Error: false, Progress: 0));
                    return true;
                }
                _transmissionProgress = progress;
                var response = await _service.StartBroadcastBM2FirmwareAsync(once ? 2 : 25);
                if(response.Result != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED)
                    throw new Exception("Starting transmision of the firmare failed");
                // The flag and the timer are set only after the server confirms the start. A
                // failed start leaves polling off, but the new sink has already been stored at
                // that point.
                _transmissionInProgress = true;
                _transmissionCheckTimer?.Start();
                return true;
            } catch(Exception e) {
                CompositeErrorLogger.Error(e);
                return false;
            }
        }

        /// <summary>
        /// One program unpacked from a firmware file. HasPageNumber marks which page numbers occur,
        /// Pages maps (page, paragraph) to 48-byte blocks with 32 paragraphs per page, HighestPage
        /// is the last page number read, and TotalPages is the page count.
        /// </summary>
        public class BM2ProgramInfo {
            public int VersionIndex;

            public bool[]? HasPageNumber;

            public int HighestPage;
            public int TotalPages;

            public string? Description;
            public string? FWversion;
            public string? HWversion;

            public Dictionary<(int, int), byte[]>? Pages;
        }

        /// <summary>
        /// Resets the server, waits one second, then sends every paragraph of every marked page in
        /// ascending page order from 0 to HighestPage. The first reply other than COMMANDEXECUTED
        /// aborts the upload and returns false.
        /// </summary>
        public async TaskBool UploadFirmwareToServer(BM2ProgramInfo programInfo, TransmissionProgress progress) {
            DebugLogger.Debug("Enter UploadFirmwareToServer");
            try {
                _firmwareUploaded = false;
                _uploadInProgress = true;
                var response = await _service.ResetServer2Async("UploadFirmwareToServer");
                if(response.Result != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED)
                    throw new Exception($"Reset of server before firmware uploadd failed: '{response.Result}'");
                await Task.Delay(1000); // wait a second before uploading the new firmware
                double maxProgress = programInfo.TotalPages * 48;
                var numberOfPages = 0;

                for(int pageNumber=0; pageNumber <= programInfo.HighestPage; pageNumber++) {
                    // Page numbers not marked in the file are skipped. The null-forgiving
                    // operators rely on BreakUpDecodedFirmware always allocating HasPageNumber and
                    // Pages.
                    if(programInfo.HasPageNumber![pageNumber]) {
                        numberOfPages++;
                        for(int paragraph = 0; paragraph < 32; paragraph++) {
                            // A missing paragraph raises KeyNotFoundException, which is caught
                            // below and turns into a false result.
                            byte[] singleParagraph = programInfo.Pages![(pageNumber, paragraph)];

                            response = await _service.AddBM2FirmwareToServerAsync(pageNumber, paragraph, singleParagraph);
                            if(response.Result != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED)
                                throw new Exception($"Upload of firmware to server failed: '{response.Result}'");
                            // Worked example with TotalPages 2, so maxProgress is 96. On the first
                            // page, paragraph 0 gives (48+0)/96*100 = 50. On the second page,
                            // paragraph 31 gives (96+31)/96*100 ≈ 132, which Math.Min caps at 100.
                            var uploadProgress = Math.Min(100, (numberOfPages * 48 + paragraph) / maxProgress * 100);
                            progress.Report((TransmissionInProgress: true, Error: false, Progress: (int)uploadProgress));
                        }
                    }
                }
                // Reached only when every paragraph succeeded. The finally block clears
                // _uploadInProgress on success and on failure alike.
                _firmwareUploaded = true;
                return true;
            } catch(Exception e) {
                CompositeErrorLogger.Error(e);
                return false;
            } finally {
                _uploadInProgress = false;
            }
        }


        /// <summary>
        /// Any exception during decoding or parsing, such as reading past the end of a truncated
        /// file, yields an empty list, so a count of zero signals failure to the caller.
        /// </summary>
        public List<BM2ProgramInfo> UnpackFirmwareFile(byte[] encryptedFirmware) {
            DebugLogger.Debug("Enter UnpackFirmwareFile");
            try {
                var firmware = DecodeFirmwareFile(encryptedFirmware);
                return BreakUpDecodedFirmware(firmware);
            } catch(Exception e) {
                CompositeErrorLogger.Error(e);
                return new FirmwareToUpdate();
            }
        }

        /// <summary>
        /// The output is two bytes shorter than the input. Input bytes 0 and 1 seed two state
        /// bytes, carry starts at 1, and each following input byte is XORed with a key byte derived
        /// from the rotating state. Input shorter than two bytes throws when the result array is
        /// allocated.
        /// </summary>
        private byte[] DecodeFirmwareFile(byte[] encryptedFirmware) {
            var len = encryptedFirmware.Length;
            var result = new byte[len - 2];
            var state1 = encryptedFirmware[0];
            var state2 = encryptedFirmware[1];
            byte carry = 1;
            // The index runs from 3 through len and reads index-1, so input bytes 2 to len-1 land
            // in output positions 0 to len-3.
            for(int index = 3; index <= len; index++) {
                byte temp = carry;
                carry = state1;
                state1 = state2;
                state2 = temp;
                // Math.Floor(carry / 4.0) equals carry shifted right by 2, and (state2 & 3) * 64
                // moves the low two bits of state2 into the top two bits; the byte cast keeps the
                // low 8 bits.
                temp = (byte)(Math.Floor(carry / 4.0) + (state2 & 3) * 64);
                // C# precedence makes this state2 ^ temp ^ (state2 * 2 + (carry >> 7)). The state2
                // values on the right are the ones from before this assignment.
                state2 = (byte)((state2 ^ temp ^ state2 * 2 + (int)Math.Floor(carry / 128.0)) % 256);
                result[index - 3] = (byte)(encryptedFirmware[index - 1] ^ state2);
            }
            return result;
        }


        /*   Beschrijving van het decodeertabel:
        Byte nr.          Beschrijving
        0             lengte titel
        1             e1
        :             titel ASCII formaat
        e1            lengte firmware-versienummer
        e1+1          e1+2
        :             firmware-versienummer ASCII formaat
        e2            lengte compatibele hardware-versienummer
        e2+1          e2+2
        :             hardware-versienummer ASCII formaat
        lengte hardware-versienummer * 0
        h               FirmwarePage = h
        h+1             FirmwarePage+1
        h+2             FirmwarePage+2
        :               Firmware Paginagrootte 
        :               "Het firmwarebestand: 512 x 3 bytes = 1536 bytes per pagina"
        Laatste pagina FirmwarePage = FF 
        */
        private FirmwareToUpdate BreakUpDecodedFirmware(byte[] decodedFirmware) {
            // Parses consecutive program records, each ended by a 0xFF page marker, into one
            // BM2ProgramInfo per record with VersionIndex counting from 0. It keeps going while
            // bytes remain after that marker.
            List<BM2ProgramInfo> FirmwareToUpdate = new List<BM2ProgramInfo>();
            // Starting at -1 makes the increment at the top of each record land on index 0 the
            // first time, and on the byte after the previous 0xFF each time after that.
            var byteIndex = -1;
            var versionIndex = -1;
            var totalBytes = decodedFirmware.Length;
            do {
                versionIndex++;

                var programInfo = new BM2ProgramInfo() {
                    VersionIndex = versionIndex,
                    HasPageNumber = new bool[255],
                    Pages = new Dictionary<(int page, int paragraph), byte[]>()
                };
                FirmwareToUpdate.Add(programInfo);

                // Title
                byteIndex++;
                byte numBytes = decodedFirmware[byteIndex];
                var bytes = decodedFirmware.SubArray(byteIndex + 1, numBytes);
                // The title maps each byte straight to a char, while the version strings below use
                // ASCII decoding, which turns bytes above 127 into '?'.
                var str = new string(bytes.Select(bte => (char)bte).ToArray());
                programInfo.Description = str;
                byteIndex += numBytes + 1;

                // Firmware versienummer
                numBytes = decodedFirmware[byteIndex];
                bytes = decodedFirmware.SubArray(byteIndex + 1, numBytes);
                programInfo.FWversion = Encoding.ASCII.GetString(bytes);
                byteIndex += numBytes + 1;

                // Hardware versienummer
                List<string> HWversions = new List<string>();
                // Hardware versions are length-prefixed strings repeated until a zero length byte
                // follows. At least one entry is always read, and all entries are joined with ",
                // ".
                do {
                    numBytes = decodedFirmware[byteIndex];
                    bytes = decodedFirmware.SubArray(byteIndex + 1, numBytes);
                    HWversions.Add(Encoding.ASCII.GetString(bytes));
                    byteIndex += numBytes + 1;
                } while(decodedFirmware[byteIndex] > 0);
                programInfo.HWversion = string.Join(", ", HWversions);

                // Firmware pages
                byteIndex++;
                int FirmwarePage;
                do {
                    // Each page is one page-number byte followed by 512 * 3 = 1536 data bytes,
                    // which split into 32 paragraphs of 48 bytes, the same 32 that the upload
                    // sends per page.
                    FirmwarePage = decodedFirmware[byteIndex];
                    programInfo.HasPageNumber[FirmwarePage] = true;
                    programInfo.TotalPages++;
                    var paragraph = -1;
                    byteIndex++;
                    for(int i = 0; i < 512 * 3; i++) {
                        // Example: i = 100 gives paragraph 100 / 48 = 2 and offset 100 % 48 = 4.
                        var newParagraph = i / 48;
                        if(newParagraph > paragraph) {
                            paragraph = newParagraph;
                            // Dictionary.Add throws if a page number repeats within one program,
                            // and that aborts the whole unpacking.
                            programInfo.Pages.Add((FirmwarePage, paragraph), new byte[48]);
                        }
                        programInfo.Pages[(FirmwarePage, paragraph)][i % 48] = decodedFirmware[byteIndex + i];
                    }
                    byteIndex += 512 * 3;
                } while(decodedFirmware[byteIndex] < 0xFF);
                // This is the number of the last page read, and UploadFirmwareToServer uses it as
                // its upper loop bound.
                programInfo.HighestPage = FirmwarePage;
            } while(byteIndex < totalBytes - 1);

            return FirmwareToUpdate;
        }


        /// <summary>
        /// This timer handler polls broadcast status once per arm. An empty reply only re-arms the
        /// timer. A first status byte of 0 means the broadcast is disabled, so the handler reports
        /// an error and stops polling. Otherwise the second byte is scaled to a percentage and
        /// polling continues.
        /// </summary>
        private async void CheckTransmission(object sender, ElapsedEventArgs e) {
            try {                
                var response = await _service.GetStatusOfBroadcastBM2FirmwareAsync();
                if(response.NumberOfResponseBytes == 0) {
                    ContinueCheckingTransmission();
                    return;
                }
                // byte0 = 0: disabled
                // byte1: progress of the upgrade (0..255)
                if(response.ResultArray[0] == 0) {
                    _transmissionInProgress = false;
                    _transmissionProgress!.Report((TransmissionInProgress: false, Error: true, Progress: 0));
                } else {
                    // Scales 0..255 to 0..100 and truncates, so 128 gives 128/255*100 ≈ 50.2,
                    // reported as 50.
                    var progress = (int)(response.ResultArray[1] / 255.0 * 100.0);
                    _transmissionProgress!.Report((TransmissionInProgress: true, Error: false, Progress: progress));
                    ContinueCheckingTransmission();
                }
            } catch(Exception ex) {
                // The catch is needed because an exception escaping an async void handler cannot
                // be observed by any caller. A failed poll ends transmission and reports an error.
                CompositeErrorLogger.Error(ex);
                _transmissionInProgress = false;
                _transmissionProgress!.Report((TransmissionInProgress: false, Error: true, Progress: 0));
            }
        }

        /// <summary>
        /// The timer is re-armed only while the flag is set, so a stop call ends polling after at
        /// most the check that is already running.
        /// </summary>
        private void ContinueCheckingTransmission() {
            if(_transmissionInProgress){
                _transmissionCheckTimer.Start();
            }
        }
    }
}
