/*
 * Holds a subject's personal data and its tests as serialized strings, and derives display values
 * from them. Each time a derived value is read, TestDataCollection parses the Tests strings again
 * through TestDataFactory, with no caching. The measurement strings come from the audiometry tones
 * of the requested ear and display type, sorted by frequency and joined with ThresholdSeparator.
 * The result properties combine ScreeningResult and ThresholdTestResult. Every derived member is
 * marked JsonIgnore, so only the stored fields are serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using Valdatix.Companion.Declarations.Class;
using Valdatix.Companion.Declarations.Enums;
using ScreeningResultEnum = Valdatix.Companion.Declarations.Enums.ScreeningResult;

namespace Valdatix.Companion.Declarations.Models
{
    public class Subject
    {
        /// <summary>
        /// Used both to join measurement entries and to strip the trailing one in
        /// GetMeasurementResult; it is not serialized, so it is ';' again after deserialization.
        /// </summary>
        [JsonIgnore] public char ThresholdSeparator { get; set; } = ';';

        public Subject()
        {
            // The Guid is set here, but because the setter is init-only, an object initializer can
            // still replace it.
            UniqueId = Guid.NewGuid();
        }

        /// <summary>
        /// Identifies if this <see cref="Subject"/> was imported from a measurement file.
        /// </summary>
        [JsonIgnore]
        public bool IsImported { get; set; }

        /// <summary>
        /// A unique identifier to identify exactly this <see cref="Subject"/>.
        /// </summary>
        public Guid UniqueId { get; init; }

        public string? Id { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string? OtherInfo { get; set; }
        public Gender? Gender { get; set; }

        public ScreeningResultEnum? ScreeningResult { get; set; }
        public ScreeningResultEnum? ThresholdTestResult { get; set; }

        public IEnumerable<string>? Tests { get; set; }
        public DateTime? TestDate { get; set; }
        public string? Notes { get; set; }
        public string? Screener { get; set; }

        /// <summary>
        /// Null if either result is missing or the first test data holds not-screened measurements.
        /// It is also null for the screening Fail, threshold Pass pair. Otherwise it is
        /// ScreeningResult; for example, screening Pass with threshold Fail yields Pass.
        /// </summary>
        [JsonIgnore]
        public ScreeningResultEnum? SupplementaryScreeningResult => ScreeningResult is null || ThresholdTestResult is null || HasNotScreenedMeasurement
            ? null
            : ScreeningResult == ScreeningResultEnum.Fail && ThresholdTestResult == ScreeningResultEnum.Pass
                ? null
                : ScreeningResult;

        /// <summary>
        /// Set only for the one pair that SupplementaryScreeningResult suppresses: screening
        /// Fail and threshold Pass. It then carries the threshold result, so at most
        /// one of the two supplementary values names that pair.
        /// </summary>
        [JsonIgnore]
        public ScreeningResultEnum? SupplementaryThresholdTestResult => ScreeningResult == ScreeningResultEnum.Fail && ThresholdTestResult == ScreeningResultEnum.Pass
            ? ThresholdTestResult
            : null;

        /// <summary>
        /// Falls back to whichever result is present. When both are present, the threshold result
        /// wins, except for screening Fail with threshold Pass, which yields Fail. For example,
        /// screening Pass with threshold Fail gives Fail.
        /// </summary>
        [JsonIgnore]
        public ScreeningResultEnum? OverallResult => ThresholdTestResult is null
            ? ScreeningResult
            : ScreeningResult is null
                ? ThresholdTestResult
                : ScreeningResult == ScreeningResultEnum.Fail && ThresholdTestResult == ScreeningResultEnum.Pass
                    ? ScreeningResult
                    : ThresholdTestResult;

        /// <summary>
        /// These four strings look like "(freq_intensity_result);(…)" for screening and
        /// "(freq_intensityStatus);(…)" for threshold. They are empty rather than null when no tone
        /// matches.
        /// </summary>
        [JsonIgnore]
        public string? ScreeningRight => GetMeasurementResult(TestType.ManualScreening, EarSide.Right);

        [JsonIgnore]
        public string? ScreeningLeft => GetMeasurementResult(TestType.ManualScreening, EarSide.Left);

        [JsonIgnore]
        public string? AudiometryRight => GetMeasurementResult(TestType.ManualThreshold, EarSide.Right);

        [JsonIgnore]
        public string? AudiometryLeft => GetMeasurementResult(TestType.ManualThreshold, EarSide.Left);

        /// <summary>
        /// Both PTA values come from GetPtaValue, which stops at the first test data that has pure
        /// tone averages.
        /// </summary>
        [JsonIgnore]
        public string? PtaRight => GetPtaValue(EarSide.Right);

        [JsonIgnore]
        public string? PtaLeft => GetPtaValue(EarSide.Left);

        /// <summary>
        /// Only the first test string is parsed, because the lazy Select is stopped by
        /// FirstOrDefault; later tests are not checked.
        /// </summary>
        private bool HasNotScreenedMeasurement => TestDataCollection?.FirstOrDefault()?.Get<INotScreenedMeasurements>() is not null;

        internal IEnumerable<ITestData> TestDataCollection
        {
            get
            {
                if (Tests is not null)
                {
                    // The Select is lazy, so every enumeration decodes and parses each string
                    // again.
                    return Tests.Select(testDataString => TestDataFactory.GetFromBytes(System.Text.Encoding.UTF8.GetBytes(testDataString)));
                }

                return Enumerable.Empty<ITestData>();
            }
        }

        private string GetMeasurementResult(TestType testType, EarSide earSide)
        {
            string result = string.Empty;

            // GetTones yields one entry per audiometry measurement, and that entry is null when
            // the measurement has no matching tone.
            foreach (Tone? tone in GetTones(testType, earSide, GetAudiometryMeasurements()))
            {
                // Sorting by frequency fixes the order of the entries; a null tone or null
                // thresholds contributes nothing.
                IEnumerable<Threshold>? enumerable = tone?.Thresholds?.OrderBy(t => t.Frequency);

                foreach (Threshold? threshold in enumerable ?? Enumerable.Empty<Threshold>())
                {
                    // Thresholds with status None are omitted from the string.
                    if (threshold.Status == ToneAudiometryStatus.None)
                    {
                        continue;
                    }

                    switch (testType)
                    {
                        case TestType.ManualScreening:
                            result += $"({threshold.Frequency}_{threshold.Intensity}_{threshold.Status.ToLocalizedResult()}){ThresholdSeparator}";
                            break;

                        case TestType.ManualThreshold:
                            // Unlike screening, there is no underscore before the status, so the
                            // status string follows the intensity directly.
                            result += $"({threshold.Frequency}_{threshold.Intensity}{threshold.Status.ToStatusString()}){ThresholdSeparator}";
                            break;

                        default:
                            throw new ArgumentOutOfRangeException(nameof(testType), testType, null);
                    }
                }
            }

            // Removes the trailing separator; when no entry was added, the result stays empty.
            return result.TrimEnd(ThresholdSeparator);
        }

        /// <summary>
        /// Returns at the first test data whose measurements report pure tone averages, even if the
        /// requested ear's value is null there; later test data are not consulted.
        /// </summary>
        private string? GetPtaValue(EarSide earSide)
        {
            foreach (ITestData? testData in TestDataCollection)
            {
                IAudiometryMeasurements? audiometryMeasurements = testData.Get<IAudiometryMeasurements>();
                if (audiometryMeasurements is not null && audiometryMeasurements.HasPureToneAverages)
                {
                    switch (earSide)
                    {
                        case EarSide.Left:
                            return audiometryMeasurements?.PureToneAverages?.PhoneLeft is { } phoneLeft ? phoneLeft.ToString() : null;

                        case EarSide.Right:
                            return audiometryMeasurements?.PureToneAverages?.PhoneRight is { } phoneRight ? phoneRight.ToString() : null;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// SingleOrDefault throws if a measurement contains more than one tone for the same ear and
        /// display type.
        /// </summary>
        private static IEnumerable<Tone?> GetTones(TestType testType, EarSide earSide, IEnumerable<IAudiometryMeasurements?> audiometryMeasurements) => audiometryMeasurements.Select(audiometryMeasurement =>
        {
            Tone? tone;
            switch (testType)
            {
                case TestType.ManualScreening:
                    tone = audiometryMeasurement.ToneAudiometries.Where(p => earSide == p.EarSide).SingleOrDefault(t => DisplayTypeEnum.Screening == t.DisplayType);
                    break;

                case TestType.ManualThreshold:
                    tone = audiometryMeasurement.ToneAudiometries.Where(p => earSide == p.EarSide).SingleOrDefault(t => DisplayTypeEnum.Threshold == t.DisplayType);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(testType), testType, null);
            }

            return tone;
        });

        private IEnumerable<IAudiometryMeasurements?> GetAudiometryMeasurements()
        {
            if (Tests is not null)
            {
                // HasData filters first, so Get is only called on test data that carry audiometry
                // measurements.
                return TestDataCollection.Where(testData => testData.HasData<IAudiometryMeasurements>()).Select(testData => testData.Get<IAudiometryMeasurements>());
            }

            return Enumerable.Empty<IAudiometryMeasurements?>();
        }

        /// <summary>
        /// True when any identifying field is set; results, tests, notes and screener are ignored.
        /// </summary>
        public bool HasInfos()
        {
            if (!string.IsNullOrEmpty(Id) || !string.IsNullOrEmpty(FirstName) || !string.IsNullOrEmpty(LastName) || DateOfBirth is not null || Gender is not null || !string.IsNullOrEmpty(OtherInfo))
            {
                return true;
            }

            return false;
        }
    }
}
