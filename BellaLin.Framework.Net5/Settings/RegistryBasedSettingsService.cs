using System;
using Microsoft.Win32;

namespace BellaLin.Framework.Net5.Settings
{
    /// <summary>
    /// Settings kept as values under HKCU\Software\company\application\section, or under a profile
    /// subkey of that section. A value that is absent gives the caller's default.
    /// </summary>
    public abstract class RegistryBasedSettingsService
    {
        private readonly string _company;
        private readonly string _application;
        private readonly string _section;

        protected RegistryBasedSettingsService(string company, string application, string section)
        {
            _company = company;
            _application = application;
            _section = section;
        }

        public abstract void Load();

        public abstract void Persist();

        protected string CreateSectionPath() => $@"Software\{_company}\{_application}\{_section}";

        protected string CreateFullSectionPath(string profile) => profile == null ? CreateSectionPath() : CreateSectionPath() + @"\" + profile;

        private object GetValue(string name, string profile)
        {
            using var key = Registry.CurrentUser.OpenSubKey(CreateFullSectionPath(profile));
            return key?.GetValue(name);
        }

        private void SaveValue(string name, object value, RegistryValueKind kind, string profile)
        {
            using var key = Registry.CurrentUser.CreateSubKey(CreateFullSectionPath(profile));
            key.SetValue(name, value, kind);
        }

        protected bool GetBooleanSetting(string name, bool defaultValue, string profile = null)
            => GetValue(name, profile) is { } value ? Convert.ToInt64(value) != 0 : defaultValue;

        protected long GetIntegerSetting(string name, long defaultValue, string profile = null)
            => GetValue(name, profile) is { } value ? Convert.ToInt64(value) : defaultValue;

        protected string GetStringSetting(string name, string defaultValue, string profile = null)
            => GetValue(name, profile) as string ?? defaultValue;

        protected TEnum GetEnumSetting<TEnum>(string name, TEnum defaultValue, string profile = null) where TEnum : struct, Enum
            => Enum.TryParse(GetValue(name, profile) as string, out TEnum value) ? value : defaultValue;

        protected void SaveBooleanSetting(string name, bool value, string profile = null)
            => SaveValue(name, value ? 1 : 0, RegistryValueKind.DWord, profile);

        protected void SaveIntegerSetting(string name, long value, string profile = null)
            => SaveValue(name, value, RegistryValueKind.QWord, profile);

        protected void SaveStringSetting(string name, string value, string profile = null)
            => SaveValue(name, value ?? string.Empty, RegistryValueKind.String, profile);

        protected void SaveEnumSetting<TEnum>(string name, TEnum value, string profile = null) where TEnum : struct, Enum
            => SaveValue(name, value.ToString(), RegistryValueKind.String, profile);
    }

    public static class RegistryUtilities
    {
        /// <summary>Renames a subkey by copying its tree to the new name and deleting the old one; false when the old one is missing or the new one exists.</summary>
        public static bool RenameSubKey(RegistryKey parentKey, string oldName, string newName)
        {
            using var source = parentKey.OpenSubKey(oldName);
            if (source == null || parentKey.OpenSubKey(newName) != null)
                return false;
            using (var target = parentKey.CreateSubKey(newName))
                CopyKey(source, target);
            parentKey.DeleteSubKeyTree(oldName);
            return true;
        }

        private static void CopyKey(RegistryKey source, RegistryKey target)
        {
            foreach (var name in source.GetValueNames())
                target.SetValue(name, source.GetValue(name), source.GetValueKind(name));
            foreach (var subKeyName in source.GetSubKeyNames())
            {
                using var sourceSub = source.OpenSubKey(subKeyName);
                using var targetSub = target.CreateSubKey(subKeyName);
                CopyKey(sourceSub, targetSub);
            }
        }
    }
}
