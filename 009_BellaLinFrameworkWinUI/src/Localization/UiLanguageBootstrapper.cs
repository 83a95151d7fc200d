using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Windows.Globalization;

namespace BellaLin.Framework.WinUI.Localization
{
    /// <summary>
    /// One entry of the UI language picker: an empty Tag means the Windows
    /// UI language (the default, using the ordinary packaged-resource
    /// fallback list); a non-empty Tag is a culture forced on top of it.
    /// </summary>
    public sealed record UiLanguageOption(string Tag, string DisplayName)
    {
        public override string ToString() => DisplayName;
    }

    /// <summary>
    /// Forces the UI language on top of the Windows setting.
    /// Packaged apps resolve resources along ApplicationLanguages'
    /// override-then-user-profile fallback list, so forcing is a one-line
    /// PrimaryLanguageOverride assignment; the CultureInfo pair keeps
    /// dates and numbers on the forced language.
    /// </summary>
    public static class UiLanguageBootstrapper
    {
        /// <summary>
        /// Packaged languages, in picker order.
        /// </summary>
        public static readonly IReadOnlyList<string> SupportedLanguages = new[]
        {
            "en", "nl", "de", "fr", "it", "es", "da", "nb", "pl", "sv"
        };
        public static string AppliedLanguage { get; private set; } = string.Empty;

        /// <summary>
        /// Applies the forced language, or the Windows UI language when the
        /// tag is empty or not one of SupportedLanguages. A pseudolocalized
        /// language forces through the loader only.
        /// </summary>
        public static void Apply(string languageTag)
        {
            // Any tag outside the list, including null, becomes empty, which clears the override
            // back to the Windows language.
            var forced = SupportedLanguages.Contains(languageTag)
                ? languageTag
                : string.Empty;

            ApplicationLanguages.PrimaryLanguageOverride = forced;

            // The UI culture changes only for a forced language. Clearing the override leaves the
            // current culture as it was.
            if (forced.Length > 0 && forced != PseudoLanguage)
            {
                var culture = System.Globalization.CultureInfo.GetCultureInfo(forced);
                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;
                System.Globalization.CultureInfo.CurrentUICulture = culture;
            }

            // Records the effective tag, for example "de" after Apply("de") or empty after
            // Apply("xx").
            AppliedLanguage = forced;
        }

        /// <summary>
        /// The picker entries for a settings view: the Windows UI language
        /// (empty tag) followed by the supported languages, each labeled in
        /// its own language.
        /// </summary>
        public static IReadOnlyList<UiLanguageOption> GetOptions(string windowsLanguageCaption) =>
            new List<UiLanguageOption>
            {
                new UiLanguageOption(string.Empty, windowsLanguageCaption),
            }.Concat(SupportedLanguages.Select(
                tag => new UiLanguageOption(tag, NativeName(tag)))).ToList();

        private const string PseudoLanguage = "qps-ploc";

        private static string NativeName(string tag)
        {
            if (tag == PseudoLanguage)
                return "Pseudo (qps-ploc)";

            // Uppercase only the first character, leaving the rest of the
            // native name as it is.
            var name = System.Globalization.CultureInfo.GetCultureInfo(tag).NativeName;
            // Uses the language's own casing rules. For example, "français" becomes "Français".
            return char.ToUpper(name[0],
                       System.Globalization.CultureInfo.GetCultureInfo(tag))
                + name.Substring(1);
        }
    }
}
