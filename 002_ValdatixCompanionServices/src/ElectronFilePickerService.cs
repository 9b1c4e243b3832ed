/*
 * Shows open, save and directory dialogs through Electron.NET, attached to the first browser
 * window. The file overloads build dialog options whose filter list starts with the preferred
 * format. A default path is kept only when it names an existing directory. The overloads without a
 * format list use Csv and Excel as candidates. Filter names come from the translated strings and
 * extensions from ToExtensions. Each method returns the Electron dialog result unchanged.
 */
using ElectronNET.API;
using ElectronNET.API.Entities;
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Translations;

namespace Valdatix.Companion.Services;

public class ElectronFilePickerService : IFilePickerService
{
    /// <summary>
    /// Candidate formats for the overloads that take only a preferred format.
    /// </summary>
    private static readonly FileFormat[] m_allFormats = { FileFormat.Csv, FileFormat.Excel };

    /// <summary>
    /// Looked up again on every dialog call, so it follows the current window list. It is null when
    /// no window is open.
    /// </summary>
    private static BrowserWindow? MainWindow => Electron.WindowManager.BrowserWindows.FirstOrDefault();

    public async Task<string?> PickSaveFileAsync(FileFormat preferredFormat, string? defaultPath = null)
    {
        // The null-forgiving operator only silences the nullability warning; it does not check
        // that a window exists.
        return await Electron.Dialog.ShowSaveDialogAsync(MainWindow!,
            CreateSaveDialogOptions(m_allFormats, preferredFormat, defaultPath));
    }

    public async Task<string?> PickSaveFileAsync(FileFormat[] fileFormats, FileFormat preferredFormat,
        string? defaultPath = null)
    {
        return await Electron.Dialog.ShowSaveDialogAsync(MainWindow!,
            CreateSaveDialogOptions(fileFormats, preferredFormat, defaultPath));
    }

    public Task<string[]?> PickOpenFileAsync(FileFormat preferredFormat, string? defaultPath = null)
    {
        // The open overloads return the Electron task directly instead of awaiting it. The result
        // is the same without an extra async state machine.
        return Electron.Dialog.ShowOpenDialogAsync(MainWindow,
            CreateOpenDialogOptions(m_allFormats, preferredFormat, defaultPath));
    }

    public Task<string[]?> PickOpenFileAsync(FileFormat[] fileFormats, FileFormat preferredFormat,
        string? defaultPath = null)
    {
        return Electron.Dialog.ShowOpenDialogAsync(MainWindow,
            CreateOpenDialogOptions(fileFormats, preferredFormat, defaultPath));
    }

    public Task<string[]?> PickDirectoryAsync(string? defaultPath = null)
    {
        // The openDirectory property limits the selection to folders. No file filters are set
        // here.
        return Electron.Dialog.ShowOpenDialogAsync(MainWindow, new OpenDialogOptions
        {
            DefaultPath = EnsureDefaultPath(defaultPath),
            Properties = new[] { OpenDialogProperty.openDirectory }
        });
    }

    private static SaveDialogOptions CreateSaveDialogOptions(FileFormat[] formats, FileFormat format,
        string? defaultPath)
    {
        return new SaveDialogOptions
        {
            Filters = CreateFilters(formats, format),
            DefaultPath = EnsureDefaultPath(defaultPath)
        };
    }

    private static OpenDialogOptions CreateOpenDialogOptions(FileFormat[] formats, FileFormat format,
        string? defaultPath)
    {
        return new OpenDialogOptions
        {
            Filters = CreateFilters(formats, format),
            DefaultPath = EnsureDefaultPath(defaultPath),
            Properties = new OpenDialogProperty[1]
        };
    }

    /// <summary>
    /// The preferred format's filter comes first so the dialog selects it by default. The others
    /// follow in order, skipping duplicates and None. For example, Excel preferred with [Csv,
    /// Excel] gives [Excel, Csv].
    /// </summary>
    private static FileFilter[] CreateFilters(FileFormat[] formats, FileFormat format)
    {
        // Only reached for formats other than None, so any format besides Csv or Excel throws here
        // and fails the whole dialog call.
        FileFilter ToFileFilter(FileFormat fileFormat)
        {
            var extensions = fileFormat.ToExtensions();
            var name = fileFormat switch
            {
                FileFormat.Csv => Strings.FileSelector_FileTypeName_CSV,
                FileFormat.Excel => Strings.FileSelector_FileTypeName_Excel,
                _ => throw new ArgumentOutOfRangeException(nameof(fileFormat), fileFormat, null)
            };

            return new FileFilter
            {
                Extensions = extensions,
                Name = name
            };
        }

        var list = new List<FileFilter>();
        // With None preferred, no leading filter is added and the list order is kept, so None with
        // [Csv, Excel] gives [Csv, Excel]. A preferred format missing from the list still comes
        // first: Excel with [Csv] gives [Excel, Csv].
        if (format != FileFormat.None)
        {
            list.Add(ToFileFilter(format));
        }
        foreach (var fileFormat in formats)
        {
            // Only entries equal to the preferred format or None are dropped. A repeated other
            // format stays, so Excel preferred with [Csv, Csv] gives [Excel, Csv, Csv].
            if (fileFormat != format && fileFormat != FileFormat.None)
            {
                list.Add(ToFileFilter(fileFormat));
            }
        }
        return list.ToArray();
    }

    private static string? EnsureDefaultPath(string? defaultPath)
    {
        // An empty path, a missing folder or a path naming a file all become null, so the dialog
        // opens without a default path.
        return !string.IsNullOrEmpty(defaultPath) && Directory.Exists(defaultPath) ? defaultPath : null;
    }
}
