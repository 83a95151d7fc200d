using System.IO;
using System.IO.Ports;

namespace BellaLin.Bridgemate2.Client;

/// <summary>
/// The serial port members Bm2USBService uses. SerialPort has them all; a stand-in device supplies them through
/// <see cref="Bm2USBService.OpenPort"/>.
/// </summary>
public interface IBm2Port : IDisposable
{
    string PortName { get; }
    bool IsOpen { get; }
    bool DtrEnable { get; set; }
    bool RtsEnable { get; set; }
    int BytesToRead { get; }
    Stream BaseStream { get; }
    void Open();
    void Close();
    void DiscardInBuffer();
    void DiscardOutBuffer();
    void Write(byte[] buffer, int offset, int count);
    int ReadByte();
    string ReadExisting();
}

internal class Bm2SerialPort(string portName) : SerialPort(portName), IBm2Port;

public partial class Bm2USBService
{
    /// <summary>Opens the port of the detected server by its name; when null, the serial port is used.</summary>
    public static Func<string, IBm2Port> OpenPort { get; set; }
}
