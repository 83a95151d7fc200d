/*
 * View models for a named settings profile and its settings, arranged as a tree whose change flags
 * roll up. A profile is the Parent of its settings, and a setting is the Parent of its option
 * groups. Both HasChanges getters also ask the children, and clearing HasChanges on a node first
 * clears it on its direct children. Renames, default changes and deletion are reported through
 * events, and Clone gives a copy its own setting and option group instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Commands;

namespace BellaLin.Framework.WinUI.Viewmodels
{
    public class SettingsProfileViewmodel : UndoRedoViewmodel<object>
    {
        public event EventHandler DefaultChanged;
        public event EventHandler DeletedChanged;
        public event EventHandler<ProfileCopiedEventArgs> CopyCreated;
        public event EventHandler<ProfileNameChangedEventArgs> NameChanged;

        private string _name;
        private bool _isDefault, _nameEditingInProgress, _hasBeenRenamed;
        private string _previousName;
        private bool _isDeleted;
        private List<SettingViewmodel> _settings;

        public SettingsProfileViewmodel(string name, IEnumerable<SettingViewmodel> settings, bool isDefault = false, bool canBeEdited = true)
        {
            CanBeEdited = canBeEdited;
            _name = name ?? throw new ArgumentNullException(nameof(name));
            _isDefault = isDefault;
            // ToList gives the profile its own list, and the Settings setter makes the profile the
            // Parent of every setting. A setting that gets HasChanges true therefore sets the
            // profile's flag too.
            Settings = settings.ToList();
            // Passing false also clears HasChanges on every setting.
            HasChanges = false; // This inits change tracking, but we can ignore the first change...
            HaveChangesBeenReset = true;
        }

        public override bool HasChanges
        {
            get
            {
                // This is true if the profile itself or any setting has changes, so it can be true
                // while the profile's own flag is false.
                return base.HasChanges || Settings.Any(s => s.HasChanges);
            }
            set
            {
                // Clearing cascades to every setting before the base flag is cleared. Setting true
                // touches only the profile's own flag.
                if (!value)
                {
                    foreach (var setting in Settings)
                    {
                        setting.HasChanges = false;
                    }
                }

                base.HasChanges = value;
            }
        }

        public bool IsExternal => !CanBeEdited;
        public bool CanBeEdited { get; set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (value == _name) return;

                // Only the first real rename records PreviousName and raises NameChanged. For
                // example, renaming "A" to "B" sets PreviousName to "A", and a later rename from
                // "B" to "C" keeps "A". The last argument is true when the profile had no changes
                // at that moment.
                if (!value.IsNullOrWhiteSpace() && _name != null && !HasBeenRenamed)
                {
                    _hasBeenRenamed = true;
                    _previousName = _name;
                    OnPropertyChanged(nameof(HasBeenRenamed), true);
                    NameChanged?.Invoke(this, new ProfileNameChangedEventArgs(_previousName, value, !HasChanges));
                }

                // A blank value keeps the current _name, but Name is still notified below, so a
                // bound editor shows the kept name again. Renaming skips HasChanges.
                if (!value.IsNullOrWhiteSpace())
                {
                    _name = value;
                }

                OnPropertyChanged(nameof(Name), true);
                NameEditingInProgress = false;
            }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                if (_isDefault == value)
                {
                    return;
                }

                _isDefault = value;

                // The second argument is skipHasChanges, so only becoming default marks the
                // profile as changed, and clearing the flag does not.
                OnPropertyChanged(nameof(IsDefault), !_isDefault);
                RaiseCommandCanExecuteChanged();
                // DefaultChanged fires only when the profile becomes default, and not while
                // BlockChangeNotifications is set.
                if (_isDefault && !BlockChangeNotifications)
                {
                    OnDefaultChanged();
                }
            }
        }

        public bool NameEditingInProgress
        {
            get { return _nameEditingInProgress; }
            set
            {
                if (value == _nameEditingInProgress)
                {
                    return;
                }

                _nameEditingInProgress = value;
                OnPropertyChanged(skipHasChanges: true);
            }
        }

        public bool HasBeenRenamed { get { return _hasBeenRenamed; } }

        public string PreviousName { get { return _previousName; } }

        public bool IsDeleted
        {
            get { return _isDeleted; }
            set
            {
                if (value == _isDeleted)
                {
                    return;
                }

                _isDeleted = value;
                // This marks HasChanges unless notifications are blocked, while DeletedChanged
                // below is raised in either case.
                OnPropertyChanged();
                OnDeletedChanged();
            }
        }

        public List<SettingViewmodel> Settings
        {
            get { return _settings; }
            // A null list is stored as it is, and any other list has every setting reparented to
            // this profile.
            set
            {
                _settings = value;
                if (_settings != null)
                {
                    foreach (var setting in _settings)
                    {
                        setting.Parent = this;
                    }
                }
            }
        }

        protected void OnDefaultChanged()
        {
            DefaultChanged?.Invoke(this, new EventArgs());
        }

        protected void OnDeletedChanged()
        {
            DeletedChanged?.Invoke(this, new EventArgs());
        }

        protected override RestoreResult RestoreState(object state)
        {
            // NotSet falls into the throwing default branch of Undo and Redo once either stack
            // holds a state.
            return RestoreResult.NotSet;
        }

        public SettingsProfileViewmodel Clone(string newName)
        {
            if (newName == Name)
            {
                throw new ArgumentException($"The new name ({newName}) must be different from the current name ({Name})");
            }
            // MemberwiseClone is shallow, so the copy shares fields, event subscribers and the
            // settings list with this profile until they are replaced below.
            var clone = (SettingsProfileViewmodel)MemberwiseClone();
            // NameChanged subscribers belong to the original, so the clone drops them before its
            // name is assigned while it still shares _name and the old rename state.
            clone.NameChanged = null;
            clone.Name = newName;
            // The Name assignment above can mark the copy as renamed, and this clears that flag.
            clone._hasBeenRenamed = false;
            clone.RegisterCommands();
            // Cloning each setting gives the copy its own list whose items have the copy as
            // Parent, while the original's settings keep the original as Parent.
            clone.Settings = Settings.Select(setting => setting.Clone()).ToList();

            return clone;
        }

        protected override IEnumerable<UndoableCommand> RegisterCommands()
        {
            return new List<UndoableCommand>();
        }

        public class ProfileCopiedEventArgs(SettingsProfileViewmodel copy) : EventArgs
        {
            public SettingsProfileViewmodel Copy { get; } = copy;
        }

        public class ProfileNameChangedEventArgs(string oldName, string newName, bool resetHasChanges) : EventArgs
        {
            public string OldName { get; } = oldName;
            public string NewName { get; } = newName;
            public bool ResetHasChanges { get; } = resetHasChanges;
        }
    }

    public class SettingViewmodel : UndoRedoViewmodel<object>
    {
        private List<GroupedOptions> _optionsGroups;

        public SettingViewmodel(string id, string header, IEnumerable<GroupedOptions> options)
        {
            Id = id;
            // The setter makes this setting the Parent of each group before HasChanges is cleared
            // below, and clearing it also clears every group.
            OptionGroups = options.ToList();
            Header = header;
            HasChanges = false; // This inits change tracking, but we can ignore the first change...
            HaveChangesBeenReset = true;
        }

        public override bool HasChanges
        {
            get
            {
                return base.HasChanges || OptionGroups.Any(g => g.HasChanges);
            }
            set
            {
                if (!value)
                {
                    foreach (var group in OptionGroups)
                    {
                        group.HasChanges = false;
                    }
                }
                base.HasChanges = value;
            }
        }

        protected override RestoreResult RestoreState(object state)
        {
            return RestoreResult.NotSet;
        }

        protected override IEnumerable<UndoableCommand> RegisterCommands()
        {
            return new List<UndoableCommand>();
        }

        public string Header { get; set; }

        public string Id { get; }

        public List<GroupedOptions> OptionGroups
        {
            get { return _optionsGroups; }
            set
            {
                _optionsGroups = value;
                if (value != null)
                {
                    foreach (var group in _optionsGroups)
                    {
                        group.Parent = this;
                    }
                }
            }
        }

        public SettingViewmodel Clone()
        {
            var clone = (SettingViewmodel)MemberwiseClone();
            // The groups are cloned and reparented to the clone, but the clone's own Parent still
            // points at the original profile until SettingsProfileViewmodel.Clone reassigns it
            // through its Settings setter.
            clone.OptionGroups = OptionGroups.Select(groupedOption => groupedOption.Clone()).ToList();

            return clone;
        }
    }
}
