/*
 * Describes a connected device: identity, calibration dates and standards, supported features,
 * version and license details. It is a plain property bag; Clone copies its public properties and
 * duplicates the two nested objects.
 */
using System;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Device;

public class DeviceInformation
{
    public DeviceEnum Id { get; set; }

    public string? DisplayName { get; set; }

    public string? SerialNumber { get; set; }

    public string? ProbeNumber { get; set; }

    public string? BoardNumber { get; set; }

    public string? MacAddress { get; set; }

    public VersionInformation? VersionInformation { get; set; }

    /// <summary>
    /// The concatenated firmware version (MarketingVersion_SubversionRevision_JenkinsBuildNumber).
    /// </summary>
    public string? FirmwareVersion { get; set; }

    public DateTime? LastCalibration { get; set; }

    public DateTime? NextCalibration { get; set; }

    public CalibrationStandard? ToneCalibrationStandard { get; set; }

    public CalibrationStandard? SpeechCalibrationStandard { get; set; }

    public bool IsAudiometryAcSupported { get; set; }

    /// <summary>
    /// Nullable, unlike the neighbouring feature flags, so null is kept apart from false.
    /// </summary>
    public bool? IsAudiometryAcAndMaskingSupported { get; set; }

    public bool IsAudiometryBcAndMaskingSupported { get; set; }

    public bool IsAudiometryAidedSupported { get; set; }

    public bool IsAudiometryBinauralSupported { get; set; }

    public bool IsHighFrequencySupported { get; set; }

    public bool IsSoundFieldSpeakerCalibrated { get; set; }

    public bool IsPatientManagerActive { get; set; }

    public bool SupportsOtherSubMeasurementTypes { get; set; }

    public LicenseInformation? LicenseInformation { get; set; }

    /// <summary>
    /// The only flag initialized to true; every other bool starts false and every nullable starts
    /// null.
    /// </summary>
    public bool IsDualEarTransferSupported { get; set; } = true;
}
