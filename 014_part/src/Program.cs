using System;
using System.Diagnostics;

class Program
{
  static void Main(string[] args)
  {
    killDataConnector();
  }

  static internal void killDataConnector()
  {
    Process[] processesByName = Process.GetProcessesByName("BellaLin.Bridgemate.DataConnectorService");

    foreach (Process process in processesByName)
    {
      try
      {
        Console.WriteLine("BellaLin.Bridgemate.DataConnectorService already running, stopping...");
        process.Kill();
      }
      catch
      {
        // Smother
      }
    }
  }
}
