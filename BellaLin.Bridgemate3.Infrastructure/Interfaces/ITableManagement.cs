using System.Collections.Generic;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

/// <summary>Table operations a director starts from the program, done on the scoring file or on a server.</summary>
public interface ITableManagement
{
    Task<ResultCode> DeleteTablesAsync(string section, IEnumerable<int> tableNumbers);
    Task<ResultCode> LogOffTablesAsync(string section, IEnumerable<int> tableNumbers);
    Task<ResultCode> ResetBridgematesAsync(string section, IEnumerable<int> tableNumbers);
    Task<ResultCode> ResetSettingsOnBridgematesAsync(string section, IEnumerable<int> tableNumbers);
    Task<ResultCode> ResetTDCallAsync(string section, int tableNumber);
    Task<ResultCode> InsertOrUpdateTDCallAsync(TDCallModel call);
    Task<ResultCode> SetBridgemateToOffline(string section, int tableNumber);
    Task<ResultCode> ResetBridgemateConnectionMode(string section, int tableNumber);
}

public interface IEventManagement
{
    Task<bool> DeleteEvent(string eventGuid, string fullPath);
}

public interface IManageLocalEvents
{
    Task<bool> RegisterLocalSectionForHybridPlay(string sectionLetter, string onlineSessionGuid, int roundDuration);
    Task<bool> UnregisterLocalSectionForHybridPlay(string sectionLetter);
}

/// <summary>Imported deals: no double-dummy calculation, calculate every deal, or only deals without results yet.</summary>
public enum OptimalContractCalculationOptions { DoNotCalculate, OverwriteImported, CalculateAlways = OverwriteImported, OverwriteImportedAndLocal, CalculateIfEmpty = OverwriteImportedAndLocal, CurrentScoreAndNotJeff }
