using System.Collections.Generic;
using System.Net;
using System.Text;

namespace BellaLin.BCS.UI.Reporting;

/// <summary>Turns the report snapshots into the HTML pages shown in the browser and the print preview.</summary>
public static class HtmlRenderer
{
    private const string Style = "body{font-family:Segoe UI,sans-serif;margin:1em}table{border-collapse:collapse;margin-bottom:1em}"
        + "td,th{border:1px solid #ccc;padding:.2em .5em}td.n{text-align:right}";

    /// <summary>The live rankings page: it fetches /api/rankings every <paramref name="pollSeconds"/> seconds and draws the tables.</summary>
    public static string RenderLiveRankingsShell(int pollSeconds) =>
        "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width,initial-scale=1\">"
        + $"<title>Rankings</title><style>{Style}</style></head><body><h1 id=\"ev\"></h1><div id=\"ss\"></div><script>"
        + "const e=s=>String(s??'').replace(/[&<>\"]/g,c=>({'&':'&amp;','<':'&lt;','>':'&gt;','\"':'&quot;'}[c]));"
        + "const rank=r=>r.rank>0?(r.hasSharedRank?'('+r.rank+')':r.rank):'';"
        + "async function load(){try{const d=await (await fetch('/api/rankings',{cache:'no-store'})).json();"
        + "document.getElementById('ev').textContent=d.eventName;"
        + "document.getElementById('ss').innerHTML=d.sessions.map(s=>'<h2>'+e(s.name)+' '+e(s.formattedDate)+'</h2>'+s.scoringGroups.map(g=>"
        + "'<h3>'+e(g.name)+'</h3><table><tr><th></th><th>'+e(g.contestantLabel)+'</th><th></th><th>'+e(g.scoringTypeText)+'</th><th></th></tr>'"
        + "+g.rows.map(r=>'<tr><td class=\"n\">'+rank(r)+'</td><td>'+e(r.pairLabel)+'</td><td>'+e(r.pairNames)+'</td><td class=\"n\">'+e(r.matchScore)"
        + "+'</td><td class=\"n\">'+r.numberOfBoards+'</td></tr>').join('')+'</table>').join('')).join('');}catch(x){}}"
        + $"load();setInterval(load,{Math.Max(1, pollSeconds) * 1000});</script></body></html>";

    /// <summary>The hand records of the groups, <paramref name="boardsPerPage"/> boards to a printed page.</summary>
    public static string RenderHandrecordsForPrint(HandrecordsSnapshot snapshot, int boardsPerPage)
    {
        static string E(string s) => WebUtility.HtmlEncode(s ?? string.Empty);
        static string Hand(HandSnapshot h) => $"{E(h.Spades)}<br>{E(h.Hearts)}<br>{E(h.Diamonds)}<br>{E(h.Clubs)}<br>({E(h.HCPs)})";
        var html = new StringBuilder($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><style>{Style}"
            + ".b{display:inline-block;vertical-align:top;margin:.5em}.b td{border:none}.pb{break-after:page}</style></head><body>");
        foreach (var group in snapshot.Groups)
        {
            html.Append("<h2>").Append(E(group.GroupName)).Append("</h2>");
            for (int i = 0; i < group.Boards.Count; i++)
            {
                var b = group.Boards[i];
                html.Append("<div class=\"b\"><table><tr><td>").Append(E(b.BoardLabel)).Append("<br>").Append(E(b.DealerText)).Append("<br>")
                    .Append(E(b.VulnerabilityText)).Append("</td><td>").Append(Hand(b.North)).Append("</td><td></td></tr><tr><td>")
                    .Append(Hand(b.West)).Append("</td><td></td><td>").Append(Hand(b.East)).Append("</td></tr><tr><td></td><td>")
                    .Append(Hand(b.South)).Append("</td><td></td></tr></table>");
                if (b.DoubleDummyRows.Count > 0)
                {
                    html.Append("<table><tr><th></th><th>N</th><th>E</th><th>S</th><th>W</th></tr>");
                    foreach (var r in b.DoubleDummyRows)
                        html.Append($"<tr><td>{E(r.Denomination)}</td><td>{E(r.North)}</td><td>{E(r.East)}</td><td>{E(r.South)}</td><td>{E(r.West)}</td></tr>");
                    html.Append("</table>");
                }
                html.Append("</div>");
                if (boardsPerPage > 0 && (i + 1) % boardsPerPage == 0 && i + 1 < group.Boards.Count)
                    html.Append("<div class=\"pb\"></div>");
            }
            html.Append("<div class=\"pb\"></div>");
        }
        return html.Append("</body></html>").ToString();
    }

    /// <summary>The rankings of every session and scoring group; each group on a new page when <paramref name="groupOnNewPage"/>.</summary>
    public static string RenderRankingsForPrint(RankingsSnapshot snapshot, bool groupOnNewPage)
    {
        static string E(string s) => WebUtility.HtmlEncode(s ?? string.Empty);
        var html = new StringBuilder($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><style>{Style}.pb{{break-after:page}}</style></head><body>")
            .Append("<h1>").Append(E(snapshot.EventName)).Append("</h1>");
        foreach (var session in snapshot.Sessions)
        {
            html.Append("<h2>").Append(E(session.Name)).Append(' ').Append(E(session.FormattedDate)).Append("</h2>");
            foreach (var group in session.ScoringGroups)
            {
                html.Append("<h3>").Append(E(group.Name)).Append("</h3><table><tr><th></th><th>").Append(E(group.ContestantLabel))
                    .Append("</th><th></th><th>").Append(E(group.ScoringTypeText)).Append("</th><th></th></tr>");
                foreach (var r in group.Rows)
                    html.Append($"<tr><td class=\"n\">{ReportFormat.Rank(r.Rank, r.HasSharedRank)}</td><td>{E(r.PairLabel)}</td><td>{E(r.PairNames)}</td>"
                        + $"<td class=\"n\">{E(r.MatchScore)}</td><td class=\"n\">{r.NumberOfBoards}</td></tr>");
                html.Append("</table>");
                if (groupOnNewPage)
                    html.Append("<div class=\"pb\"></div>");
            }
        }
        return html.Append("</body></html>").ToString();
    }

    /// <summary>The results of each pair, round by round and board by board, one pair to a printed page.</summary>
    public static string RenderPairResultsForPrint(IReadOnlyList<PairResultsSnapshot> pairs)
    {
        static string E(string s) => WebUtility.HtmlEncode(s ?? string.Empty);
        var html = new StringBuilder($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><style>{Style}.pb{{break-after:page}}</style></head><body>");
        foreach (var p in pairs)
        {
            html.Append("<h2>").Append(E(p.PairLabel)).Append(' ').Append(E(p.PairNames)).Append("</h2><p>").Append(E(p.SessionName)).Append(' ')
                .Append(E(p.GroupName)).Append(" &ndash; ").Append(ReportFormat.Rank(p.Rank, p.HasSharedRank)).Append(' ').Append(E(p.MatchScoreHeader))
                .Append(": ").Append(E(p.MatchScore)).Append("</p>");
            foreach (var round in p.Rounds)
            {
                html.Append("<h3>").Append(E(round.Header)).Append("</h3><table>");
                foreach (var b in round.Boards)
                    html.Append($"<tr><td>{E(b.BoardLabel)}</td><td>{E(b.Contract)}</td><td>{E(b.Declarer)}</td><td>{E(b.Lead)}</td>"
                        + $"<td class=\"n\">{E(b.PointScore)}</td><td class=\"n\">{E(b.MatchScore)}</td></tr>");
                html.Append($"<tr><td colspan=\"5\"></td><td class=\"n\">{E(round.TotalMatchScore)}</td></tr></table>");
            }
            html.Append("<div class=\"pb\"></div>");
        }
        return html.Append("</body></html>").ToString();
    }
}
