/*
 * Holds the lists of sessions, player names, received board results, hand records and hand
 * evaluations, each created empty by the constructor and never null at start.
 */
using System.Linq;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

public class Bridgemate2BwsModel
{
    public Bridgemate2BwsModel()
    {
        Sessions = new();
        Players = new();
        OrderedBoardResults = new();
        Handrecords = new();
        HandEvaluations = new();
    }

    public List<Session> Sessions { get; set; }

    public List<PlayerNames> Players { get; set; }

    public List<ReceivedData> OrderedBoardResults { get; set; }
    public List<Handrecord> Handrecords { get; set; }
    public List<HandEvaluation> HandEvaluations { get; set; }

    /// <summary>
    /// Searches the sections of every session; returns null when no letter matches and throws when
    /// more than one section shares it.
    /// </summary>
    public Section GetSection(string sectionLetters) =>
        Sessions
            .SelectMany(s => s.Sections)
            .SingleOrDefault(s => s.Letter == sectionLetters);
}
