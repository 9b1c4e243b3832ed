using Valdatix.Companion.Declarations.Enums;

namespace Valdatix.Companion.Declarations.Interfaces;

/// <summary>
/// File service.
/// </summary>
public interface IFilePickerService
{
    /// <summary>
    /// Shows a save file dialog.
    /// </summary>
    /// <param name="preferredFormat">The preferred format.</param>
    /// <param name="defaultPath">The default path.</param>
    /// <returns>The picked file path.</returns>
    Task<string?> PickSaveFileAsync(
        FileFormat preferredFormat,
        string? defaultPath = null);

    /// <summary>
    /// Shows a save file dialog.
    /// </summary>
    /// <param name="fileFormats">The file formats to select from.</param>
    /// <param name="preferredFormat">The preferred format.</param>
    /// <param name="defaultPath">The default path.</param>
    /// <returns>The picked file path.</returns>
    Task<string?> PickSaveFileAsync(
        FileFormat[] fileFormats,
        FileFormat preferredFormat,
        string? defaultPath = null);

    /// <summary>
    /// Picks a file to open.
    /// </summary>
    /// <param name="preferredFormat">The preferred format.</param>
    /// <param name="defaultPath">The default path.</param>
    /// <returns>The array of file paths or null if not selected anything.</returns>
    Task<string[]?> PickOpenFileAsync(
        FileFormat preferredFormat,
        string? defaultPath = null);

    /// <summary>
    /// Picks a file to open.
    /// </summary>
    /// <param name="fileFormats">The file formats to select from.</param>
    /// <param name="preferredFormat">The preferred format.</param>
    /// <param name="defaultPath">The default path.</param>
    /// <returns>The array of file paths or null if not selected anything.</returns>
    Task<string[]?> PickOpenFileAsync(
        FileFormat[] fileFormats,
        FileFormat preferredFormat,
        string? defaultPath = null);

    /// <summary>
    /// Picks a directory to open.
    /// </summary>
    /// <param name="defaultPath">The default path.</param>
    /// <returns>The directory or null if not selected anything.</returns>
    Task<string[]?> PickDirectoryAsync(string? defaultPath = null);
}
