using BellaLin.BCS.UI.Settings;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void AtStartTheLogFilesUnwrittenForLongerThanTheRetentionAreDeleted()
    {
        var folder = Directory.CreateTempSubdirectory("bcs-logs").FullName;
        var old = Path.Combine(folder, "BCS.Net.log");
        var recent = Path.Combine(folder, "ErrorLogger.log");
        var other = Path.Combine(folder, "notes.txt");
        foreach (var file in new[] { old, recent, other })
            File.WriteAllText(file, "x");
        File.SetLastWriteTime(old, DateTime.Now.AddDays(-ExternalInfoSettingsManager.LogFileRetentionDays - 1));
        File.SetLastWriteTime(other, DateTime.Now.AddDays(-ExternalInfoSettingsManager.LogFileRetentionDays - 1));

        ExternalInfoSettingsManager.Instance.DefaultLogFilesLocation = folder;
        ExternalInfoSettingsManager.Instance.DeleteOldLogFiles();

        Assert.False(File.Exists(old));
        Assert.True(File.Exists(recent));
        Assert.True(File.Exists(other));
        Directory.Delete(folder, true);
    }
}
