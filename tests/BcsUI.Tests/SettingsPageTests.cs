using System.Collections;
using System.Reflection;
using BellaLin.BCS.UI;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.WinUI.Helpers;
using Xunit;

/// <summary>The settings pages of the Bridgemate II and 3, made from settings and turned back into settings, as the settings screen does
/// (their creators are internal, so they are reached by name).</summary>
public class SettingsPageTests
{
    private static Bridgemate2Settings RoundTrip(Bridgemate2Settings settings)
    {
        var creatorType = typeof(App).Assembly.GetType("BellaLin.BCS.Net.UI.Bridgemate2SettingsViewmodelCreator")!;
        var creator = Activator.CreateInstance(creatorType, SafeResourceLoader.Instance)!;
        var pages = creatorType.GetMethod("GetBridgemate2SettingsViewmodels")!
            .Invoke(creator, [new List<(string, bool, Bridgemate2Settings)> { ("Club", true, settings) }]);
        var back = (IList)creatorType.GetMethod("CreateBridgemate2Settings", [typeof(IEnumerable<BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel>)])!
            .Invoke(creator, [pages])!;
        return (((string, bool, Bridgemate2Settings))back[0]!).Item3;
    }

    /// <summary>The settings as 010 reads them from the bytes it sends a base station.</summary>
    private static Bridgemate2Settings FromBaseStation(Bridgemate2Settings settings)
    {
        var session = typeof(BellaLin.Bridgemate2.Client.Bridgemate2Communicator).Assembly.GetType("BellaLin.Bridgemate2.Client.BasSession")!;
        var bytes = session.GetMethod("MaakByteArrayVoorSpecificSettings", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, [false, false, false, settings]);
        return (Bridgemate2Settings)session.GetMethod("ConvertSettingsBytesToClass", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, [bytes])!;
    }

    private static string[] Shown(Bridgemate2Settings s) => typeof(Bridgemate2Settings).GetProperties()
        .Where(p => p.GetIndexParameters().Length == 0).Select(p => $"{p.Name}={p.GetValue(s)}").ToArray();

    [Fact]
    public void The_default_Bridgemate_II_settings_come_back_unchanged()
    {
        var defaults = Bridgemate2Settings.DefaultSettings();
        Assert.Equal(Shown(defaults), Shown(RoundTrip(defaults)));
    }

    [Fact]
    public void Bridgemate_II_settings_read_from_a_base_station_come_back_unchanged()
    {
        var settings = Bridgemate2Settings.DefaultSettings();
        (settings.BM2ResultsOverview, settings.BM2ShowPlayerNames, settings.BM2Ranking, settings.BM2GameSummary, settings.BM2SummaryPoints) =
            (Bm2ResultsOverviewOption.TableResultAndTrendMp, Bm2ShowPlayerNamesOption.EachRound, Bm2ShowRankingOption.Ranking, true, Bm2SummaryPointOption.TableResult);
        var read = FromBaseStation(settings);
        read.SetDefaultsForUnspecifiedValues(null);

        var back = RoundTrip(read);
        Assert.Equal((read.BM2ResultsOverview, read.BM2ShowPlayerNames, read.BM2Ranking, read.BM2GameSummary, read.BM2SummaryPoints, read.BM2EnterHandRecord),
            (back.BM2ResultsOverview, back.BM2ShowPlayerNames, back.BM2Ranking, back.BM2GameSummary, back.BM2SummaryPoints, back.BM2EnterHandRecord));
    }

    [Fact]
    public void Each_option_the_Bridgemate_II_page_offers_reaches_a_base_station_and_is_read_back_as_that_option()
    {
        var settings = Bridgemate2Settings.DefaultSettings();
        (settings.BM2Ranking, settings.BM2GameSummary) = (Bm2ShowRankingOption.Ranking, true);
        foreach (var overview in new[] { Bm2ResultsOverviewOption.IpPercentageMp, Bm2ResultsOverviewOption.TableResultAndTrendMp, Bm2ResultsOverviewOption.DirectionMp,
                     Bm2ResultsOverviewOption.IpPercentageIp, Bm2ResultsOverviewOption.DirectionIp, Bm2ResultsOverviewOption.PointsIp })
            Assert.Equal(overview, FromBaseStation(With(settings, s => s.BM2ResultsOverview = overview)).BM2ResultsOverview);
        foreach (var names in new[] { Bm2ShowPlayerNamesOption.DontShowNames, Bm2ShowPlayerNamesOption.EachRound, Bm2ShowPlayerNamesOption.FirstRoundOnly })
            Assert.Equal(names, FromBaseStation(With(settings, s => s.BM2ShowPlayerNames = names)).BM2ShowPlayerNames);
        foreach (var ranking in new[] { Bm2ShowRankingOption.NoRanking, Bm2ShowRankingOption.Ranking, Bm2ShowRankingOption.RankingSimple })
            Assert.Equal(ranking, FromBaseStation(With(settings, s => s.BM2Ranking = ranking)).BM2Ranking);
        foreach (var summary in new[] { Bm2SummaryPointOption.TableResult, Bm2SummaryPointOption.NorthSouth })
            Assert.Equal(summary, FromBaseStation(With(settings, s => s.BM2SummaryPoints = summary)).BM2SummaryPoints);
        foreach (var recap in new[] { Bm2ScoreRecapOption.NoScoreRecap, Bm2ScoreRecapOption.ScoreRecap, Bm2ScoreRecapOption.Automatic })
            Assert.Equal(recap, FromBaseStation(With(settings, s => s.ScoreRecapOption = recap)).ScoreRecapOption);
    }

    [Fact]
    public void The_default_Bridgemate_3_settings_come_back_unchanged()
    {
        var type = typeof(App).Assembly.GetType("BellaLin.BCS.Net.UI.Bridgemate3SettingsViewmodelCreator")!;
        var creator = Activator.CreateInstance(type, SafeResourceLoader.Instance);
        var defaults = new DefaultBridgemate3Options();

        var pages = type.GetMethod("GetBridgemate3SettingsViewmodels")!.Invoke(creator, [new List<(string, bool, IBridgemate3Settings)> { ("Club", true, defaults) }]);
        var back = (List<(string Name, bool Default, IBridgemate3Settings Settings)>)type.GetMethod("CreateBridgemate3Settings")!.Invoke(creator, [pages])!;

        Assert.Equal(defaults.GetBM3SettingsDictionary(), back.Single().Settings.GetBM3SettingsDictionary());
    }

    private static Bridgemate2Settings With(Bridgemate2Settings settings, Action<Bridgemate2Settings> change)
    {
        var copy = settings.Clone();
        change(copy);
        return copy;
    }
}
