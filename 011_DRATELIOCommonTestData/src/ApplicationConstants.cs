namespace DRATELIO.Common.TestData;

internal static class ApplicationConstants
{
    /// <summary>
    /// Number format for audiometry values written to XML: one decimal place.
    /// </summary>
    public const string AudiometryNumberFormatOneDecimalPlaces = "0.0";
}
