/*
 * Builds Bridgemate 2 server command frames as byte arrays, with the RfCommands value in the first
 * byte followed by optional addressing and payload bytes. The addressed overloads layer on one
 * another. The pair and settings variants build their payload and then delegate to the
 * section/table overload, which writes the command, section, high table and low table bytes from
 * BasSession.ConvertLijnTafelToServerEntryBits before the payload. The direction variant also
 * folds the player direction into the high table byte.
 */
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

#nullable enable

namespace BellaLin.Bridgemate2.Client {
    internal static class RfCommand {
        /// <summary>
        /// With no payload, the frame is the single command byte.
        /// </summary>
        internal static byte[] BytesFor(RfCommands command, IEnumerable<byte>? payload = null) {
            var bytes = new List<byte>();
            bytes.Add((byte)command);
            if(payload != null)
                bytes.AddRange(payload);
            return bytes.ToArray();
        }

        internal static byte[] BytesFor(RfCommands command, byte payload) {
            return new List<byte>() { (byte)command, payload }.ToArray();
        }

        /// <summary>
        /// The frame is a 4-byte header (command, section, high table, low table) followed by the
        /// payload, if any.
        /// </summary>
        internal static byte[] BytesFor(RfCommands command, int sectionNumber, int tableNumber, IEnumerable<byte>? payload = null) {
            var bytes = new List<byte>();

            var c = GetTableInSectionBytes(command, sectionNumber, tableNumber);
            bytes.AddRange(c);
            if(payload != null)
                bytes.AddRange(payload);

            return bytes.ToArray();
        }

        /// <summary>
        /// The three pair bytes go in the order North_South, West_East, NSWE, directly after the
        /// table header and before any extra payload.
        /// </summary>
        internal static byte[] BytesFor(RfCommands command, int sectionNumber, int tableNumber, int northSouth, int eastWest, IEnumerable<byte>? payload = null) {
            var ns_ew = BasSession.ConvertPaarNZOWToServerPaarBits(northSouth, eastWest);
            var ns_ew_bytes = new [] { ns_ew.North_South, ns_ew.West_East, ns_ew.NSWE };

            if(payload != null)
                ns_ew_bytes = Enumerable.Concat(ns_ew_bytes, payload).ToArray();

            return BytesFor(command, sectionNumber, tableNumber, ns_ew_bytes);
        }

        /// <summary>
        /// Same layout as the section/table overload, except that the direction sits in the upper
        /// nibble of the high table byte.
        /// </summary>
        internal static byte[] BytesFor(RfCommands command, int sectionNumber, int tableNumber, BasSession.Bridgemate2PlayerDirection direction, IEnumerable<byte>? payload = null) {
            var bytes = new List<byte>(); 

            var c = GetTableInSectionBytes(command, sectionNumber, tableNumber, direction);
            bytes.AddRange(c);
            if(payload != null)
                bytes.AddRange(payload);        

            return bytes.ToArray();
        }

        internal static byte[] BytesFor(RfCommands command, int sectionNumber, int tableNumber, byte payload) {
            return BytesFor(command, sectionNumber, tableNumber, new [] { payload });
        }

        /// <summary>
        /// A leading zero byte is inserted before the settings block. The wait-for-new-round and
        /// team-IMP flags are always passed as false here.
        /// </summary>
        internal static byte[] BytesFor(RfCommands command, int sectionNumber, int tableNumber, IBridgemate2Settings settings, bool reset) {
            var otherSettings = BasSession.MaakByteArrayVoorSpecificSettings(resetBM2: reset, waitForNewRoundInfo: false, hasTeamImpScoring: false, settings);
            otherSettings.Insert(0, 0);
            return BytesFor(command, sectionNumber, tableNumber, otherSettings.ToArray());
        }

        /// <summary>
        /// Requires exactly 10 settings bytes and prepends a zero, so the payload is 11 bytes and
        /// the whole frame is 15 bytes. Any other count throws ArgumentException before anything is
        /// built.
        /// </summary>
        internal static byte[] SettingsBytesFor(RfCommands command, int sectionNumber, int tableNumber, IEnumerable<byte> settings) {
            var set = settings.ToList();
            if(set.Count() != 10)
                throw new System.ArgumentException($"Exactly 10 settings bytes must be passed, but there are {set.Count()}.");
            set.Insert(0, 0);
            return BytesFor(command, sectionNumber, tableNumber, set);
        }

        static byte[] GetTableInSectionBytes(RfCommands command, int sectionNumber, int tableNumber, BasSession.Bridgemate2PlayerDirection? direction = null) {
            var c = BasSession.ConvertLijnTafelToServerEntryBits(sectionNumber, tableNumber);
            if(direction != null) {
                // The direction value is shifted left by four bits and ORed into the table byte.
                // For example, a direction whose numeric value is 2 adds 0x20 and leaves the low
                // nibble untouched.
                c.HighTable |= (byte)((int)direction.Value << 4);
            }
            return new byte[] { (byte)command, c.Section, c.HighTable, c.LowTable };
        }

        /// <summary>
        /// Each value fits in one byte and is sent as the first byte of a frame. The codes run
        /// consecutively from 0 to 32, plus one separate code, 0xC2.
        /// </summary>
        public enum RfCommands : byte {
            FIRMWARE = 0,
            FORCERESTART = 1,
            DELETENEWBUFFER = 2,
            RESET = 3,
            GETNEWDATA = 4,
            ADDBRIDGEMATE = 5,
            REMOVEFROMSERVER = 6,
            GETBRIDGEMATELIST = 7,
            MAKEBRIDGEMATEOPERATIONAL = 8,
            LOCKBRIDGEMATE = 9,
            GETRFSTATUS = 10,
            LOGOFFBRIDGEMATE = 11,
            SETSPECIFICSETTINGS = 12,
            GETSPECIFICSETTINGS = 13,
            ADDROUNDTOBRIDGEMATEINSERVER = 14,
            DELETEROUNDSFROMBRIDGEMATE = 15,
            READSCOREDATA = 16,
            ADDORERASEBOARDRESULT = 17,
            BATTERYSTATUS = 18,
            ACTIVATEMESSAGEATTENTIONBIT = 19,
            CHANNELSELECTION = 20,
            SCORECALCULATION = 21,
            CONFIRMNEWBUFFERVALUE = 22,
            ADDORERASEHANDRECORD = 23,
            READHANDRECORD = 24,
            UPLOADBM2FIRMWARE = 25,
            BROADCASTBM2FIRMWARE = 26,
            PAIRNUMBERINGINSECTION = 27,
            TABLEGROUPNUMBER = 28,
            PLAYERNUMBERSNAMES = 29,
            FIRSTPAIRPLAYERNUMBERS = 30,
            AUTOPOWEROFF = 31,
            SERVERSETTINGS = 32,
            COMMAND_CHECKSUMPREVIOUSRESULT = 0xC2,
        }
    }
}
