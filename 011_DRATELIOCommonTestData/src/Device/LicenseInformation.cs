/*
 * Holds four license flags, all false by default; Null is one shared, still mutable default
 * instance.
 */
namespace DRATELIO.Common.TestData.Device;

public class LicenseInformation
{
    public bool IsBcLicensed { get; set; }

    public bool IsLaermLicensed { get; set; }

    public bool IsFitTestLicensed { get; set; }

    public bool IsAutomaticTestLicensed { get; set; }

    public static LicenseInformation Null { get; } = new();
}
