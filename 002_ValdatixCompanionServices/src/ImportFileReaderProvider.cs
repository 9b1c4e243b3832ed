/*
 * Chooses a reader from the file name's extension alone, via FileFormatExtensions.FromExtension.
 * Csv and Excel get their readers, which load the whole file immediately, and any other result
 * throws ArgumentOutOfRangeException.
 */
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;

namespace Valdatix.Companion.Services;

public static class ImportFileReaderProvider
{
    public static IImportFileReader GetReader(string fileName)
    {
        var fileInfo = new FileInfo(fileName);
        var extensionFormat = FileFormatExtensions.FromExtension(fileInfo.Extension);

        return extensionFormat switch
        {
            FileFormat.Csv => new CsvFileReader(fileName),
            FileFormat.Excel => new ExcelFileReader(fileName),
            _ => throw new ArgumentOutOfRangeException(nameof(extensionFormat), extensionFormat, null)
        };
    }
}
