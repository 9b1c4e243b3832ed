namespace Valdatix.Companion.Declarations.Enums;

/// <summary>
/// File owner.
/// </summary>
public enum FileOwner
{
    /// <summary>
    /// Not database maintained yet.
    /// </summary>
    None,

    /// <summary>
    /// Mobile device.
    /// </summary>
    Mobile,

    /// <summary>
    /// Desktop application.
    /// </summary>
    Desktop,
}
