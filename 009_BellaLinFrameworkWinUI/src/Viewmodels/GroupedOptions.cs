/*
 * Models a group of setting options with one selected option, plus dependent groups that are
 * enabled or disabled by a condition on the options. Options and dependent groups get this group
 * as Parent, so each option's IsSelected reads this group's SelectedOption. Changing the selection
 * notifies both the old and the new option. HasChanges combines the group's own flag with the
 * flags of its options and dependent groups, and clearing it clears them all. Clone builds new
 * options and dependent groups rather than sharing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Framework.WinUI.Commands;
using System.Collections.ObjectModel;

namespace BellaLin.Framework.WinUI.Viewmodels
{
    public class GroupedOptions : UndoRedoViewmodel<object>
    {
        #region Private vars

        private SettingOption _selectedOption;
        private ObservableCollection<SettingOption> _options;

        private bool _dependentOptionsEnabled;

        private ObservableCollection<GroupedOptions> _dependenOptions;
        #endregion


        public GroupedOptions(string id, string header, IEnumerable<SettingOption> options)
        {
            Id = id;
            GroupHeader = header;

            var theOptions = options.ToList();
            // Options without a parent report their stored flag here; if several are flagged the
            // first wins, and if none is, the selection stays null.
            var selection =
                theOptions.FirstOrDefault(option => option.IsSelected);

            Options = new ObservableCollection<SettingOption>(theOptions);

            DependentOptions = new ObservableCollection<GroupedOptions>();
            // This rejects every option, so dependent groups stay disabled until
            // SetDependentOptions supplies a real condition.
            DependentOptionsCondition = o => false;

            // Set selected option after the options have been attached to
            // this group.
            SelectedOption = selection;

            // Through the override below, this also clears the flag on every option and dependent
            // group.
            HasChanges = false;
            HaveChangesBeenReset = true;
        }


        #region GroupOption properties

        public string Id { get; }

        /// <summary>
        /// Gets or sets the group's label.
        /// </summary>
        public string GroupHeader { get; set; }

        public string Tail { get; set; }

        public int NumberOfOptions => Options.Count;

        public override bool HasChanges
        {
            get
            {
                // The group's own flag wins; otherwise any changed option or dependent group
                // counts, and dependent groups apply this same rule to their own children.
                if (!base.HasChanges)
                {
                    return Options.Any(o => o.HasChanges) ||
                           DependentOptions.Any(o => o.HasChanges);
                }
                return true;
            }
            set
            {
                // If not changed, change all my children as well
                if (!value)
                {
                    foreach (var option in Options)
                        option.HasChanges = false;

                    foreach (var option in DependentOptions)
                        option.HasChanges = false;
                }

                base.HasChanges = value;
            }
        }

        public SettingOption SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                // Reassigning the current option raises no notifications.
                if (_selectedOption == value)
                    return;

                var previouslySelected = _selectedOption;

                _selectedOption = value;

                OnPropertyChanged("SelectedOption", false);


                // IsSelected is computed from this property, so exactly these two options change
                // state; either may be null.
                previouslySelected?.RaiseIsSelectedChanged();
                value?.RaiseIsSelectedChanged();
            }
        }

        public ObservableCollection<SettingOption> Options
        {
            get { return _options; }
            protected set
            {
                _options = value;
                if (value != null)
                {
                    foreach (var option in _options)
                    {
                        // Without this link, an option's IsSelected would report only its stored
                        // flag.
                        option.Parent = this;
                    }
                }
            }
        }

        public Func<SettingOption, bool> DependentOptionsCondition { get; set; }
        public bool DependentOptionsEnabled
        {
            get { return _dependentOptionsEnabled; }
            set
            {
                if (value == _dependentOptionsEnabled)
                    return;

                _dependentOptionsEnabled = value;
                OnPropertyChanged("DependentOptionsEnabled", true);
            }
        }

        public ObservableCollection<GroupedOptions> DependentOptions
        {
            get { return _dependenOptions; }
            protected set
            {
                _dependenOptions = value;
                if (value != null)
                {
                    foreach (var option in _dependenOptions)
                    {
                        option.Parent = this;
                    }
                }
            }

        }
        /// <summary>
        /// At the end, the condition is evaluated once on the selected option, or on the first
        /// option when none is selected; an empty group with no selection makes First throw.
        /// </summary>
        public void SetDependentOptions(IEnumerable<GroupedOptions> dependentOptions,
            Func<SettingOption, bool> dependentOptionsCondition)
        {
            DependentOptions = new ObservableCollection<GroupedOptions>(dependentOptions);
            DependentOptionsCondition = dependentOptionsCondition;

            // Subscribe to change events, so we can calculate the result
            // when any of our settings changes.
            foreach (var option in Options)
            {
                // The condition sees whichever option raised the event, not necessarily the
                // selected one.
                option.PropertyChanged += (o, e) => CalculateDependentOptionsCondition((SettingOption)o);
            }

            // Calculate the initial DependentOptionsEnabled state.
            CalculateDependentOptionsCondition(SelectedOption ?? Options.First());
        }

        private void CalculateDependentOptionsCondition(SettingOption option)
        {
            var hasValue = DependentOptionsCondition(option);
            // The setter notifies only when the result differs from the current value.
            DependentOptionsEnabled = hasValue;
        }
        #endregion



        #region Implementation of UndoRedoContainer

        protected override RestoreResult RestoreState(object state)
        {
            // Nothing is restored at group level; each option restores its own state.
            return RestoreResult.NotSet;
        }
        protected override IEnumerable<UndoableCommand> RegisterCommands()
        {
            return new List<UndoableCommand>();
        }
        #endregion

        #region Copy Methods
        public GroupedOptions Clone()
        {
            // The clone shares the original's collections and condition delegate until they are
            // replaced below.
            var clone = (GroupedOptions)MemberwiseClone();
            // Cleared so the later SelectedOption assignment is not skipped as equal, and does not
            // notify the original's option. The parent is unset until then, so that assignment
            // marks no change on the original's parent.
            clone._selectedOption = null;
            clone.Parent = null;

            var options = new List<SettingOption>();
            SettingOption selected = null;
            foreach (var option in Options)
            {
                // The clone has no parent yet, so IsSelected stores the original's selection as a
                // flag; Rank is not copied, and each new option gets a freshly generated
                // RadioGroupId.
                var optionClone = new SettingOption(option.SettingValue, 
                    option.SettingType, 
                    option.SettingDescription,
                    false,
                    option.GroupName)
                {
                    IsSelected = option.IsSelected,
                    MaxLength = option.MaxLength,
                    DigitsOnly = option.DigitsOnly,
                    PadWithZeros = option.PadWithZeros
                };
                options.Add(optionClone);
                if (option.IsSelected)
                    selected = optionClone;
            }
            // The setter makes the clone the Parent of each new option.
            clone.Options = new ObservableCollection<SettingOption>(options);

            clone.DependentOptions = new ObservableCollection<GroupedOptions>();

            // Each dependent group is cloned recursively while the condition delegate is shared;
            // this also hooks the new options and evaluates the condition on the first option,
            // because the selection is still null.
            clone.SetDependentOptions(DependentOptions.Select(o => o.Clone()),
                DependentOptionsCondition);

            // And select (now that dependent options are present).
            clone.SelectedOption = selected;
            // When the original is unchanged, the clone ends with every flag cleared, including
            // any set while it was being built.
            if (!HasChanges)
                clone.HasChanges = false;
            // Parent is restored last so the earlier steps touch nothing on the original's parent.
            clone.Parent = Parent;
            return clone;
        }
        #endregion
    }

}
