using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Interfaces;
using Microsoft.UI.Xaml.Controls;
using Xunit;

/// <summary>The player export screen, its save picker answered with a file.</summary>
public class PlayerExportTests
{
    private class Notices : INotify
    {
        public List<string> Titles { get; } = [];
        public Task Notify(string message = "", string title = "", InfoLevel level = InfoLevel.Information, bool askAcknowledgemet = false, bool soundOnly = false)
        {
            Titles.Add(title);
            return Task.CompletedTask;
        }
        public Task<ContentDialogResult> Ask(string message, string title = null, string yesButtonText = null, string noButtonText = null, string cancelButtonText = null,
            ContentDialogResult defaultResult = ContentDialogResult.None, bool addCancel = false, string confirmationCode = null) => Task.FromResult(defaultResult);
        public Task<string> AskInput(string defaultInput, string title = null, int maxLength = 40) => Task.FromResult(defaultInput);
    }

    [Fact]
    public async Task An_export_that_could_not_be_written_is_not_reported_complete_and_leaves_the_screen_open()
    {
        var file = Path.Combine(Path.GetTempPath(), $"bcs-no-folder-{Guid.NewGuid()}", "players.csv");
        var notices = new Notices();
        var mode = PlayerExportMode.Csv;
        var screen = new PlayerExportViewmodel(() => "", _ => { }, _ => Task.FromResult(""), _ => Task.FromResult(file), () => mode, m => mode = m,
            [new PlayerModel("12") { FirstName = "Ann", LastName = "van Dijk" }], notices, new EmptyLogger(), new EmptyLogger());
        var finished = false;
        screen.PlayerExportFinished += (_, _) => finished = true;

        await screen.ExportPlayersCommand.ExecuteAsync();

        Assert.False(File.Exists(file));
        Assert.Empty(notices.Titles);
        Assert.False(finished);
    }
}
