/*
 * Describes a selectable language with its native name and country code. Equality and the hash
 * code use the Language value alone, so two items that differ only in name or code count as equal.
 */
using Valdatix.Companion.Declarations.Enums;
using System;

namespace Valdatix.Companion.Declarations.Models
{
    [Serializable]
    public class LanguageItem
    {
        public LanguageItem(Language language, string nativeName, string countryCode)
        {
            Language = language;
            NativeName = nativeName;
            CountryCode = countryCode;
        }

        public Language Language { get; }
        public string NativeName { get; }
        public string CountryCode { get;}

        public override bool Equals(object obj)
        {
            return obj is LanguageItem lang && lang.Language == Language;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Language);
        }
    }
}
