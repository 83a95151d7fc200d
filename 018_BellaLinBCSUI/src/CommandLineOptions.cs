/*
 * Defines the command-line switches the UI accepts, which the CommandLine parser library maps onto
 * these properties by their short and long names. Options that are not given keep the type's
 * default value.
 */
using System.Collections.Generic;
using CommandLine;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI;
         
public class CommandLineOptions
{
    /// <summary>
    /// Stays null when the option is omitted, so callers must handle a missing file path.
    /// </summary>
    [Option('f', "file", Required = false, HelpText = "The full path to the database file.")]
    public string File { get; set; }

    [Option('s', "reset", Required = false, HelpText = "Reset the server and upload new data.")]
    public bool Reset { get; set; }

    [Option('r', "startreading", Required = false, HelpText = "Start reading")]
    public bool StartReading { get; set; }

    [Option('m', "minimize", Required = false, HelpText = "Minimize after start")]
    public bool Minimize { get; set; }

    /// <summary>
    /// The value is parsed into the StartUpTabItem enum and falls back to the enum's default when
    /// the option is absent.
    /// </summary>
    [Option('t', "tabnr")]
    public StartUpTabItem StartUpTabItem { get; set; }

    [Option('c', "autoshutdown", Required = false, HelpText = "Shut down when all results have been processed.")]
    public bool AutoShutDown { get; set; }

    /// <summary>
    /// As a sequence, this option can take several values after a single flag.
    /// </summary>
    [Option('h', "handrecords", Required = false, HelpText = "Upload handrecords to server.")]
    public IEnumerable<string> Handrecords { get; set; }

    [Option('b', "bytelog", Required = false, HelpText = "Enable bytelog.")]
    public bool EnableByteLog { get; set; }

    [Option('l', "loglevel", Required = false, HelpText = "Log level.")]
    public string LogLevel { get; set; }

    [Option('a', "app", Required = false, HelpText = "Show in app")]
    public bool ShowInApp { get; set; }

    /// <summary>
    /// Being nullable, this stays null when the option is omitted, so that case can be told apart
    /// from an explicit false.
    /// </summary>
    [Option('p', "pipe", Required = false, HelpText = "Use Bridgemate Data Connector")]
    public bool? UseDataConnector { get; set; }

    [Option('d', "debug", Required = false, HelpText = "Show the debug tools")]
    public bool ShowDebugTools { get; set; }

    [Option('n', "noservice", Required = false, HelpText = "Do not use the Windows DataConnector service")]
    public bool NoWindowsService { get; set; }

    /// <summary>
    /// Defaults to the enum's default member when not supplied.
    /// </summary>
    [Option('q', "connectwith", Required = false, HelpText = "Connection type for the dataconnector")]
    public DataConnectorConnectionMode ConnectionType { get; set; }

}
