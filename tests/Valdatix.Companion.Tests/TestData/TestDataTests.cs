/*
 * Checks how test records are built, serialized to XML bytes and read back by
 * TestDataFactory.GetFromBytes, whose out flag says whether the record's signature still holds.
 * BuildAudiometry makes one signed audiometry record with device information, two tone
 * audiometries and pure tone averages. The tests read that record back unchanged, with edited
 * values and with its signature removed. Other tests feed hand-written XML covering bad roots, an
 * unknown measurement type, records without a Measurements element and a record that fails to
 * deserialize. RecordingLogger collects the logged errors so they can be counted.
 */
using System.Text;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML.Structure;
using Xunit;

namespace Valdatix.Companion.Tests.TestData;

public class TestDataTests
{
    private static ITestData BuildAudiometry()
    {
        // The delegate supplies the record's name, which comes back as Name.
        var builder = new TestDataBuilder(_ => "Audiometry_1");
        // Initialize fixes the measurement kind and the creation time, and the fixed time lets the
        // round trip compare it exactly.
        builder.Initialize<IAudiometryMeasurements>(new DateTimeOffset(2024, 5, 6, 7, 8, 9, TimeSpan.Zero))
            .AddDeviceInformation(new DeviceInformation { SerialNumber = "SN-42", LicenseInformation = new LicenseInformation { IsBcLicensed = true } });
        // Each Add call returns the builder, and GetTestData ends the chain with the finished
        // record.
        return builder.AddToneAudiometryItems(new[]
        {
            new Tone { EarSide = EarSide.Right, DisplayType = DisplayTypeEnum.Screening, ThresholdMethod = ThresholdMethodEnum.Screening, Thresholds = new[] { new Threshold { Frequency = 1000, Intensity = 20, Status = ToneAudiometryStatus.Heard }, new Threshold { Frequency = 4000, Intensity = 25, Status = ToneAudiometryStatus.NotHeard } } },
            new Tone { EarSide = EarSide.Left, DisplayType = DisplayTypeEnum.Threshold, ThresholdMethod = ThresholdMethodEnum.Manual, Thresholds = new[] { new Threshold { Frequency = 500, Intensity = 35, Status = ToneAudiometryStatus.Heard } } }
        })
        .AddPureToneAverages(new PureToneAverages { PhoneRight = 22.5, PhoneLeft = 35 })
        .GetTestData();
    }

    [Fact]
    public void AudiometryRecord_RoundTripsAsSignedAudiometryWithItsValues()
    {
        // ToBytes gives the serialized record, and GetFromBytes parses it and sets valid from its
        // signature.
        var read = TestDataFactory.GetFromBytes(BuildAudiometry().ToBytes(), out bool valid);

        Assert.True(valid);
        Assert.Equal("Audiometry_1", read.Name);
        // The licence flag comes back true here, while the edited-record test below reads it as
        // false.
        Assert.True(read.DeviceInformation.LicenseInformation.IsBcLicensed);
        // Asking for a measurement kind the record doesn't hold gives null rather than throwing.
        Assert.Null(read.Get<INotScreenedMeasurements>());
        var audiometry = read.Get<IAudiometryMeasurements>();
        Assert.True(read.HasData<IAudiometryMeasurements>());
        Assert.Equal(new DateTimeOffset(2024, 5, 6, 7, 8, 9, TimeSpan.Zero), ((AudiometryMeasurements)audiometry).CreateDate);
        var screening = audiometry.ToneAudiometries.Single(t => t.DisplayType == DisplayTypeEnum.Screening);
        Assert.Equal(EarSide.Right, screening.EarSide);
        Assert.Equal(new[] { (1000, 20, ToneAudiometryStatus.Heard), (4000, 25, ToneAudiometryStatus.NotHeard) }, screening.Thresholds.Select(t => (t.Frequency, t.Intensity.Value, t.Status)));
        // One of the two screening thresholds is NotHeard, and the screening reads back as Fail.
        Assert.Equal(MeasurementStatus.Fail, screening.Status);
        var threshold = audiometry.ToneAudiometries.Single(t => t.DisplayType == DisplayTypeEnum.Threshold);
        Assert.Equal((EarSide.Left, ThresholdMethodEnum.Manual, 500, 35), (threshold.EarSide, threshold.ThresholdMethod, threshold.Thresholds.Single().Frequency, threshold.Thresholds.Single().Intensity.Value));
        Assert.True(audiometry.HasPureToneAverages);
        Assert.Equal((22.5, 35.0), (audiometry.PureToneAverages.PhoneRight.Value, audiometry.PureToneAverages.PhoneLeft.Value));
        // Bone averages were never set and stay null.
        Assert.Null(audiometry.PureToneAverages.BoneLeft);
    }

    [Fact]
    public void NotScreenedRecord_RoundTripsAsSignedNotScreened()
    {
        var createDate = new DateTimeOffset(2024, 1, 2, 3, 4, 5, TimeSpan.FromHours(1));
        // The creation time carries a one-hour offset, which the round trip must keep.
        var bytes = TestDataFactory.GetNotScreened(ReasonNotScreened.Refused, "asleep", createDate).ToBytes();

        var read = TestDataFactory.GetFromBytes(bytes, out bool valid);

        Assert.True(valid);
        var notScreened = Assert.IsType<NotScreenedMeasurements>(read.Get<INotScreenedMeasurements>());
        Assert.Equal((ReasonNotScreened.Refused, "asleep", createDate), (notScreened.Reason, notScreened.Comment, notScreened.CreateDate));
        Assert.Null(read.Get<IAudiometryMeasurements>());
    }

    /// <summary>
    /// Each entry is a factory, so every theory case builds its own new record.
    /// </summary>
    public static TheoryData<Func<ITestData>> OtherKinds => new()
    {
        () => TestDataFactory.GetNew<IImpedanceMeasurements>(),
        () => TestDataFactory.GetNew<ILaermMeasurements>(),
        () => TestDataFactory.GetNew<IOaeMeasurements>(),
        () => TestDataFactory.GetNew<IAbrMeasurements>()
    };

    [Theory]
    [MemberData(nameof(OtherKinds))]
    public void EveryKind_ReadsBackAsTheSameKind(Func<ITestData> create)
    {
        var record = create();

        var read = TestDataFactory.GetFromBytes(record.ToBytes(), out bool valid);

        Assert.True(valid);
        // The record and its measurements both come back with the same runtime types as those
        // written.
        Assert.IsType(record.GetType(), read);
        Assert.IsType(record.Get<IMeasurements>().GetType(), read.Get<IMeasurements>());
    }

    [Theory]
    [InlineData("<Intensity>20</Intensity>", "<Intensity>30</Intensity>")]
    [InlineData("<SerialNumber>SN-42</SerialNumber>", "<SerialNumber>SN-43</SerialNumber>")]
    public void AlteredRecord_ReadsBackUnsigned(string original, string altered)
    {
        var xml = Encoding.UTF8.GetString(BuildAudiometry().ToBytes());
        // Confirms that the text occurs, since otherwise Replace would leave the record unchanged.
        Assert.Contains(original, xml);

        var read = TestDataFactory.GetFromBytes(Encoding.UTF8.GetBytes(xml.Replace(original, altered)), out bool valid);

        // The edited record still loads with its measurements, but it is marked invalid and its
        // licence flag reads false.
        Assert.False(valid);
        Assert.NotNull(read.Get<IAudiometryMeasurements>());
        Assert.False(read.DeviceInformation.LicenseInformation.IsBcLicensed);
    }

    [Fact]
    public void RecordWithoutSignature_ReadsBackUnsigned()
    {
        var xml = Encoding.UTF8.GetString(BuildAudiometry().ToBytes());
        // Cuts out everything from the opening Signature tag through the end of its closing tag.
        var unsigned = xml.Remove(xml.IndexOf("<Signature", StringComparison.Ordinal), xml.IndexOf("</Signature>", StringComparison.Ordinal) + "</Signature>".Length - xml.IndexOf("<Signature", StringComparison.Ordinal));

        TestDataFactory.GetFromBytes(Encoding.UTF8.GetBytes(unsigned), out bool valid);

        Assert.False(valid);
    }

    [Theory]
    [InlineData("<?xml version=\"1.0\"?><TestData />")]
    [InlineData("<Subject />")]
    public void GetFromBytes_RootOtherThanTestData_GivesNullAndLogs(string xml)
    {
        var logger = new RecordingLogger();

        // This overload has no validity flag and reports through the given logger, and both inputs
        // give null with exactly one logged error.
        Assert.Null(TestDataFactory.GetFromBytes(Encoding.UTF8.GetBytes(xml), logger));
        Assert.Contains("Root tag is not 'TestData'", logger.Errors.Single());
    }

    [Fact]
    public void GetFromBytes_UnknownMeasurementsType_GivesEmptyRecordAndLogs()
    {
        var logger = new RecordingLogger();
        // The xsi:type names a measurement kind the factory doesn't support.
        var xml = "<TestData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><Measurements xsi:type=\"SpeechInNoise\" /></TestData>";

        var read = TestDataFactory.GetFromBytes(Encoding.UTF8.GetBytes(xml), logger);

        // A record still comes back, but it holds no measurements.
        Assert.Null(read.Get<IMeasurements>());
        Assert.Contains("Unsupported test type", logger.Errors.Single());
    }

    [Theory]
    [InlineData("<TestData><AudiogramMeasurements></AudiogramMeasurements></TestData>", typeof(TestData<AudiometryMeasurements>))]
    [InlineData("<TestData><Name>old</Name></TestData>", typeof(TestData<ImpedanceMeasurements>))]
    public void GetFromBytes_LegacyRecordWithoutMeasurementsTag_IsAudiometryOnlyWithAudiogramElement(string xml, Type expected)
    {
        var read = TestDataFactory.GetFromBytes(Encoding.UTF8.GetBytes(xml), out bool valid);

        Assert.IsType(expected, read);
        Assert.False(valid);
    }

    [Fact]
    public void GetFromBytes_RecordThatDoesNotDeserialize_GivesEmptyRecordOfItsKindOrThrowsWhenAsked()
    {
        // "Bogus" is not a valid Reason, so deserializing these measurements fails.
        var bytes = Encoding.UTF8.GetBytes("<TestData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><Measurements xsi:type=\"NotScreenedMeasurements\"><Reason>Bogus</Reason></Measurements></TestData>");
        var logger = new RecordingLogger();

        var read = TestDataFactory.GetFromBytes(bytes, out bool valid, logger);

        // The kind still comes from xsi:type, giving an empty NotScreened record that is invalid
        // and logs one error.
        Assert.IsType<TestData<NotScreenedMeasurements>>(read);
        Assert.Null(read.Get<INotScreenedMeasurements>());
        Assert.False(valid);
        Assert.Single(logger.Errors);
        // With throwsOnError set and no logger, the same input throws an InvalidOperationException
        // or a subclass of it.
        Assert.ThrowsAny<InvalidOperationException>(() => TestDataFactory.GetFromBytes(bytes, out _, null, throwsOnError: true));
    }

    /// <summary>
    /// Keeps error messages and ignores warnings, so tests can count and inspect errors.
    /// </summary>
    private sealed class RecordingLogger : ILogger
    {
        public List<string> Errors { get; } = new();

        public void LogWarning(Type source, string message, Exception exception, string memberName = "", string filePath = "", int lineNumber = 0)
        {
        }

        public void LogError(Type source, string message, Exception exception, string memberName = "", string filePath = "", int lineNumber = 0) => Errors.Add(message);
    }
}
