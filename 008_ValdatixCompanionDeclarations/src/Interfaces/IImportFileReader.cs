using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Models;

namespace Valdatix.Companion.Declarations.Interfaces;

/// <summary>
/// Import file reader.
/// </summary>
public interface IImportFileReader
{
    /// <summary>
    /// Gets the file format.
    /// </summary>
    FileFormat FileFormat { get; }

    /// <summary>
    /// Reads the file sheets.
    /// </summary>
    /// <returns>The list of file sheets.</returns>
    List<ImportFileSheet> ReadSheets();

    /// <summary>
    /// Gets the header for import file.
    /// </summary>
    /// <param name="settings">The import file settings.</param>
    /// <returns>The list of header columns.</returns>
    List<ImportFileHeader> ReadHeader(ImportFileSettings settings);

    /// <summary>
    /// Gets the data for import file.
    /// </summary>
    /// <param name="settings">The import file settings.</param>
    /// <param name="limit">The limit of rows to read.</param>
    /// <returns>The subject list.</returns>
    List<Subject> ReadData(
        ImportFileSettings settings,
        int? limit = null);
}
