using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Syncfusion.UI.Xaml.DataGrid;
using Syncfusion.UI.Xaml.Grids.ScrollAxis;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.System;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI : UserControl
{
	public MainUI()
	{
		InitializeComponent();
		Viewmodel = App.Viewmodel;
	}

	// Tab indices match BcsRibbon TabViewItems order.
	public const int EventTabIndex = 0;
	public const int Bm3TabIndex = 1;
	public const int Bm2TabIndex = 2;
	public const int AppTabIndex = 3;
	public const int ToolsTabIndex = 4;
	public const int DebugTabIndex = 5;

	private bool _resultsGridPopulated;
	private bool _rankingsGridShown;
	private bool _isControlKeyPressed;
	private bool _syncfusionWarmedUp;
	private bool _requiredUpdateFlyoutShown;
	private bool _downloadedFlyoutShown;

	#region Properties

	public bool ShowTableMonitor
	{
		get => (bool)GetValue(ShowTableMonitorProperty);
		set => SetValue(ShowTableMonitorProperty, value);
	}

	private static void OnShowTableMonitorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is not MainUI ctrl) return;

		if ((bool)e.NewValue)
			ctrl.tvData.SelectedItem = ctrl.tvTableMonitor;
	}

	public bool ShowPairResults
	{
		get => (bool)GetValue(ShowPairResultsProperty);
		set => SetValue(ShowPairResultsProperty, value);
	}

	private static void OnShowPairResultsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is not MainUI ctrl) return;

		if ((bool)e.NewValue)
			ctrl.tvData.SelectedItem = ctrl.tviPlayers;
	}

	public Viewmodel Viewmodel
	{
		get => (Viewmodel)GetValue(ViewmodelProperty);
		set => SetValue(ViewmodelProperty, value);
	}

	private static void OnViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is not MainUI mainUI) return;

		if (e.NewValue is Viewmodel viewmodel)
		{
			// Each new Viewmodel adds its handlers and none are removed; the handlers reach the UI
			// only by queuing work on this control's DispatcherQueue, because the events may be
			// raised off the UI thread.
			viewmodel.DatabaseChanging += (sender, args) => { };
			viewmodel.DatabaseChanged += (sender, args) =>
				mainUI.DispatcherQueue.TryEnqueue(mainUI.BuildRankingSessionPills);
			viewmodel.SeatSections.CollectionChanged += (sender, args) =>
				mainUI.DispatcherQueue.TryEnqueue(mainUI.BuildPlayerSectionPills);
			viewmodel.PropertyChanged += (sender, args) =>
			{
				// The string must match the viewmodel's raised property name exactly, or the
				// player filter is never reapplied.
				if (args.PropertyName == "SelectedPlayerRound")
					mainUI.DispatcherQueue.TryEnqueue(mainUI.ApplyPlayerFilter);
			};
		}
	}

	public bool AnimateUIText
	{
		get => (bool)GetValue(AnimateUITextProperty);
		set => SetValue(AnimateUITextProperty, value);
	}

	private static void OnAnimateUITextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		_ = (bool)e.NewValue;
	}

	public string NotificationText
	{
		get => (string)GetValue(NotificationTextProperty);
		set => SetValue(NotificationTextProperty, value);
	}

	public bool IsNotificationVisible
	{
		get => (bool)GetValue(IsNotificationVisibleProperty);
		set => SetValue(IsNotificationVisibleProperty, value);
	}

	#endregion ------- Properties -------

	private void ctRecentEvents_EventLoadingRequested(object sender, EventArgs e)
	{
		Viewmodel.EventSelectionViewmodel.ConfirmCommand.ExecuteAsync().FireAndForgetSafeAsync(Viewmodel.CommandErrorLogger);
	}

	private void grdRecentEvents_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
	{
		if (e.Key != VirtualKey.Enter)
			return;

		// Trigger confirmation flow on Enter even when SelectedEvent not changed
		if (Viewmodel.EventSelectionViewmodel.ConfirmCommand.CanExecute())
			Viewmodel.EventSelectionViewmodel.ConfirmCommand.ExecuteAsync().FireAndForgetSafeAsync(Viewmodel.CommandErrorLogger);
	}

	private void btnOpenRecentEvent_Click(object sender, RoutedEventArgs e)
	{
	}

	private void RecentEvent_DoubleTapped(object sender, Microsoft.UI.Xaml.Input.DoubleTappedRoutedEventArgs e)
	{
		Viewmodel.EventSelectionViewmodel.ConfirmCommand.ExecuteAsync().FireAndForgetSafeAsync(new BellaLin.Framework.Net5.Services.ErrorLogger(Viewmodel.ErrorLogger));
	}

	private async void RecentFilesMenuItem_Click(object sender, RoutedEventArgs e)
	{
		if (sender is not MenuFlyoutItem menuItem)
			return;

		// Find the event by GUID
		var selectedEvent = Viewmodel.EventSelectionViewmodel.SelectableEvents.SingleOrDefault(ev => ev.EventGuid == (string)menuItem.Tag);
		if (selectedEvent == null)
			return;

		// Select the event and load it
		Viewmodel.EventSelectionViewmodel.SelectedEvent = selectedEvent;
		// Unlike the other load paths, this one awaits the command directly, so an exception
		// is caught and logged here rather than escaping the async void handler.
		try
		{
			await Viewmodel.EventSelectionViewmodel.ConfirmCommand.ExecuteAsync();
		}
		catch (Exception ex)
		{
			App.CompositeErrorLogger.Error(ex);
		}
	}

	#region UpdateNotification Handling

	private void UpdateActionButton_Click(object sender, RoutedEventArgs e)
	{
		UpdateNotificationFlyout.Hide();
	}

	private async void UpdateNotificationFlyout_Opened(object sender, object e)
	{
		try
		{
			await ReleaseNotesWebView.EnsureCoreWebView2Async();
			ReleaseNotesWebView.NavigateToString(Viewmodel.UpdateReleaseNotes);
		}
		catch (Exception ex)
		{
			// A failure is shown in the main status text instead of the flyout, so opening the
			// flyout never throws.
			ctMainUIText.BusyText = $"Release notes unavailable: {ex.Message}";
		}
	}

	private async void ReleaseNotesLink_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			await Viewmodel.UpdateActionCommand!.ExecuteAsync();
		}
		catch (Exception ex)
		{
			var dialog = new ContentDialog
			{
				Title = "Download Error",
				Content = $"Error downloading update: {ex.Message}",
				CloseButtonText = "OK",
				XamlRoot = this.XamlRoot
			};
			await dialog.ShowAsync();
		}
	}

	private async void OpenDownloadFolderButton_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			await Launcher.LaunchFolderPathAsync(Viewmodel.UpdateDownloadLocation);
		}
		catch (Exception ex)
		{
			var dialog = new ContentDialog
			{
				Title = "Open Download Folder Error",
				Content = $"Error opening download folder: {ex.Message}",
				CloseButtonText = "OK",
				XamlRoot = this.XamlRoot
			};
			await dialog.ShowAsync();
		}
	}

	#endregion-- UpdateNotification Handling

	#region SelectedRibbonTabIndex property

	public int SelectedRibbonTabIndex
	{
		get => (int)GetValue(SelectedRibbonTabIndexProperty);
		set => SetValue(SelectedRibbonTabIndexProperty, value);
	}

	/// <summary>
	/// Property changed callback. Whenever SelectedRibbonTabIndex is changed this method will be called.
	/// </summary>
	private static void OnSelectedRibbonIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is not MainUI ctrl) return;

		// Callback fires on every change of the dependency property, including ones set from code
		// or binding.
		int newIndex = (int)e.NewValue;

		// Clear ImportExport operation selection if we navigate away from Tab 0
		if (newIndex != 0)
		{
			ctrl.Viewmodel.ImportHandrecordsVisible = false;
			ctrl.Viewmodel.ExportHandrecordsVisible = false;
		}

		// Only the three server tabs change the server choice; the event, tools and debug tabs
		// leave the last selection in place.
		switch (newIndex)
		{
			case Bm3TabIndex:
				ctrl.Viewmodel.IsBridgemate3ServerSelected = true;
				break;
			case Bm2TabIndex:
				ctrl.Viewmodel.IsBridgemate2ServerSelected = true;
				break;
			case AppTabIndex:
				ctrl.Viewmodel.IsAppServerSelected = true;
				break;
		}
	}

	#endregion ------- SelectedRibbonTabIndex property -------

	#region Board result search box

	readonly List<SfDataGrid> _rankingGrids = [];
	string _rankingSearchText = string.Empty;

	#endregion Search box

	#region PlayersGrid events

	private async void dgPlayers_RowValidated(object sender, RowValidatedEventArgs e)
	{
		if (e.RowData is not ObservablePlayer player)
			return;
		try
		{
			if (Viewmodel?.Bridgemate3Server == null)
				return;

			// Ensure the server has the correct player selected when updating player
			Viewmodel.Bridgemate3Server.SelectedPlayer = player;

			(var result, string message) = await Viewmodel.Bridgemate3Server.UpdatePlayerAsync(player.Model);

			// The returned message is not used; only the result code is stored on the row.
			player.UpdateStatus = result;
		}
		catch (Exception ex)
		{
			// Any exception, including one thrown by the server call, is shown on the row as Error
			// and logged, not rethrown, because an async void handler cannot report failures to
			// its caller.
			player.UpdateStatus = BM3Infrastructure.Enums.ResultCode.Error;
			App.CompositeErrorLogger.Error(ex);
		}
	}

	#endregion PlayersGrid events

	#region EventPlayers edit validation

	private async void dgEventPlayers_RowValidated(object sender, RowValidatedEventArgs e)
	{
		if (Viewmodel is null || e.RowData is not ObservableSeat seat)
			return;

		try
		{
			await Viewmodel.ApplyManualPlayerNameAsync(seat);
		}
		catch (Exception ex)
		{
			App.CompositeErrorLogger.Error(ex);
		}
	}

	#endregion EventPlayers edit validation

	#region EventPlayers grid keyboard (Tab field cycle + Enter advance + Delete)

	private void EventPlayersGrid_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
	{
		if (sender is not SfDataGrid grid)
			return;

		if (e.Key == VirtualKey.Delete)
		{
			// Delete the complete record (manual entry only — guarded in the VM).
			if (Viewmodel is not null && grid.SelectionController?.CurrentCellManager?.CurrentCell?.IsEditing != true)
			{
				if (grid.SelectedItem is ObservableSeat { } toRemove
					&& Viewmodel.RemovePlayerCommand.CanExecute(toRemove))
				{
					// Mark handled before executing: removal truncates the NAME tables and the
					// grid Column.Dispose races with the collection-change that Execute triggers.
					e.Handled = true;
					Viewmodel.RemovePlayerCommand.Execute(toRemove);
				}
			}
			return;
		}

		bool isTab = e.Key == VirtualKey.Tab;
		bool isEnter = e.Key == VirtualKey.Enter;
		if (!isTab && !isEnter)
			return;

		var manager = grid.SelectionController?.CurrentCellManager;
		string? column = manager?.CurrentCell?.GridColumn?.MappingName;
		// Only the two name columns take part in the custom cycle; other columns keep the grid's
		// default Tab and Enter handling.
		if (column != "LastName" && column != "FirstName")
			return;

		if (grid.SelectedItem is not ObservableSeat current)
			return;

		bool shift = IsShiftDown();

		ObservableSeat? target;
		string targetColumn;
		bool stayInline;

		if (isTab && !shift)
		{
			// Field cycle: last name -> first name of same record (now), first name -> last name of next record.
			stayInline = column == "LastName";
			// At the last displayed record AdjacentRecord returns null, so the edit is committed
			// and focus stays where it is.
			target = stayInline ? current : AdjacentRecord(grid, current, forward: true);
			targetColumn = stayInline ? "FirstName" : "LastName";
		}
		else if (isTab && shift)
		{
			// Shift-Tab mirrors: first name -> last name now, last name -> first name of previous record.
			stayInline = column == "FirstName";
			target = stayInline ? current : AdjacentRecord(grid, current, forward: false);
			targetColumn = stayInline ? "LastName" : "FirstName";
		}
		else
		{
			// Enter: advance to the last name of the next record that still has both name fields empty
			// (free seats); no free seat -> just close any edit.
			stayInline = false;
			// Free means both LastName and FirstName are null or whitespace; rows above the
			// current one are never considered.
			target = NextEmptyNameRecord(grid, current);
			targetColumn = "LastName";
		}

		// Tab and Enter are marked handled on every path here, even when no target is found, so
		// the grid's own Tab or Enter navigation never runs from a name column.
		e.Handled = true;

		if (stayInline)
		{
			// Same record: commit the current edit, move right, and enter edit mode on the target.
			// MoveCurrentCell requests focus, which re-runs BeginEdit for pending transitions.
			MoveToCellAndEdit(grid, target, targetColumn);
			return;
		}

		// Cross-record (or close-edit) moves run after the pending edit commit, which can reorder
		// the rows (auto-created follow-up, reorder-on-edit), so move/edit is deferred to the queue.
		manager?.EndEdit(true);
		if (target is null)
			return;
		// EndEdit has already run; the move is queued so it lands after the commit finishes any
		// reordering or adding of rows, and TryGetCell then resolves the record's current row.
		_ = grid.DispatcherQueue.TryEnqueue(() => MoveToCellAndEdit(grid, target, targetColumn));
	}

	/// <summary>Moves the current cell to the record/column and opens its editor.</summary>
	private static void MoveToCellAndEdit(SfDataGrid grid, ObservableSeat record, string mappingName)
	{
		if (record is null || !TryGetCell(grid, record, mappingName, out var cell))
			return;

		// Move before ScrollInView and BeginEdit, because BeginEdit acts on whatever cell is
		// current at that moment.
		grid.MoveCurrentCell(cell, true);
		grid.ScrollInView(cell);
		grid.SelectionController?.CurrentCellManager?.BeginEdit();
	}

	/// <summary>Resolves the visual cell of a record's column; false when the record/column can't be resolved.</summary>
	private static bool TryGetCell(SfDataGrid grid, ObservableSeat record, string mappingName, out RowColumnIndex cell)
	{
		cell = RowColumnIndex.Empty;
		// Columns are looked up by mapping name, so renaming a column's MappingName in XAML breaks
		// this lookup silently.
		var column = grid.Columns[mappingName];
		if (column is null)
			return false;
		// A record that is filtered out or not in the view resolves to a negative index, which
		// makes this return false.
		int rowIndex = Syncfusion.UI.Xaml.DataGrid.GridIndexResolver.ResolveToRowIndex(grid, record);
		int columnIndex = Syncfusion.UI.Xaml.DataGrid.GridIndexResolver.ResolveToScrollColumnIndex(grid, grid.Columns.IndexOf(column));
		if (rowIndex < 0 || columnIndex < 0)
			return false;
		cell = new RowColumnIndex(rowIndex, columnIndex);
		return true;
	}

	/// <summary>The record displayed above (backward) or below (forward) the given one.</summary>
	private static ObservableSeat? AdjacentRecord(SfDataGrid grid, ObservableSeat record, bool forward)
	{
		// Positions come from View.Records, so neighbours follow the displayed sort and filter
		// order, not the order of the source collection.
		int index = DisplayIndexOf(grid, record);
		if (index < 0)
			return null;
		var records = grid.View?.Records;
		// Example: with 5 displayed records and the current one at index 4, forward gives 5, which
		// is out of range, so null is returned.
		int target = forward ? index + 1 : index - 1;
		return records is not null && target >= 0 && target < records.Count
			? records[target].Data as ObservableSeat
			: null;
	}

	/// <summary>First record below the given one with both name fields empty (a free seat).</summary>
	private static ObservableSeat? NextEmptyNameRecord(SfDataGrid grid, ObservableSeat record)
	{
		// A negative index means the record is not in the view, so there is nothing to search
		// below it.
		int index = DisplayIndexOf(grid, record);
		var records = grid.View?.Records;
		if (index < 0 || records is null)
			return null;
		for (int i = index + 1; i < records.Count; i++)
		{
			if (records[i].Data is ObservableSeat candidate
				&& string.IsNullOrWhiteSpace(candidate.LastName)
				&& string.IsNullOrWhiteSpace(candidate.FirstName))
			{
				return candidate;
			}
		}
		return null;
	}

	#endregion EventPlayers grid keyboard
}
