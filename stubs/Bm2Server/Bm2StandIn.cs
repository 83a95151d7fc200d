// Stands in for the Bridgemate II base station on its USB serial port (010 Bm2USBService opens it through
// Bm2USBService.OpenPort). It answers the byte protocol: single-byte requests (0x00 flush, 0x40/0x80 versions, 0x55 serial
// number, which is read only before the first command packet), command packets [len+0x40][cmd, data][checksum][0xC1] with one
// reply byte per byte sent, and result-byte fetches (0xC2 + i). Every RF command the client sends is answered from the
// station's own state: tables with rounds, pairs, boards, results and their radio status (locked, logged on, attention bit),
// the queue of new-data packets from the tables, the handset firmware uploaded page by page and its broadcast, and the
// station's settings (channel, auto power-off, rounds across groups).
using System.Text;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;

namespace Bm2Server;

public class Bm2StandIn(string portName) : IBm2Port
{
    private sealed class Round { public byte[] Pairs = []; public List<int> Boards = []; public Dictionary<int, byte[]> Results = []; }
    private sealed class Table { public bool Locked, LoggedOn, Attention; public byte Group; public byte[] Settings, FirstNumbers; public SortedDictionary<int, Round> Rounds = []; }

    private readonly Queue<byte> _replies = new();
    private readonly SortedDictionary<(int Section, int Table), Table> _tables = [];
    private readonly List<byte[]> _newData = [];
    private readonly Dictionary<(byte Group, byte Board), byte[]> _handRecords = [];
    private readonly Dictionary<byte, byte[]> _scoreCalculation = [];
    private readonly Dictionary<byte, byte> _pairNumbering = [];
    private readonly Dictionary<((int, int), int Direction), byte[]> _players = [];
    private List<byte> _packet;
    private int _length, _serialIndex;
    private bool _packetSeen, _swallowNext;
    private byte _lastCode;
    private byte[] _result = [];
    private readonly SortedDictionary<(int Page, int Paragraph), byte[]> _firmware = [];
    private (int Page, int Paragraph)? _uploadAt;
    private int _broadcastSent, _broadcastTotal;

    private string SerialNumber { get; set; } = "BM2-STANDIN-0001";
    private byte HardwareVersion { get; set; } = 0x12;
    private byte SoftwareVersion { get; set; } = 0x12;
    private byte[] Firmware { get; set; } = [0x09, 7, 2];
    private byte ChannelByte { get; set; } = 5;
    private byte Battery { get; set; } = 5;
    private byte RegionByte { get; set; } = (byte)ServerInfo.Regions.Europe;
    private byte AutoPowerOff { get; set; }
    private byte ServerSettings { get; set; }

    /// <summary>The firmware pages held once the upload has ended on a whole page (paragraph 31), else none.</summary>
    public int FirmwarePages => _firmware.Count % 32 == 0 ? _firmware.Count / 32 : 0;
    public bool IsBroadcasting => _broadcastSent < _broadcastTotal;

    public string PortName { get; } = portName;
    public bool IsOpen { get; private set; }
    public bool DtrEnable { get; set; }
    public bool RtsEnable { get; set; }
    public int BytesToRead => _replies.Count;
    public Stream BaseStream => new ReplyStream(_replies);

    public void Open() { IsOpen = true; _packetSeen = false; }
    public void Close() => IsOpen = false;
    public void Dispose() => Close();
    public void DiscardInBuffer() => _replies.Clear();
    public void DiscardOutBuffer() { }
    public int ReadByte() => _replies.Count > 0 ? _replies.Dequeue() : throw new TimeoutException();
    public string ReadExisting() { var s = Encoding.Latin1.GetString(_replies.ToArray()); _replies.Clear(); return s; }

    public void Write(byte[] buffer, int offset, int count)
    {
        foreach (var b in buffer.Skip(offset).Take(count))
            if (Receive(b) is byte reply) _replies.Enqueue(reply);
    }

    /// <summary>A table enters a result (contract, result and lead byte): it is stored and a new-data packet is queued.</summary>
    public void EnterResult(int section, int table, int round, int board, byte contract, byte result, byte lead)
    {
        var r = _tables[(section, table)].Rounds[round];
        r.Results[board] = [contract, result, lead];
        _newData.Add([(byte)(table % 256), (byte)(0x30 | table >> 8), (byte)(section - 1), (byte)round, (byte)board, .. r.Pairs, 0, contract, result, lead]);
    }

    /// <summary>The handset of a table is switched on and logs on to the station; it takes any message waiting for it.</summary>
    public void LogOn(int section, int table) => (_tables[(section, table)].LoggedOn, _tables[(section, table)].Attention) = (true, false);

    private byte? Receive(byte b)
    {
        if (_packet != null)
        {
            _packet.Add(b);
            if (_packet.Count <= _length) return (byte)(_packet.Count < _length ? 0x02 : 0x03);
            if (_packet.Count == _length + 1) return _lastCode = b == Checksum(_packet) ? Execute([.. _packet.Take(_length)]) : (byte)0x04;
            _packet = null;
            return _lastCode;
        }
        if (_swallowNext) { _swallowNext = false; return null; }
        switch (b)
        {
            case 0x00: return 0x00;
            case 0x40: return SoftwareVersion;
            case 0x80: return HardwareVersion;
            case 0x55 when !_packetSeen:
                var c = (byte)SerialNumber[_serialIndex++];
                if (_serialIndex == SerialNumber.Length) { _serialIndex = 0; _swallowNext = true; }
                return c;
            case > 0x40 and < 0x80:
                (_packet, _length, _packetSeen) = ([], b - 0x40, true);
                return 0x01;
            case 0xC0 or 0xC1: return _lastCode;
            case >= 0xC2: return b - 0xC2 < _result.Length ? _result[b - 0xC2] : (byte)0;
            default: return null;
        }
    }

    private byte Checksum(List<byte> packet)
    {
        var chk = (byte)(_length + 0x40);
        foreach (var d in packet.Take(_length)) chk = (byte)(((0x7F & chk) * 2 + chk / 128 + d) % 256);
        return (byte)(0x80 | (chk / 64 + chk) & 0x3F);
    }

    private byte Execute(byte[] p)
    {
        _result = [];
        var key = p.Length >= 4 ? (p[1] + 1, (p[2] & 0x0F) << 8 | p[3]) : default;
        _tables.TryGetValue(key, out var table);
        switch (p[0])
        {
            case 5: if (table != null) return 0x09; _tables[key] = new(); return 0x07;
            case 7: return p[1] < _tables.Count && _tables.ElementAt(p[1]).Key is var (s, t) ? Data([(byte)(t % 256), (byte)(t >> 8), (byte)(s - 1)]) : (byte)0x0A;
            case 6 or >= 8 and <= 15 or 19 or 28 or 29 or 30 when table == null: return 0x0A;
            case 8 or 9: table.Locked = p[0] == 9; return 0x07;
            case 10: return Data([(byte)((table.Locked ? 0x40 : 0) | (table.LoggedOn ? 0x20 : 0) | (table.Attention ? 0x10 : 0))]);
            case 6: _tables.Remove(key); _players.Keys.Where(k => k.Item1 == key).ToList().ForEach(k => _players.Remove(k)); return 0x07;
            case 11: (table.LoggedOn, table.Attention) = (false, false); return 0x07;
            case 19: if (!table.LoggedOn) return 0x0F; if (table.Attention) return 0x10; table.Attention = true; return 0x07;
            case 15: foreach (var r in table.Rounds.Keys.Where(r => r >= p[4]).ToList()) table.Rounds.Remove(r); return 0x07;
            case 30 when p.Length == 4: return table.FirstNumbers != null ? Data(table.FirstNumbers) : (byte)0x07;
            case 30: table.FirstNumbers = p[4..]; return 0x07;
            case 12: table.Settings = p[5..]; return 0x07;
            case 13: return table.Settings != null ? Data(table.Settings) : (byte)0x0A;
            case 29 when p.Length == 4: return _players.TryGetValue((key, p[2] >> 4), out var player) ? Data(player) : (byte)0x07;
            case 29: _players[(key, p[2] >> 4)] = p[4..]; return 0x07;
            case 21: if (p.Length == 2) return _scoreCalculation.TryGetValue(p[1], out var calc) ? Data(calc) : (byte)0x0E;
                _scoreCalculation[p[1]] = p[2..]; return 0x07;
            case 27: if (p.Length == 2) return Data([_pairNumbering.GetValueOrDefault(p[1])]);
                _pairNumbering[p[1]] = p[2]; return 0x07;
            case 23: if (p.Length == 3) _handRecords.Remove((p[1], p[2])); else _handRecords[(p[1], p[2])] = p[3..]; return 0x07;
            case 24 when p.Length == 3: return _handRecords.TryGetValue((p[1], p[2]), out var deal) ? Data(deal) : (byte)0x0E;
            case 24:
                var map = new byte[16];
                foreach (var (group, board) in _handRecords.Keys.Where(k => k.Group == p[1])) map[board / 8] |= (byte)(1 << board % 8);
                return Data(map);
            case 28: if (p.Length == 5) table.Group = p[4]; return p.Length == 5 ? (byte)0x07 : Data([table.Group]);
            case 14: if (table.Rounds.ContainsKey(p[4])) return 0x0B;
                table.Rounds[p[4]] = new Round { Pairs = p[5..8], Boards = [.. p[9..].Select(b => (int)b)] };
                return 0x07;
            case 0: return Data(Firmware);
            case 1 or 3: foreach (var entry in _tables.Values) (entry.LoggedOn, entry.Attention) = (false, false); if (p[0] == 3) _uploadAt = null; return 0x07;
            case 2: _newData.Clear(); return 0x07;
            case 25: return UploadFirmware(p[1], p[2], p[3..]);
            case 26 when p.Length == 1:
                if (IsBroadcasting) _broadcastSent++;
                return Data([(byte)(IsBroadcasting ? 1 : 0), (byte)(_broadcastTotal == 0 ? 0 : _broadcastSent * 255 / _broadcastTotal)]);
            case 26 when p[1] == 0: _broadcastSent = _broadcastTotal; return 0x07;
            case 26:
                if (IsBroadcasting) return 0x18;
                if (FirmwarePages == 0) return 0x17;
                (_broadcastSent, _broadcastTotal) = (0, FirmwarePages * p[1]);
                return 0x07;
            case 31 when p.Length == 1: return Data([AutoPowerOff]);
            case 31: AutoPowerOff = p[1]; return 0x07;
            case 32 when p.Length == 1: return Data([ServerSettings]);
            case 32: ServerSettings = p[1]; return 0x07;
            case 18: return Data([Battery]);
            case 4: return _newData.Count == 0 ? (byte)0x07 : Data(_newData[0]);
            case 22: if (_newData.Count == 0) return 0x14; _newData.RemoveAt(0); return 0x07;
            case 20 when p.Length == 1: return Data([ChannelByte, RegionByte]);
            case 20: (ChannelByte, RegionByte) = (p[1], p[2]); return 0x07;
            case 16: return ReadScores(p[3] + 1, (p[2] & 0x0F) << 8 | p[1], p[4], p[2] >> 4);
            case 17:
                if (table == null) return 0x0A;
                if (!table.Rounds.TryGetValue(p[4], out var round)) return 0x0D;
                if (!round.Boards.Contains(p[5])) return 0x0E;
                if (p.Length == 6) round.Results.Remove(p[5]); else round.Results[p[5]] = p[6..9];
                return 0x07;
            default: return 0x06;
        }
    }

    /// <summary>Paragraphs come in order: an upload starts at paragraph 0 and a page is whole at paragraph 31; a later page may follow it.</summary>
    private byte UploadFirmware(int page, int paragraph, byte[] data)
    {
        if (IsBroadcasting) return 0x18;
        var next = _uploadAt is (int p, int i) ? (page == p && paragraph == i + 1) || (i == 31 && paragraph == 0 && page > p) : paragraph == 0;
        if (!next || data.Length != 48) return 0x19;
        if (_uploadAt == null) _firmware.Clear();
        _firmware[(page, paragraph)] = data;
        _uploadAt = (page, paragraph);
        return 0x07;
    }

    private byte ReadScores(int section, int table, int roundNumber, int block)
    {
        if (!_tables.TryGetValue((section, table), out var t)) return 0x0A;
        if (!t.Rounds.TryGetValue(roundNumber, out var round)) return 0x0D;
        if (round.Boards.Count == 0) return 0x07;
        var data = new List<byte>([.. round.Pairs, (byte)roundNumber]);
        foreach (var board in round.Boards.Skip(8 * block).Take(8))
            data.AddRange(round.Results.TryGetValue(board, out var r) ? [(byte)(board | 0x80), .. r] : [(byte)board]);
        return Data([.. data]);
    }

    private byte Data(byte[] data) { _result = data; return (byte)(0x40 + data.Length); }

    private sealed class ReplyStream(Queue<byte> replies) : Stream
    {
        public override int Read(byte[] buffer, int offset, int count)
        {
            var n = 0;
            while (n < count && replies.Count > 0) buffer[offset + n++] = replies.Dequeue();
            return n;
        }
        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }
}
