/*
 * Sends a TD call to client pagers over a serial port and then does the base Pager launch
 * bookkeeping. LaunchCall selects the clients assigned to the section and sends each one a framed
 * message built by SendMessageToPager. That frame is 0x19, 'R', the UTF-8 client Id, 0x8A, the
 * UTF-8 text and 0x18. The port is opened for each message and closed again in a finally block.
 * Dispose releases the port only once.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.BCS.Net.Application.Net.Pagers
{
  public class BridgemateUSBPager : Pager, IDisposable
  {
    public const int BMPagerPID2 = 0x7523;
    public const int BMPagerVID2 = 0x1A86;
    public const int BMPagerVID1 = 0x2764;
    public const int BMPagerPID1 = 0x4877;

    public const string BMPagerAlternativeDeviceEnum = "FTDIBUS";
    public const string DefaultId = "0000011";

    /// <summary>
    /// Starts with one client that has DefaultId, and PagerManager may replace it with its own
    /// shared set.
    /// </summary>
    public HashSet<Pager> ClientPagers { get; set; }

    private readonly SerialPort _port;
    private readonly int _delayAfterLaunch;
    private const byte StartOfMessage = 0x19;
    private const byte CapitalR = 0x52;
    private const byte EndOfMessage = 0x18;
    private const byte ControlByte = 0x8A;

    public const int MinimumPagerId = 8;
    public const int MaximumPagerId = 0x1FFFFF;

    public BridgemateUSBPager(string id, string portName, int delayAfterLaunch)
      : base(id)
    {
      _port = new SerialPort(portName);
      _delayAfterLaunch = delayAfterLaunch;
      ClientPagers = new() { new Pager(DefaultId) };
    }

    private bool _isDisposing;
    public void Dispose()
    {
      // A repeated Dispose call returns at once instead of disposing the port again.
      if (_isDisposing) return;
      _isDisposing = true;
      _port.Dispose();
    }
    public override bool LaunchCall(string sectionLetters, int tableNumber, int roundNumber)
    {
      var relevantPagers = ClientPagers.Where(client => client.IsAssignedFor(sectionLetters)).ToList();
      DebugLogger.Debug($"{relevantPagers.Count} will be launched: {string.Join(", ", relevantPagers.Select(pager => pager.Id))}");
      // With no assigned client, nothing is sent and the base bookkeeping is skipped, so no launch
      // is recorded.
      if (!relevantPagers.Any()) return false;

      foreach (var pager in relevantPagers)
      {
        // The client's Id is used as the address. The text holds the section, table and current
        // time, but not the round.
        SendMessageToPager(pager.Id, $"TD call at Table {sectionLetters}{tableNumber} ({DateTime.Now.ToShortTimeString()})");
      }

      // The messages have already gone out at this point. The base then records the launch and
      // raises PagerLaunched, and it returns false if it holds the same launch already.
      return base.LaunchCall(sectionLetters, tableNumber, roundNumber);
    }
    /// <summary>
    /// Returns whatever the device sent back within the delay. If anything in the try block throws,
    /// the exception is logged and its message is returned instead.
    /// </summary>
    protected virtual string SendMessageToPager(string address, string message)
    {
      var method = MethodBase.GetCurrentMethod();
      DebugLogger.Debug($"Enter {method?.Name}:pager id: {Id}, {nameof(address)}: {address}, {nameof(message)}: '{message}'");
      try
      {
        var addressBytes = Encoding.UTF8.GetBytes(address);
        var messageBytes = Encoding.UTF8.GetBytes(message);
        var executeCallCommand = new List<byte>
        {
          StartOfMessage,
          CapitalR
        };
        executeCallCommand.AddRange(addressBytes);
        executeCallCommand.Add(ControlByte);
        executeCallCommand.AddRange(messageBytes);
        executeCallCommand.Add(EndOfMessage);

        byte[] toSend = executeCallCommand.ToArray();
        // The finally block closes the port after every message, so each call has to reopen it.
        if (!_port.IsOpen)
          _port.Open();
        _port.Write(toSend, 0, toSend.Length);
        // Waits the configured time so the device's reply is buffered before ReadExisting takes
        // it.
        Thread.Sleep(_delayAfterLaunch);
        return _port.ReadExisting();
      }
      catch (Exception ex)
      {
        DebugLogger.Error(ex);
        return ex.Message;
      }
      finally
      {
        _port.Close();
      }
    }
  }
}
