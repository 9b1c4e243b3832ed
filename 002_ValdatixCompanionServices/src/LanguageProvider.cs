/*
 * Builds the list of selectable UI languages from the LanguageAttribute metadata on the Language
 * enum, picks a default from the installed UI culture, and applies a chosen language to the
 * running threads. Languages is computed once, when the class is first used. DefaultLanguage is
 * evaluated again on every read, so it queries the OS culture each time.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Valdatix.Companion.Declarations.Attributes;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.Services
{
    public static class LanguageProvider
    {
        /// <summary>
        /// Every Language member needs a LanguageAttribute, otherwise reading NativeName on the
        /// null attribute throws while the type initializes.
        /// </summary>
        public static LanguageItem[] Languages { get; } = CreateLanguageItems();

        /// <summary>
        /// Prefers the language whose country code matches the installed UI culture name and falls
        /// back to English, so First throws if the enum has no English member.
        /// </summary>
        public static LanguageItem DefaultLanguage =>
            Languages.FirstOrDefault(l => l.CountryCode == GetInstalledUICultureName()) ??
            Languages.First(l => l.Language == Language.English);

        /// <summary>
        /// On macOS the name comes from MacOsSystemInfo instead of InstalledUICulture;
        /// DefaultLanguage compares it with CountryCode as an exact string match.
        /// </summary>
        private static string GetInstalledUICultureName()
        {
            if (!OsInformation.IsOsx)
                return CultureInfo.InstalledUICulture.Name;
            return Declarations.Class.MacOsSystemInfo.GetSystemLanguage();
        }

        public static void SetLanguage(LanguageItem languageItem)
        {
            // The true argument lets the user's overrides of that culture take effect. Setting
            // both the current thread and DefaultThreadCurrentUICulture switches this thread at
            // once and also covers threads that have not set their own UI culture.
            var culture = new CultureInfo(GetCultureName(languageItem.CountryCode), true);
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }

        /// <summary>
        /// An unknown code makes GetCultureInfo throw, and then the default language's culture is
        /// used. If that one is also unknown, the exception propagates.
        /// </summary>
        private static string GetCultureName(string countryCode)
        {
            try
            {
                return CultureInfo.GetCultureInfo(countryCode).Name;
            }
            catch
            {
                return CultureInfo.GetCultureInfo(DefaultLanguage.CountryCode).Name;
            }
        }

        private static LanguageItem[] CreateLanguageItems()
        {
            // Each enum value is looked up by name through reflection to read its attribute. The
            // array follows the order of GetValues, which sorts by the underlying numbers.
            return System.Enum.GetValues<Language>().Select(language => new
            {
                language
                ,
                languageMemberInfo = typeof(Language).GetMember(language.ToString()).First()
            }).Select(c => new
            {
                c.language,
                languageAttribute = c.languageMemberInfo.GetCustomAttribute<LanguageAttribute>()
            }).Select(c => new LanguageItem(c.language, c.languageAttribute.NativeName, c.languageAttribute.CountryCode))
                .ToArray();
        }
    }
}
