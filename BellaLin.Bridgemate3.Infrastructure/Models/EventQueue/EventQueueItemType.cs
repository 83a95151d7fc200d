namespace BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;

public enum EventQueueItemType
{
    Connect, Disconnect, SaveBoardResult, DeleteBoardResult, SetPlayerNumber, SetPlayerName, SetPlayerData,
    SetHandRecordBoard, IncomingHandRecord = SetHandRecordBoard, DeleteHandrecord,
    SwapPlayers, SwapPlayer = SwapPlayers, SwapPlayersResult, CallTD,
    /// <summary>The event handler takes deleted hand records under this name.</summary>
    FetchHandRecords = DeleteHandrecord
}

/// <summary>How far a player correction reaches: this round only, later rounds, the section or the whole event.</summary>
public enum PlayerCorrectionScope
{
    Auto, Round, OnlyThisRound = Round, LaterRounds, ThisRoundAndFutureRounds = LaterRounds, Section, Event, Registration, None, AllRounds, ThisRowOnly
}
