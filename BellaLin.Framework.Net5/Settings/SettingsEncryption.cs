using System;
using System.Security.Cryptography;
using System.Text;

namespace BellaLin.Framework.Net5.Settings
{
    /// <summary>Encrypts a setting for the current Windows user (DPAPI), as Base64 text; empty stays empty.</summary>
    public static class SettingsEncryption
    {
        public static string Encrypt(string text) => string.IsNullOrEmpty(text) ? ""
            : Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser));

        public static string Decrypt(string encrypted) => string.IsNullOrEmpty(encrypted) ? ""
            : Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(encrypted), null, DataProtectionScope.CurrentUser));
    }
}
