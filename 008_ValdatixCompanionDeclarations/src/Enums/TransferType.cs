namespace Valdatix.Companion.Declarations.Enums;

/// <summary>
/// The different types of data transfer.
/// </summary>
public enum TransferType
{
    /// <summary>
    /// No transfer type associated.
    /// </summary>
    None,

    /// <summary>
    /// File transfer protocol.
    /// </summary>
    Ftp,

    /// <summary>
    /// USB file transfer.
    /// </summary>
    Usb,
}
