using Valdatix.Companion.Declarations.Attributes;

namespace Valdatix.Companion.Declarations.Enums;

/// <summary>
/// Application languages.
/// </summary>
public enum Language
{
    /// <summary>
    /// English.
    /// </summary>
    [Attributes.Language(
        "English",
        "en-US")]
    English,

    /// <summary>
    /// German.
    /// </summary>
    [Attributes.Language(
        "Deutsch",
        "de-DE")]
    German,

    /// <summary>
    /// Spanish.
    /// </summary>
    [Attributes.Language(
        "Español",
        "es-ES")]
    Spanish,

    /// <summary>
    /// French.
    /// </summary>
    [Attributes.Language(
        "Français",
        "fr-FR")]
    French,

    /// <summary>
    /// Hungarian.
    /// </summary>
    [Attributes.Language(
        "Magyar",
        "hu")]
    Hungarian,

    /// <summary>
    /// Polish.
    /// </summary>
    [Attributes.Language(
        "Polski",
        "pl")]
    Polish,

    /// <summary>
    /// Turkish.
    /// </summary>
    [Attributes.Language(
        "Türkçe",
        "tr")]
    Turkish,

    /// <summary>
    /// Korean.
    /// </summary>
    [Attributes.Language(
        "한국어",
        "ko")]
    Korean,
}
