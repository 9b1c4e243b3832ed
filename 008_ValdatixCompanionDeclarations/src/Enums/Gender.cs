namespace Valdatix.Companion.Declarations.Enums;

/// <summary>
/// Gender.
/// </summary>
public enum Gender
{
    /// <summary>
    /// Gender not specified.
    /// </summary>
    Unspecified,

    /// <summary>
    /// Male.
    /// </summary>
    Male,

    /// <summary>
    /// Female.
    /// </summary>
    Female,
}
