namespace Valdatix.Companion.Declarations.Enums;

/// <summary>
/// Supported import file formats.
/// </summary>
public enum FileFormat
{
    /// <summary>
    /// Undefined file format.
    /// </summary>
    None,

    /// <summary>
    /// Comma-separated Values.
    /// </summary>
    Csv,

    /// <summary>
    /// Microsoft Excel(TM).
    /// </summary>
    Excel,
}
