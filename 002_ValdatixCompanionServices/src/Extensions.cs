/*
 * Helpers for the import readers. One tests whether every cell in an NPOI row has blank text. The
 * other picks a threshold separator that differs from the file's field separator: ';' files get
 * ',', and any other or missing separator gets ';'.
 */
using Valdatix.Companion.Declarations.Models;
using NPOI.SS.UserModel;

namespace Valdatix.Companion.Services;

internal static class Extensions
{
    internal static bool IsEmpty(this IRow row)
    {
        return row.Cells.All(c => string.IsNullOrEmpty(c?.ToString()));
    }

    internal static char GetThresholdSeperator(this ImportFileSettings settings)
    {
        var fileSeparator = settings?.Separator?.ElementAtOrDefault(0) ?? ',';
        return fileSeparator != ';' ? ';' : ',';
    }
}
