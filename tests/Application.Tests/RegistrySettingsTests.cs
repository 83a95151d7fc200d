using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Settings;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using Xunit;

namespace Application.Tests;

public class RegistrySettingsTests
{
    [Fact]
    public void Bridgemate3SettingsSavedComeBackInANewManager()
    {
        var saved = new CompositeBridgemate3Options(new EmptyBridgemate3Settings(), new DefaultBridgemate3Options())
        {
            AudioVolume = 3, Language = Bm3LanguageOption.French, TdPinCode = "4321"
        };
        RegistryBridgemate3SettingsManager.Instance.SaveSetting(("Club", true, saved));

        var manager = (RegistryBridgemate3SettingsManager)Activator.CreateInstance(typeof(RegistryBridgemate3SettingsManager), nonPublic: true)!;
        var (profile, isDefault, settings) = manager.GetSettings().Single(s => s.Item1 == "Club");

        Assert.True(isDefault);
        Assert.Equal(((byte?)3, (Bm3LanguageOption?)Bm3LanguageOption.French, "4321"), (settings.AudioVolume, settings.Language, settings.TdPinCode));
    }

    [Fact]
    public void AScoreSettingIsSavedAndReadBack()
    {
        ScoreSettingsManager.Instance.OmitPercentage = 25;

        Assert.Equal(25, ScoreSettingsManager.Instance.OmitPercentage);
    }
}
