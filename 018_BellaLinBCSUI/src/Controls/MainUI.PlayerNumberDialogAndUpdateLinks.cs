using System;
using System.IO;
using System.Threading.Tasks;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Helpers;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.System;


namespace BellaLin.BCS.UI.Controls
{
	public sealed partial class MainUI : UserControl 
	{
		// Transient UI state for the PlayerNumberDialog — lives only for the dialog's lifetime.

		private sealed partial class PlayerNumberDialogState
		{
			private async Task LookUpAsync()
			{
				// Null text and whitespace both become empty, so either path shows the
				// enter-number prompt.
				string numberText = numberBox?.Text?.Trim() ?? string.Empty;
				if (string.IsNullOrWhiteSpace( numberText ))	//No number to look up.
				{
					previewText!.Text = SafeResourceLoader.Instance.GetString( "PlayerNumberDialog_Text_EnterNumber" );
					return;
				}

				var resolved = await owner.Viewmodel.ResolvePlayerByNumberAsync( numberText, useServer );
				if (resolved == null)
				{
					previewText!.Text = useServer
						? SafeResourceLoader.Instance.GetString( "PlayerNumberDialog_Text_NotFoundWithServer" )
						: SafeResourceLoader.Instance.GetString( "PlayerNumberDialog_Text_NotFound" );
					return;
				}

				resolvedFirstName = resolved.FirstName ?? string.Empty;
				resolvedLastName  = resolved.LastName ?? string.Empty;
				// The trim keeps the preview tidy when one of the names is empty.
				previewText!.Text = string.Format( SafeResourceLoader.Instance.GetString( "PlayerNumberDialog_Text_Resolved" ), resolvedFirstName, resolvedLastName ).Trim();
			}

			public async void OnPrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
			{
				// The deferral holds the dialog open while the async apply runs; without it the
				// dialog would close before args.Cancel could be set. Complete runs in finally so
				// a throw cannot leave the dialog hanging.
				var deferral = args.GetDeferral();
				try
				{
					bool ok = await TryApplyAsync();
					if (ok)
					{
						applied = true;	//Caller reads this after dialog closes to know whether to fire the change callback.
					}
					else
						args.Cancel = true;	//Invalid or collides with another row; keep the dialog open for corrections.
				}
				finally
				{
					deferral.Complete();
				}
			}

			//Returns true when the dialog should close (Apply succeeded).
			private async Task<bool> TryApplyAsync()
			{
				string newNumber = numberBox?.Text?.Trim() ?? string.Empty;
				if (string.IsNullOrWhiteSpace( newNumber ))	//Nothing entered — keep the dialog open and ask for a number.
				{
					previewText!.Text = SafeResourceLoader.Instance.GetString( "PlayerNumberDialog_Text_EnterNumber" );
					return false;
				}

				//Pre-check for collision so we can offer Transfer Both without firing a round-trip upsert against the server.
				var collidesWith = owner.Viewmodel.FindSeatWithPlayerNumber( newNumber, row );
				// The collision check runs before any lookup or upsert, so a number held by
				// another seat never reaches the viewmodel apply.
				if (collidesWith != null)
				{
					previewText!.Text = string.Format( SafeResourceLoader.Instance.GetString( "PlayerNumberDialog_Text_NumberInUse" ), newNumber, collidesWith.TableNumber, collidesWith.SectionLetters, collidesWith.PositionDescription, collidesWith.LastName, collidesWith.FirstName );
					return false;
				}

				//If Look Up hasn't been clicked for the current entry, do one now so the player sees the name before Apply fires the upsert.
				if (!resolvedForCurrentNumber)
				{
					// Running Look Up here stores the found name in
					// resolvedFirstName/resolvedLastName before the upsert; if nothing is found,
					// the names loaded from the row when the dialog opened are kept.
					await LookUpAsync();
					resolvedForCurrentNumber = true;	//Look Up may find nothing — allow Apply on the current number without another click loop.
				}

				try
				{
					// Any failure in the apply is logged and shown in the preview, and false keeps
					// the dialog open instead of letting the exception escape the async void
					// handler.
					await owner.Viewmodel.ApplyManualPlayerNumberAsync( row, newNumber, resolvedFirstName, resolvedLastName );
					return true;
				}
				catch (Exception ex)
				{
					App.CompositeErrorLogger.Error( ex );
					previewText!.Text = SafeResourceLoader.Instance.GetString( "PlayerNumberDialog_Text_ApplyFailed" );
					return false;
				}
			}
		}

		private enum RawDataRows
		{
			All = 0,
			Results = 1,
			Players = 2,
		}

		private async void OpenUpdateDownloadLocation_Click(object sender, RoutedEventArgs e)
		{
			string folder = Viewmodel.UpdateDownloadLocation;
			// Missing or blank folders are ignored silently, so the button does nothing instead of
			// raising a launcher error.
			if (string.IsNullOrWhiteSpace( folder ) || !Directory.Exists( folder ))
				return;

			try
			{
				await Launcher.LaunchFolderPathAsync( folder );
			}
			catch
			{
				//Opening the folder is best effort.
			}
		}

		private async void OpenUpdateReleaseNotesUrl_Click(object sender, RoutedEventArgs e)
		{
			string url = Viewmodel.UpdateReleaseNotesUrl;
			if (string.IsNullOrWhiteSpace( url ))
				return;
			// Only absolute URIs are launched; relative or malformed text is dropped without a
			// message.
			if (!Uri.TryCreate( url, UriKind.Absolute, out Uri? uri ))
				return;

			try
			{
				await Launcher.LaunchUriAsync( uri );
			}
			catch
			{
				//Opening the browser is best effort.
			}
		}

		private async Task<bool> ShowPlayerNumberDialogAsync(ObservableSeat row)
		{
			var state = new PlayerNumberDialogState();
			state.owner = this;
			state.row = row;
			// Server use is fixed when the dialog opens; a connection change while it is shown
			// does not switch the lookup source or the button text.
			state.useServer = Viewmodel.IsBridgemate3ServerConnected;
			state.numberBox = new TextBox
			{
				Header = SafeResourceLoader.Instance.GetString( "Grid_Column_PlayerNumber" ),
				Text   = state.row.PlayerNumber ?? string.Empty,
				Width  = 260
			};
			state.previewText = new TextBlock { TextWrapping = TextWrapping.Wrap };
			// Seeding with the row's current names means Apply without a successful lookup keeps
			// the existing names.
			state.resolvedFirstName = state.row.FirstName ?? string.Empty;
			state.resolvedLastName  = state.row.LastName ?? string.Empty;
			state.resolvedForCurrentNumber = false;
			state.applied = false;

			var lookUpButton = new Button
			{
				Content = state.useServer
					? SafeResourceLoader.Instance.GetString( "PlayerNumberDialog_Button_LookUpWithServer" )
					: SafeResourceLoader.Instance.GetString( "PlayerNumberDialog_Button_LookUp" )
			};
			lookUpButton.Click += state.OnLookUpClicked;
			// These handlers are attached to state methods, so the state object lives for as long
			// as the dialog's controls do.
			state.numberBox.TextChanged += state.OnNumberBoxTextChanged;

			var panel = new StackPanel { Spacing = 8, MinWidth = 320 };
			panel.Children.Add( state.numberBox );
			panel.Children.Add( lookUpButton );
			panel.Children.Add( state.previewText );

			state.dialog = new ContentDialog
			{
				Title             = string.Format( SafeResourceLoader.Instance.GetString( "PlayerNumberDialog_Title" ), state.row.TableNumber, state.row.SectionLetters, state.row.PositionDescription ),
				Content           = panel,
				PrimaryButtonText = SafeResourceLoader.Instance.GetString( "Common_Apply" ),
				CloseButtonText   = SafeResourceLoader.Instance.GetString( "Common_Cancel" ),
				DefaultButton     = ContentDialogButton.Primary,
				XamlRoot          = XamlRoot
			};
			state.numberBox.KeyDown += state.OnNumberBoxKeyDown;
			state.dialog.PrimaryButtonClick += state.OnPrimaryButtonClick;

			// applied is read only after ShowAsync returns, once the primary handler has finished.
			await state.dialog.ShowAsync();
			return state.applied;
		}

		private async void LoadReleaseNotes()
		{
			if (!Viewmodel.HasReleaseNotes)
				return;

			try
			{
				// The WebView2 core must be ready before NavigateToString, or the navigation call
				// fails.
				await ReleaseNotesWebView.EnsureCoreWebView2Async();
				ReleaseNotesWebView.NavigateToString( Viewmodel.UpdateReleaseNotes );
			}
			catch
			{
				//Release notes are optional; a WebView failure must not break the page.
			}
		}
	}
}
