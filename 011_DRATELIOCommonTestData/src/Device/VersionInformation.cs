namespace DRATELIO.Common.TestData.Device;

/// <summary>
/// Parts of a firmware version. Clone makes a separate copy of this object rather than sharing it.
/// </summary>
public class VersionInformation
{
    public string? JenkinsBuildNumber { get; set; }

    public string? MainboardRevision { get; set; }

    /// <summary>
    /// The marketing version.
    /// </summary>
    public string? MarketingVersion { get; set; }

    /// <summary>
    /// Device application version.
    /// </summary>
    public string? PlatformVersion { get; set; }

    /// <summary>
    /// The revision from the version control system.
    /// </summary>
    public string? SubversionRevision { get; set; }
}
