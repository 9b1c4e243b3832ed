/*
 * Answers file-picker requests without showing any dialog. Open requests return a fixed sample
 * file path under wwwroot for the chosen format. Save requests create wwwroot/export if needed and
 * return a new, uniquely named path inside it. The overloads without a format list pass a
 * Csv-and-Excel list to the full overloads. Those overloads pick the preferred format, or the
 * first listed format when the preferred one is None, and hand it to the private path builders.
 * Directory picking is not offered.
 */
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;

namespace Valdatix.Companion.Services;

public class BrowserFilePickerService : IFilePickerService
{
    /// <summary>
    /// Candidate list for the overloads that take only a preferred format. Because it is non-empty,
    /// those overloads never take the null branch.
    /// </summary>
    private static readonly FileFormat[] m_allFormats = { FileFormat.Csv, FileFormat.Excel };

    public Task<string?> PickSaveFileAsync(FileFormat preferredFormat, string? defaultPath = null)
    {
        return PickSaveFileAsync(m_allFormats, preferredFormat, defaultPath);
    }

    public Task<string?> PickSaveFileAsync(FileFormat[] fileFormats, FileFormat preferredFormat,
        string? defaultPath = null)
    {
        // A null or empty format list yields null, as if the user cancelled. A None preferred
        // format falls back to the first listed format.
        return Task.FromResult(fileFormats != null && fileFormats.Any() ? GetSaveFile(preferredFormat == FileFormat.None ?
            fileFormats.First() : preferredFormat) : null);
    }

    public Task<string[]?> PickOpenFileAsync(FileFormat preferredFormat, string? defaultPath = null)
    {
        return PickOpenFileAsync(m_allFormats, preferredFormat, defaultPath);
    }

    public Task<string[]?> PickOpenFileAsync(FileFormat[] fileFormats, FileFormat preferredFormat,
        string? defaultPath = null)
    {
        // Unlike the save overload, this runs inside Task.Run. An unknown format's exception is
        // therefore stored in the task and surfaces on await, not when the method is called.
        return Task.Run(() => fileFormats != null && fileFormats.Any() ? GetOpenFile(preferredFormat == FileFormat.None ?
            fileFormats.First() : preferredFormat) : null);
    }

    public Task<string[]?> PickDirectoryAsync(string? defaultPath = null)
    {
        // Callers get this exception synchronously, before any task exists.
        throw new NotSupportedException();
    }

    private static string[] GetOpenFile(FileFormat format)
    {
        // Any format other than Csv or Excel throws. This can happen when None is the preferred
        // format and the first entry of the list is also None.
        return format switch
        {
            FileFormat.Csv => new[] { "wwwroot/CsvImportTest.csv" },
            FileFormat.Excel => new[] { "wwwroot/ExcelImportTest.xlsx" },
            _ => throw new ArgumentOutOfRangeException(nameof(format), format, null)
        };
    }

    private static string GetSaveFile(FileFormat format)
    {
        // The folder is created before the path is returned, so a caller can write to that path
        // straight away.
        if (!new DirectoryInfo("wwwroot/export").Exists)
        {
            Directory.CreateDirectory("wwwroot/export");
        }

        // Each call draws a new Guid, so repeated saves get distinct names such as
        // Export_<guid>.xlsx inside wwwroot/export.
        return format switch
        {
            FileFormat.Csv => Path.Combine("wwwroot/export", $"Export_{Guid.NewGuid()}.csv"),
            FileFormat.Excel => Path.Combine("wwwroot/export", $"Export_{Guid.NewGuid()}.xlsx"),
            _ => throw new ArgumentOutOfRangeException(nameof(format), format, null)
        };
    }
}
