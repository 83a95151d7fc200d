using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.Framework.WinUI.Viewmodels
{
    public class SettingOption : UndoRedoViewmodel<(string description, object value)>
    {
        private object settingValue;
        private string settingDescription = "";

        private bool _pendingInitialSelection;

        public override bool HasChanges {
            get => base.HasChanges;
            set => base.HasChanges = value;
        }

        /// <summary>
        /// Unique per instance, 32 hex digits without hyphens.
        /// </summary>
        public string RadioGroupId { get; } = Guid.NewGuid().ToString("N");

        public SettingOption(object value, Type type, string description,
            bool isSelected = false, string groupId = "")
        {
            // The field is written directly, so constraints and the undo stack are skipped for the
            // initial value.
            settingValue = value;
            SettingType = type;
            SettingDescription = description;

            // No parent exists yet, so this only stores the pending flag for the group
            // constructor.
            IsSelected = isSelected;

            GroupName = groupId;

            HasChanges = false;
            HaveChangesBeenReset = true;
        }

        public string GroupName { get; set; }
        public int Rank { get; set; }

        public int MaxLength { get; set; }
        public bool DigitsOnly { get; set; }
        public bool PadWithZeros { get; set; }

        public Type SettingType { get; }
        public object SettingValue { 
            get => settingValue;
            set {
                // Apply text-input constraints before any comparison so the
                // stored raw characters never reach the output.
                if (SettingType == typeof(string))
                {
                    if (DigitsOnly || MaxLength > 0)
                    {
                        var text = value as string ?? string.Empty;
                        if (DigitsOnly)
                            text = new string(text.Where(char.IsDigit).ToArray());
                        if (MaxLength > 0 && text.Length > MaxLength)
                            text = text.Substring(0, MaxLength);
                        value = text;
                    }
                }

                // Did the setting change?
                if (Equals(value, settingValue))
                    return;

                // Special case for numeric input
                if (SettingType == typeof(int))
                {
                    var s = value?.ToString();

                    // Don't accept null or empty strings
                    if (s.IsNullOrEmpty())
                        value = 0;
                    else
                    {
                        if (int.TryParse(s, out int parsed))
                            value = parsed;
                        else
                            value = 0;
                    }
                }

                var previousValue = settingValue;
                settingValue = value;
                // Pushes the pair as it was before the update, which undo restores.
                PerformUndoablePropertyChanged(((settingDescription, previousValue)), 
                     nameof(SettingValue));
            }
        }

        public string SettingDescription
        {
            get => settingDescription;
            set
            {
                // The field starts empty, so the first comparison has a non-null receiver.
                if (settingDescription.Equals(value))
                    return;
                settingDescription = value;
                // A description change is recorded for undo but does not mark the option as
                // changed.
                PerformUndoablePropertyChanged(((settingDescription, settingValue)), nameof(SettingDescription), skipHasChanges: true);
            }
        }

        /// <summary>
        /// True when this option is the parent group's selected option.
        /// Setting it to true selects this option. Without a parent the
        /// flag is only stored, so a group can pick it up as its initial
        /// selection.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                if (Parent is GroupedOptions parent)
                    return ReferenceEquals(parent.SelectedOption, this);
                return _pendingInitialSelection;
            }
            set
            {
                if (Parent is GroupedOptions parent)
                {
                    // false is ignored under a parent. Deselecting happens only when another
                    // option is selected.
                    if (value)
                        parent.SelectedOption = this;
                }
                else
                {
                    _pendingInitialSelection = value;
                }
            }
        }

        /// <summary>
        /// Notifies bindings that the selection state changed.
        /// </summary>
        internal void RaiseIsSelectedChanged()
        {
            OnPropertyChanged(nameof(IsSelected), true);
        }

        #region Implementation of UndoRedoContainer

        protected override RestoreResult RestoreState((string description, object value) state)
        {
            // Fields are written directly, so no input constraints apply; bindings are
            // notified afterwards.
            settingDescription = state.description;
            settingValue = state.value;
            OnPropertyChanged(nameof(SettingDescription), true);
            OnPropertyChanged(nameof(SettingValue), true);
            return RestoreResult.Completed;
        }
        protected override IEnumerable<UndoableCommand> RegisterCommands()
        {
            return new List<UndoableCommand>();
        }
        #endregion

        public override string ToString()
        {
            return settingValue != null ? (settingValue.ToString()) : "";
        }
    }
}
