namespace Valdatix.Companion.Declarations.Enums;

/// <summary>
/// Screening results.
/// </summary>
public enum ScreeningResult
{
    /// <summary>
    /// Undefined decision.
    /// </summary>
    Undefined,

    /// <summary>
    /// Screening passed.
    /// </summary>
    Pass,

    /// <summary>
    /// Screening failed.
    /// </summary>
    Fail,

    /// <summary>
    /// Incomplete test (e.g. threshold not completed).
    /// </summary>
    Incomplete,
}
