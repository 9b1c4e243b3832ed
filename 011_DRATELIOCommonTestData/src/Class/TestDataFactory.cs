using System;
using System.Linq;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML;
using DRATELIO.Common.TestData.XML.Structure;

namespace DRATELIO.Common.TestData.Class
{
  /// <summary>
  /// INotScreenedMeasurements is rejected by GetNew; GetNotScreened is its entry point because it
  /// needs a reason.
  /// </summary>
  public class TestDataFactory
  {
    /// <summary>
    /// Returns an empty test data instance.
    /// </summary>
    public static ITestData GetNull() => new TestData<IMeasurements>();

    /// <summary>
    /// Returns a new test data instance.
    /// </summary>
    /// <typeparam name="T">Available types: <see cref="IImpedanceMeasurements"/>, <see cref="IAudiometryMeasurements"/>, <see cref="ILaermMeasurements"/> and <see cref="IOaeMeasurements"/>.</typeparam>
    /// <param name="createDate">(optional) Set create date (day and time) manually.</param>
    /// <exception cref="InvalidOperationException"/>
    public static ITestData GetNew<T>(DateTimeOffset createDate = default) where T : IMeasurements
    {
      if (typeof(T) == typeof(IImpedanceMeasurements))
      {
        return new TestData<ImpedanceMeasurements>
        {
          Measurements = new ImpedanceMeasurements
          {
            CreateDate = createDate
          }
        };
      }

      if (typeof(T) == typeof(IAudiometryMeasurements))
      {
        return new TestData<AudiometryMeasurements>
        {
          Measurements = new AudiometryMeasurements
          {
            CreateDate = createDate
          }
        };
      }

      if (typeof(T) == typeof(ILaermMeasurements))
      {
        return new TestData<LaermMeasurements>
        {
          Measurements = new LaermMeasurements
          {
            CreateDate = createDate
          }
        };
      }

      if (typeof(T) == typeof(IOaeMeasurements))
      {
        return new TestData<OaeMeasurements>
        {
          Measurements = new OaeMeasurements
          {
            CreateDate = createDate
          }
        };
      }

      if (typeof(T) == typeof(IAbrMeasurements))
      {
        return new TestData<AbrMeasurements>
        {
          Measurements = new AbrMeasurements
          {
            CreateDate = createDate
          }
        };
      }

      if (typeof(T) == typeof(INotScreenedMeasurements))
      {
        throw new InvalidOperationException($"Failed to get new test data instance. Please use internal factory method instead!");
      }

      // Unknown measurement types give the empty instance from GetNull, not an exception, unlike
      // TestDataBuilder.Initialize.
      return GetNull();
    }

    /// <summary>
    /// Returns a new test data instance for not screened XML data.
    /// </summary>
    /// <param name="reason">Reason why object is not screend.</param>
    /// <param name="comment">(optional) Comment why object is not screend.</param>
    /// <param name="createDate">(optional) Create Date if an object.</param>
    /// <returns>Test data instance for not screened XML data.</returns>
    public static ITestData GetNotScreened(Enums.ReasonNotScreened reason, string comment = default, DateTimeOffset createDate = default)
    {
      return new TestData<NotScreenedMeasurements>
      {
        Measurements = new NotScreenedMeasurements
        {
          Reason = reason,
          Comment = comment,
          CreateDate = createDate
        }
      };
    }

    /// <summary>
    /// Returns a copy of the test data instance.
    /// </summary>
    /// <param name="testData">Test data instance to copy.</param>
    /// <param name="logger">Logger instance to log.</param>
    public static ITestData GetCopy(ITestData testData, ILogger logger) => GetFromBytes(testData?.ToBytes(logger), logger);

    /// <summary>
    /// Returns a test data instance from binary XML.
    /// </summary>
    /// <param name="data">XML as binary.</param>
    /// <param name="logger">Logger instance to log.</param>
    public static ITestData GetFromBytes(byte[] data, ILogger logger = null) => GetFromBytes(data, out bool _, logger);

    /// <summary>
    /// Returns a test data instance from binary XML.
    /// </summary>
    /// <param name="data">XML as binary.</param>
    /// <param name="hasValidSignature">Returns if signature is valid.</param>
    /// <param name="logger">Logger instance to log.</param>
    /// <param name="throwsOnError">
    /// If <see langword="true"/> this method throws an exception if binary does not represent a valid XML.
    /// Otherwise the invalid XML tags are ignored.
    /// </param>
    public static ITestData GetFromBytes(byte[] data, out bool hasValidSignature, ILogger logger = null, bool throwsOnError = false)
    {
      string xml = System.Text.Encoding.UTF8.GetString(data);

      // Text of the first tag: everything between the first '<' and the next '>'. For "<TestData
      // a=\"1\">" this gives "TestData a=\"1\"". A leading XML declaration would be picked up as
      // this tag.
      string root = new string(xml
        .SkipWhile(c => '<' != c)
        .Skip(1)
        .TakeWhile(c => '>' != c).ToArray());

      // Name up to the first space, '/' or '>', so "TestData a=\"1\"" gives "TestData".
      string rootTag = new string(root
        .TakeWhile(c => !new[] { ' ', '/', '>' }.Contains(c)).ToArray());

      hasValidSignature = false;
      if (rootTag != "TestData")
      {
        logger?.LogError(typeof(TestDataFactory), "Invalid xml data: Root tag is not 'TestData' but '" + rootTag + "'", null);
        return null;
      }

      // The Measurements start tag names the kind of record (its xsi:type): root is extended up to
      // the end of that tag, so the markers below are searched in that tag only. The index must be
      // above 0, so a match at position 0 does not count.
      int measurementsIndex = xml.IndexOf("<Measurements", System.StringComparison.Ordinal);
      root = measurementsIndex > 0 ? xml.Substring(0, measurementsIndex) + new string(xml.Skip(measurementsIndex).TakeWhile(c => '>' != c).ToArray()) : root;

      if (measurementsIndex > 0)
      {
        // The first match in this order decides the type, so a root holding several markers is
        // read as the earliest one here.
        if (root.IndexOf("EtfMeasurements", measurementsIndex, System.StringComparison.Ordinal) > 0)
        {
          return new TestDataSerializer<TestData<ImpedanceMeasurements>>(logger, throwsOnError).XmlStringToTestData(xml, out hasValidSignature);
        }

        if (root.IndexOf("Audiogram", measurementsIndex, System.StringComparison.Ordinal) > 0)
        {
          return new TestDataSerializer<TestData<AudiometryMeasurements>>(logger, throwsOnError).XmlStringToTestData(xml, out hasValidSignature);
        }

        if (root.IndexOf("NoiseMeasurements", measurementsIndex, System.StringComparison.Ordinal) > 0)
        {
          return new TestDataSerializer<TestData<LaermMeasurements>>(logger, throwsOnError).XmlStringToTestData(xml, out hasValidSignature);
        }

        if (root.IndexOf("OaeResults", measurementsIndex, System.StringComparison.Ordinal) > 0)
        {
          return new TestDataSerializer<TestData<OaeMeasurements>>(logger, throwsOnError).XmlStringToTestData(xml, out hasValidSignature);
        }

        if (root.IndexOf("AbrSequence", measurementsIndex, System.StringComparison.Ordinal) > 0)
        {
          return new TestDataSerializer<TestData<AbrMeasurements>>(logger, throwsOnError).XmlStringToTestData(xml, out hasValidSignature);
        }

        if (root.IndexOf("NotScreened", measurementsIndex, System.StringComparison.Ordinal) > 0)
        {
          return new TestDataSerializer<TestData<NotScreenedMeasurements>>(logger, throwsOnError).XmlStringToTestData(xml, out hasValidSignature);
        }
        else
        {
          logger?.LogError(typeof(TestDataFactory), "Invalid xml data: Unsupported test type found! " + root, null);
          return GetNull();
        }
      }
      else
      {
        // Legacy:
        if (xml.Contains("<AudiogramMeasurements>"))
        {
          return new TestDataSerializer<TestData<AudiometryMeasurements>>(logger, throwsOnError).XmlStringToTestData(xml, out hasValidSignature);
        }
        else
        {
          return new TestDataSerializer<TestData<ImpedanceMeasurements>>(logger, throwsOnError).XmlStringToTestData(xml, out hasValidSignature);
        }
      }
    }
  }
}
