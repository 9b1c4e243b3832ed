/*
 * Maps an import file format to a serializer for Subject records, passing it the matching Csv or
 * Excel section of the import settings. Any other format, including None, throws
 * ArgumentOutOfRangeException.
 */
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.Services;

internal static class CollectionSerializerFactory
{
    public static ICollectionSerializer<Subject> Get(FileFormat fileFormat, ImportSettings settings)
    {
        return fileFormat switch
        {
            FileFormat.Csv => new CsvCollectionSerializer(settings.CsvImportFileSettings),
            FileFormat.Excel => new ExcelCollectionSerializer(settings.ExcelImportFileSettings),
            _ => throw new ArgumentOutOfRangeException(nameof(fileFormat), fileFormat, null)
        };
    }
}
