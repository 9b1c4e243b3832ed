/*
 * Attaches a language's native name and country code to a field, both read-only.
 */
namespace Valdatix.Companion.Declarations.Attributes;

[AttributeUsage(AttributeTargets.Field)]
public sealed class LanguageAttribute(string nativeName, string countryCode) : Attribute
{
    public string NativeName { get; } = nativeName;

    public string CountryCode { get; } = countryCode;
}
