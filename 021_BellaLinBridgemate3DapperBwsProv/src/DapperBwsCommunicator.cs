/*
 * Part of a partial class that reads and writes a Bridgemate BWS database through Dapper, serving
 * the reader, writer, table-management and event interfaces it declares. This part holds the
 * shared fields and constants, the constructor and the code conversions used between BWS records
 * and DTOs. The constructor checks its dependencies and prepares the database only when a path is
 * given. The remaining static and instance helpers translate scoring types and seat directions in
 * both directions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;
using Dapper;

using File = System.IO.File;
using FileNotFoundException = System.IO.FileNotFoundException;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement

{
    private readonly Bm2ToBm3Converter _converter;
    private readonly IScoreSettings _scoreSettings;
    private readonly Func<bool> _useExternalPlayerData;
    private readonly Func<string> _getExternalPlayerDataFilePath;
    private readonly IExternalPlayerDataCommunication _externalPlayerDataCommunicator;
    private string _dbFullPath;
    private bool _hasSettingsRecordForAllSections = false;
    public const int MinimumCombiTableNumber = 3501;
    public const string DefaultSesssionName = "Default session";

    // make sure the names of the database types conform to ADO.NET
    public const string dbBit = "bit";
    public const string dbText = "text";
    public const string dbSmallInt = "smallint";
    public const string dbInteger = "integer";
    public const string dbDateTime = "datetime";
    public const string BwsTemplatePath = "template.bws";
    public const string Bridgemate3SettingsPrefix = "BM3";

    private bool _isInitialized = false;
    private List<Tables> _tables;
    protected bool SkipUpdateReportingDelay;

    private readonly Stopwatch _updateStopwatch = new();

    private int _numberOfGetUpdatedTablesCycles;
    private List<RoundData> _seatings;
    private bool hasSwapped;


    private List<Handrecord> _objectHandrecords;
    private List<HandEvaluation> _objectHandEvaluations;
    private int _failedChecksumWritings = 1;

    /// <summary>
    /// The external player data communicator is built first, from the path delegate alone. A null
    /// scoreSettings or converter throws ArgumentNullException. A null or whitespace path leaves
    /// _dbFullPath empty and skips InitializeDatabase entirely. The two player-data delegates are
    /// assigned only after InitializeDatabase has returned.
    /// </summary>
    public DapperBwsCommunicator(
        Bm2ToBm3Converter converter,
        string dbFullPath,
        IScoreSettings scoreSettings,
        Func<bool> useExternalPlayerData,
        Func<string> getExternalPlayerDataFilePath)
    {
        _externalPlayerDataCommunicator = new ExternalPlayerDataBaseCommunicator(getExternalPlayerDataFilePath);
        _scoreSettings = scoreSettings ?? throw new ArgumentNullException(nameof(scoreSettings));
        _converter = converter ?? throw new ArgumentNullException(nameof(converter));
        if (dbFullPath.IsNullOrWhiteSpace())
            _dbFullPath = string.Empty;
        else
            InitializeDatabase(dbFullPath, false);
        _useExternalPlayerData = useExternalPlayerData;
        _getExternalPlayerDataFilePath = getExternalPlayerDataFilePath;
    }

    /// <summary>
    /// Any value not listed, including NotSet, falls back to 10, the same code as Pairs. Teams goes
    /// out as 51 rather than 40, 60 or 70.
    /// </summary>
    public static int ConvertToDTOScoringType(Section.BwsScoringTypes scoringType)
        => scoringType switch
        {
            Section.BwsScoringTypes.Pairs => 10,
            Section.BwsScoringTypes.Butler => 20,
            Section.BwsScoringTypes.XIMP => 30,
            Section.BwsScoringTypes.Teams => 51,
            _=> 10,
        };

    /// <summary>
    /// Several DTO codes collapse into one BWS type, so a round trip can lose the code: 27 becomes
    /// Butler, and ConvertToDTOScoringType then gives back 20. Unlisted codes become NotSet here,
    /// whereas the forward mapping falls back to Pairs.
    /// </summary>
    public Section.BwsScoringTypes ConvertToBwsScoringType(int dtoScoringType)
        => dtoScoringType switch
        {
            10 => Section.BwsScoringTypes.Pairs,
            20 => Section.BwsScoringTypes.Butler,
            21 => Section.BwsScoringTypes.Butler,
            22 => Section.BwsScoringTypes.Butler,
            25 => Section.BwsScoringTypes.Butler,
            26 => Section.BwsScoringTypes.Butler,
            27 => Section.BwsScoringTypes.Butler,
            30 => Section.BwsScoringTypes.XIMP,
            31 => Section.BwsScoringTypes.XIMP,
            35 => Section.BwsScoringTypes.XIMP,
            36 => Section.BwsScoringTypes.XIMP,
            40 => Section.BwsScoringTypes.Teams,
            51 => Section.BwsScoringTypes.Teams,
            70 => Section.BwsScoringTypes.Teams,
            60 => Section.BwsScoringTypes.Teams,
            _ => Section.BwsScoringTypes.NotSet
        };

    /// <summary>
    /// An out-of-range value throws ArgumentOutOfRangeException, but the message is passed as the
    /// parameter name, not as the exception message.
    /// </summary>
    public static char ConvertToBwsDirection(TableDirection dtoDirection)
    {
        return dtoDirection switch
        {
            TableDirection.N => 'N',
            TableDirection.E => 'E',
            TableDirection.S => 'S',
            TableDirection.W => 'W',
            _ => throw new ArgumentOutOfRangeException($"Invalid TableDirection '{dtoDirection}'"),
        };
    }

    /// <summary>
    /// Same mapping as the TableDirection overload, but an unknown value throws a plain
    /// ArgumentException.
    /// </summary>
    public static char ConvertToBwsDirection(B3I_Direction direction)
    {
        return direction switch
        {
            B3I_Direction.N => 'N',
            B3I_Direction.E => 'E',
            B3I_Direction.S => 'S',
            B3I_Direction.W => 'W',
            _ => throw new ArgumentException("Invalid direction"),
        };
    }

    /// <summary>
    /// Only the uppercase letters N, E, S and W are accepted; a lowercase 'n' or any other
    /// character throws ArgumentOutOfRangeException.
    /// </summary>
    public TableDirection ConvertToDtoTableDirection(char bwsDirection)
    {
        return bwsDirection switch
        {
            'N' => TableDirection.N,
            'E' => TableDirection.E,
            'S' => TableDirection.S,
            'W' => TableDirection.W,
            _ => throw new ArgumentOutOfRangeException($"Invalid TableDirection '{bwsDirection}'"),
        };
    }

    /// <summary>
    /// AllBm3Fields is enumerated again on every read of this property, so the count is not cached.
    /// </summary>
    public static int Bridgemate3SettingsCount => FieldConverter.AllBm3Fields.Count();

}
