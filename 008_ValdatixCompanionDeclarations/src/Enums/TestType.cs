namespace Valdatix.Companion.Declarations.Enums;

/// <summary>
/// Test types.
/// </summary>
public enum TestType
{
    /// <summary>
    /// Undefined value.
    /// </summary>
    None,

    /// <summary>
    /// Manual screening procedure.
    /// </summary>
    ManualScreening,

    /// <summary>
    /// Manual threshold procedure.
    /// </summary>
    ManualThreshold,
}
