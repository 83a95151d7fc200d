/*
 * Keeps WinUI template elements in step with observable view-model items by handling
 * PropertyChanged in code instead of declaring bindings. Each ItemBinding subclass is built over a
 * template root, attaches to whatever item of its type becomes that root's data context, and
 * pushes the item's values into the element fields it was given. A property-change notice with an
 * empty or null name refreshes every element, while a named one refreshes only the elements for
 * that property. Selection styling and contract text come from value converters looked up by key,
 * first in this control's resources, then in the application's.
 */
using System.ComponentModel;

using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Framework.WinUI.Controls;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;

using Windows.UI.Text;

namespace BellaLin.BCS.UI.Controls;

public partial class ServerContentControl
{
    /// <summary>
    /// Looks a converter up in the resources of this control first, then in the application resources.
    /// </summary>
    private IValueConverter FindConverter(string key) =>
        (IValueConverter)(Resources.ContainsKey(key) ? Resources[key] : Application.Current.Resources[key]);

    /// <summary>
    /// Passes null for both the converter parameter and the language, so converters used here must
    /// work without either.
    /// </summary>
    private object? ConvertWith(string converterKey, object? value, Type targetType) =>
        FindConverter(converterKey).Convert(value, targetType, null, null);

    /// <summary>
    /// A result that is not a Brush leaves the border with a null brush, so no underline is drawn.
    /// </summary>
    private void ApplyUnderline(Border border, bool isSelected) =>
        border.BorderBrush = ConvertWith("BoardUnderlineConverter", isSelected, typeof(Brush)) as Brush;

    private void ApplyChipStyle(TextBlock text, bool isSelected)
    {
        // The weight is assigned only when the converter returns a FontWeight, so any other result
        // keeps the text block's current weight.
        if (ConvertWith("BoardChipWeightConverter", isSelected, typeof(FontWeight)) is FontWeight weight)
            text.FontWeight = weight;
        // Unlike the weight, the foreground is always assigned, and becomes null when the result
        // is not a Brush.
        text.Foreground = ConvertWith("BoardChipFgConverter", isSelected, typeof(Brush)) as Brush;
    }

    /// <summary>
    /// Follows the data context of a template root and keeps its elements in step with the item's properties.
    /// </summary>
    private abstract class ItemBinding<T> where T : class, INotifyPropertyChanged
    {
        /// <summary>
        /// Gives subclasses access to the owning control's converter helpers.
        /// </summary>
        protected readonly ServerContentControl Owner;

        /// <summary>
        /// Holds the item whose PropertyChanged handler is subscribed, so the handler can be
        /// removed when another item arrives or on Release.
        /// </summary>
        protected T? Item { get; private set; }

        protected ItemBinding(ServerContentControl owner, FrameworkElement root)
        {
            Owner = owner;
            // Data-context values that are not a T are ignored, so the elements keep showing the
            // last attached item.
            root.DataContextChanged += (_, args) =>
            {
                if (args.NewValue is T item)
                    Attach(item);
            };
        }

        /// <summary>
        /// The old item is always unsubscribed first, so the handler stays on one item at most even
        /// when the same item is attached twice.
        /// </summary>
        public void Attach(T? item)
        {
            if (Item != null)
                Item.PropertyChanged -= OnItemPropertyChanged;

            // A null item only detaches the previous one and leaves the elements untouched.
            if (item == null)
                return;

            Item = item;
            item.PropertyChanged += OnItemPropertyChanged;
            // Refreshes every element at once, because the new item may differ from the previous
            // one in any property.
            UpdateAll(item);
        }

        /// <summary>
        /// Removes the handler so the item no longer keeps this binding or its elements alive
        /// through its event.
        /// </summary>
        public void Release()
        {
            if (Item != null)
                Item.PropertyChanged -= OnItemPropertyChanged;
        }

        private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (sender is not T item)
                return;

            // An empty or null property name is the INotifyPropertyChanged convention for "all
            // properties changed".
            if (string.IsNullOrEmpty(e.PropertyName))
                UpdateAll(item);
            else
                Update(item, e.PropertyName);
        }

        protected abstract void UpdateAll(T item);

        /// <summary>
        /// Subclasses switch on the name and ignore properties they do not display.
        /// </summary>
        protected abstract void Update(T item, string propertyName);
    }

    /// <summary>
    /// A board row of a round: contract, declarer, lead, board label and the board detail popup.
    /// </summary>
    private sealed class BoardInRoundRowBinding : ItemBinding<ObservableBoardInRound>
    {
        private readonly Grid root;
        private readonly CloseableFlyout detailFlyout;
        private readonly TextBlock contractText;
        private readonly TextBlock declarerText;
        private readonly TextBlock leadText;
        private readonly TextBlock boardLabelText;
        /// <summary>
        /// Set only while the detail popup is shown, because the control is loaded on demand and
        /// unloaded again on hide.
        /// </summary>
        private BoardDetailControl? boardDetail;

        public BoardInRoundRowBinding(ServerContentControl owner, Grid root, CloseableFlyout detailFlyout,
            TextBlock contractText, TextBlock declarerText, TextBlock leadText, TextBlock boardLabelText)
            : base(owner, root)
        {
            this.root = root;
            this.detailFlyout = detailFlyout;
            this.contractText = contractText;
            this.declarerText = declarerText;
            this.leadText = leadText;
            this.boardLabelText = boardLabelText;
        }

        protected override void UpdateAll(ObservableBoardInRound item)
        {
            // The popup state comes first so the detail control exists before the selected detail
            // is assigned to it.
            UpdateShowBoardDetail(item.ShowBoardDetail);
            UpdateSelectedBoardDetail(item.SelectedBoardDetail);
            UpdateContract(item.Contract);
            UpdateBoardLabel(item.BoardLabel);
        }

        protected override void Update(ObservableBoardInRound item, string propertyName)
        {
            switch (propertyName)
            {
                case nameof(ObservableBoardInRound.ShowBoardDetail):
                    UpdateShowBoardDetail(item.ShowBoardDetail);
                    break;
                case nameof(ObservableBoardInRound.SelectedBoardDetail):
                    UpdateSelectedBoardDetail(item.SelectedBoardDetail);
                    break;
                case nameof(ObservableBoardInRound.Contract):
                    UpdateContract(item.Contract);
                    break;
                case nameof(ObservableBoardInRound.BoardLabel):
                    UpdateBoardLabel(item.BoardLabel);
                    break;
            }
        }

        private void UpdateShowBoardDetail(bool show)
        {
            // The popup is opened or closed before the detail control is loaded or unloaded.
            detailFlyout.IsOpened = show;

            if (show)
            {
                // The detail control is only loaded while it is shown.
                boardDetail = root.FindName("tableRowBoardDetail") as BoardDetailControl;
                // When the control is loaded, it receives the attached item's current detail at
                // once. Later changes arrive through UpdateSelectedBoardDetail.
                if (boardDetail != null)
                    boardDetail.Viewmodel = Item?.SelectedBoardDetail;
                return;
            }

            // Unloading releases the loaded element, and clearing the field stops later detail
            // updates from reaching it.
            if (boardDetail != null)
                XamlMarkupHelper.UnloadObject(boardDetail);
            boardDetail = null;
        }

        private void UpdateSelectedBoardDetail(BoardDetailViewModel? detail)
        {
            // With no detail control loaded the new detail is dropped. It is read again from the
            // item the next time the popup opens.
            if (boardDetail != null)
                boardDetail.Viewmodel = detail;
        }

        private void UpdateContract(BridgeContract? contract)
        {
            // Declarer and lead are written for a non-null contract and cleared otherwise. The contract text is set
            // in every case, and the converter is given null when there is no contract.
            if (contract != null)
            {
                // A converter result that is not a string falls back to an empty declarer text.
                declarerText.Text = Owner.ConvertWith("DeclarerConverter", contract.DeclarerOrDeclaringSide, typeof(string)) as string ?? string.Empty;
                SuitText.SetSource(leadText, contract.LeadCardDescription);
            }
            else
            {
                declarerText.Text = string.Empty;
                SuitText.SetSource(leadText, string.Empty);
            }

            // The converter receives null when there is no contract. A non-string result passes
            // null on to SetSource.
            SuitText.SetSource(contractText, Owner.ConvertWith("ContractConverter", contract, typeof(string)) as string);
        }

        /// <summary>
        /// A null label is shown as an empty text.
        /// </summary>
        private void UpdateBoardLabel(string? boardLabel) =>
            boardLabelText.Text = boardLabel ?? string.Empty;
    }

    /// <summary>
    /// A board number chip of a scoring group, underlined and emphasised while the board is selected.
    /// </summary>
    private sealed class BoardChipBinding : ItemBinding<ObservableBoardInScoringGroup>
    {
        /// <summary>
        /// The chip's border receives the underline brush and is also the root whose data context
        /// is followed.
        /// </summary>
        private readonly Border chipBorder;
        private readonly TextBlock numberText;
        private readonly TextBlock chipText;

        public BoardChipBinding(ServerContentControl owner, Border chipBorder, TextBlock numberText, TextBlock chipText)
            : base(owner, chipBorder)
        {
            this.chipBorder = chipBorder;
            this.numberText = numberText;
            this.chipText = chipText;
        }

        protected override void UpdateAll(ObservableBoardInScoringGroup item)
        {
            UpdateIsSelectedBoard(item.IsSelectedBoard);
            UpdateBoardNumber(item.BoardNumber);
        }

        protected override void Update(ObservableBoardInScoringGroup item, string propertyName)
        {
            switch (propertyName)
            {
                case nameof(ObservableBoardInScoringGroup.IsSelectedBoard):
                    UpdateIsSelectedBoard(item.IsSelectedBoard);
                    break;
                case nameof(ObservableBoardInScoringGroup.BoardNumber):
                    UpdateBoardNumber(item.BoardNumber);
                    break;
            }
        }

        private void UpdateIsSelectedBoard(bool isSelected)
        {
            Owner.ApplyUnderline(chipBorder, isSelected);
            // Only the chip text is restyled; the number text keeps its weight and foreground.
            Owner.ApplyChipStyle(chipText, isSelected);
        }

        /// <summary>
        /// Both text blocks show the same number. For example, board 7 writes "7" into the number
        /// text and into the chip text.
        /// </summary>
        private void UpdateBoardNumber(int boardNumber)
        {
            numberText.Text = boardNumber.ToString();
            chipText.Text = boardNumber.ToString();
        }
    }

    /// <summary>
    /// A scoring group chip, underlined and emphasised while the group is selected.
    /// </summary>
    private sealed class GroupChipBinding : ItemBinding<ObservableScoringGroup>
    {
        private readonly Border chipBorder;
        private readonly TextBlock markerText;
        private readonly TextBlock nameText;

        /// <summary>
        /// The chip border is passed to the base as the root, so a data-context change on the chip
        /// attaches the new group.
        /// </summary>
        public GroupChipBinding(ServerContentControl owner, Border chipBorder, TextBlock markerText, TextBlock nameText)
            : base(owner, chipBorder)
        {
            this.chipBorder = chipBorder;
            this.markerText = markerText;
            this.nameText = nameText;
        }

        protected override void UpdateAll(ObservableScoringGroup item)
        {
            UpdateIsSelectedGroup(item.IsSelectedGroup);
            UpdateName(item.Name);
        }

        protected override void Update(ObservableScoringGroup item, string propertyName)
        {
            switch (propertyName)
            {
                case nameof(ObservableScoringGroup.IsSelectedGroup):
                    UpdateIsSelectedGroup(item.IsSelectedGroup);
                    break;
                case nameof(ObservableScoringGroup.Name):
                    UpdateName(item.Name);
                    break;
            }
        }

        private void UpdateIsSelectedGroup(bool isSelected)
        {
            Owner.ApplyUnderline(chipBorder, isSelected);
            // Marker and name are both emphasised while the group is selected, but only the name
            // text is given a value by this binding.
            Owner.ApplyChipStyle(markerText, isSelected);
            Owner.ApplyChipStyle(nameText, isSelected);
        }

        /// <summary>
        /// A null group name is shown as an empty text.
        /// </summary>
        private void UpdateName(string? name) =>
            nameText.Text = name ?? string.Empty;
    }
}
