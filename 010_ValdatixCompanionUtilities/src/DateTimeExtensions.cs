/*
 * Formats nullable dates for display, returning an empty string for null.
 */
using System;
using System.Globalization;
using Valdatix.Companion.Declarations.Class;

namespace Valdatix.Companion.Utilities;

public static class DateTimeExtensions
{
    /// <summary>
    /// Null gives an empty string; otherwise the non-nullable overload formats the value.
    /// </summary>
    public static string ToShortSystemDateString(this DateTime? dateTime) => dateTime?.ToShortSystemDateString() ?? string.Empty;

    public static string ToFormattedDateTime(this DateTime? date, string formatPattern)
    {
        if (date == null || string.IsNullOrWhiteSpace(formatPattern))
            return string.Empty;

        // The case of these letters is swapped, so a pattern such as "DD.mm.YYYY" becomes
        // "dd.MM.yyyy" (D→d, m→M, Y→y). Letters already in that form, such as d, M and y, pass
        // through unchanged.
        var patterns = new[] {'m', 'D', 'Y'};

        var format = formatPattern.ProcessChars(patterns);

        // Only the date part is formatted, so any time specifiers show midnight.
        var dateValue = date.Value.Date;

        try
        {
            return dateValue.ToString(format, CultureInfo.CurrentCulture);
        }
        catch (FormatException)
        {
            // A pattern that the culture rejects falls back to the short date format.
            return dateValue.ToShortDateString();
        }
    }

    private static string ProcessChars(this string format, char[] wrongCasedChars)
    {
        var output = new System.Text.StringBuilder();
        foreach (var currentChar in format)
        {
            if (Array.IndexOf(wrongCasedChars, currentChar) >= 0)
            {
                var toggledChar = currentChar.ToggleCase();
                output.Append(toggledChar);
            }
            else
            {
                output.Append(currentChar);
            }
        }

        return output.ToString();
    }

    private static char ToggleCase(this char c)
    {
        if (char.IsUpper(c)) return char.ToLowerInvariant(c);
        if (char.IsLower(c)) return char.ToUpperInvariant(c);

        return c;
    }
}
