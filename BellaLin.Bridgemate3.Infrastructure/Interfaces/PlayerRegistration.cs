using System;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

public enum PlayerRegistrationStatus
{
    Registered = 0, ByEnteringNumber = Registered, WithValidNumber = Registered,
    UnknownPlayerNumber, UnknownNumber = UnknownPlayerNumber, WithoutNumber, Unregistered, OnPad, App, WebRegistration, ByScoringProgram,
    DidNotComeToTable, NotParticipating, Vacant, Unavailable, PlayerRegisteredLocked, PlayerRegisteredWaitingForAppRestart,
    PlayerRegisteredWaitingForResendRecord, PlayerRegistrationAllocationRejected, RegistrationSubmittedNotConfirmedAssumedAllocated,
    RegistrationSubmittedNotConfirmedAssumedUnallocated
}

[Flags]
public enum PlayerExportMode
{
    None = 0, Csv = 1, Tsv = 2, ArmourColums = 4, PlayerLastInfo = 8, Session = 16, EmbedInDoubleQuotes = 32, ExportColumnHeaders = 64,
    UseCommaAsDelimiter = 128, UseSemicolonAsDelimiter = 256
}

/// <summary>A player registered on a seat: who, where and how.</summary>
public partial class PlayerRegistrationRecord
{
    public PlayerRegistrationRecord() { }

    public PlayerRegistrationRecord(int id, string firstName, string lastName, string sectionLetters, int tableNumber, B3I_Direction position,
        int roundNumber, string playerNumber, PlayerRegistrationStatus status, DateTime dateTime, B3I_Source source)
    {
        Id = id; FirstName = firstName; LastName = lastName; SectionLetters = sectionLetters; TableNumber = tableNumber; Position = position;
        RoundNumber = roundNumber; PlayerNumber = playerNumber; Status = status; DateTime = dateTime; Source = source;
    }

    public PlayerRegistrationRecord(SetPlayerDataBaseEventQueueItem item, string firstName, string lastName)
        : this(item.Id, firstName, lastName, item.SectionLetters, item.TableNumber, item.Position, item.RoundNumber, item.PlayerNumber,
            PlayerRegistrationStatus.Registered, item.TimeStamp, item.Source) { }

    public PlayerRegistrationRecord(SetPlayerDataEventQueueItem item) : this(item, item.FirstName, item.LastName) { }

    public int Id { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string SectionLetters { get; set; }
    public int TableNumber { get; set; }
    public B3I_Direction Position { get; set; }
    public int RoundNumber { get; set; }
    public string PlayerNumber { get; set; }
    public PlayerRegistrationStatus Status { get; set; }
    public DateTime DateTime { get; set; }
    public B3I_Source Source { get; set; }
}
