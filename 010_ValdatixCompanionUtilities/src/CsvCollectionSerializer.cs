/*
 * Writes subjects as delimited UTF-8 text: a header row from ExportFileExtensions.ExportHeaders,
 * then one row per subject built by ToSubjectExportRecord with the import settings. The separator
 * comes from the ImportFileSettings given to the constructor. Failures are reported through
 * ErrorOccurred rather than thrown, and reading back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CsvHelper;
using CsvHelper.Configuration;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;

namespace Valdatix.Companion.Utilities;

public class CsvCollectionSerializer : ICollectionSerializer<Subject>
{
    private readonly ImportFileSettings m_importFileSettings;

    /// <inheritdoc />
    public event ErrorEventHandler ErrorOccurred;

    public CsvCollectionSerializer(ImportFileSettings importFileSettings)
    {
        m_importFileSettings = importFileSettings;
    }

    /// <inheritdoc />
    public async Task<byte[]> Serialize(IEnumerable<Subject> data)
    {
        try
        {
            await using var stream = new MemoryStream();

            // Encoding.UTF8 makes the writer emit a byte order mark at the start of the output.
            await using (TextWriter writer = new StreamWriter(stream, Encoding.UTF8))
            await using (var csv = new CsvWriter(writer, new CsvConfiguration(CultureInfo.InvariantCulture)
                   {
                       Delimiter = m_importFileSettings.Separator,
                       Encoding = Encoding.UTF8
                   }))
            {
                foreach (var exportHeader in ExportFileExtensions.ExportHeaders)
                {
                    csv.WriteField(exportHeader);
                }

                await csv.NextRecordAsync();

                foreach (var subject in data)
                {
                    foreach (var subjectExportRecord in subject.ToSubjectExportRecord(m_importFileSettings))
                    {
                        csv.WriteField(subjectExportRecord);
                    }

                    await csv.NextRecordAsync();
                }

                // Both flushes are needed before ToArray, because the array is taken while the
                // writers are still open and anything left in their buffers would be missing from
                // it.
                await csv.FlushAsync();
                await writer.FlushAsync();

                return stream.ToArray();
            }
        }
        catch (Exception exception)
        {
            // Subscribers receive the exception, while callers get a zero-length array, which is
            // how failure shows up in the return value.
            RaiseErrorOccurred(exception);
            return Enumerable.Empty<byte>().ToArray();
        }
    }

    /// <inheritdoc />
    public Task<IEnumerable<Subject>> Deserialize(byte[] content)
    {
        // Every call throws, because this serializer only exports.
        throw new NotSupportedException();
    }

    private void RaiseErrorOccurred(Exception exception)
    {
        ErrorOccurred?.Invoke(this, new ErrorEventArgs(exception));
    }
}
