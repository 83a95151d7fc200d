/*
 * Command codes for InterprocessDTO, naming both requests such as Produce, Poll and PeekLast and
 * reply or error outcomes.
 */
namespace BellaLin.InterProcessCommunicationLibrary;

public enum InterProcessCommands
{
    Unknown = 0,
    Ping = 1,
    Pong = 2,
    DoNotReply = 3,
    Produce = 4,
    Poll = 5,
    PeekLast = 6,
    Accepted = 7,
    Rejected = 8,
    Data = 9,
    NoData = 10,
    Inactive = 11,
    Cancelled = 12,
    NotConnected = 13,
    ServerError = 14,
    ExternalError = 15,
    ClientCount = 16,
    Shutdown = 17,
}
