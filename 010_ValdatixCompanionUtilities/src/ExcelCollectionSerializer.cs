/*
 * Builds an XLSX workbook of subjects in memory. Row 0 holds ExportFileExtensions.ExportHeaders,
 * and each subject fills the next row with the values from ToSubjectExportRecord. Failures raise
 * ErrorOccurred and yield an empty array, and reading is not supported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Valdatix.Companion.Utilities;

public class ExcelCollectionSerializer : ICollectionSerializer<Subject>
{
    private readonly ImportFileSettings m_importFileSettings;

    /// <inheritdoc />
    public event ErrorEventHandler ErrorOccurred;

    public ExcelCollectionSerializer(ImportFileSettings importFileSettings)
    {
        m_importFileSettings = importFileSettings;
    }

    /// <inheritdoc />
    public async Task<byte[]> Serialize(IEnumerable<Subject> data)
    {
        try
        {
            IWorkbook workbook = new XSSFWorkbook();
            var excelSheet = workbook.CreateSheet();

            var headers = ExportFileExtensions.ExportHeaders;
            var headerRow = excelSheet.CreateRow(0);
            for (var i = 0; i < headers.Length; i++)
            {
                headerRow.CreateCell(i).SetCellValue(headers[i]);
            }

            // The index is incremented before use, so the first subject lands on row 1 directly
            // below the headers, and the third subject on row 3.
            var rowIndex = 0;

            foreach (var subject in data)
            {
                rowIndex++;

                var subjectExportRecords = subject.ToSubjectExportRecord();
                
                var subjectRow = excelSheet.CreateRow(rowIndex);

                // The number of cells follows each record's length, not the header count.
                for (var i = 0; i < subjectExportRecords.Length; i++)
                {
                    var record = subjectExportRecords[i];
                    subjectRow.CreateCell(i).SetCellValue(record);
                }
            }

            // Nothing in the method is awaited except this disposal, so the work runs
            // synchronously on the caller's thread.
            await using var stream = new MemoryStream();
            workbook.Write(stream);

            return stream.ToArray();
        }
        catch (Exception exception)
        {
            RaiseErrorOccurred(exception);
            return Enumerable.Empty<byte>().ToArray();
        }
    }

    /// <inheritdoc />
    public Task<IEnumerable<Subject>> Deserialize(byte[] content)
    {
        // Always throws, because only export is provided.
        throw new NotSupportedException();
    }

    private void RaiseErrorOccurred(Exception exception)
    {
        ErrorOccurred?.Invoke(this, new ErrorEventArgs(exception));
    }
}
