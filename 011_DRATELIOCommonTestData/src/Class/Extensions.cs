/*
 * Helpers that serialize test data, copy device information and parse calibration standards.
 * ToBytes joins each item's own bytes with a separator byte after every item, and ToXElement turns
 * an item into a detached XML element tagged with its measurement type. Clone copies public
 * properties by reflection and gives nested version and license objects their own copies.
 * ToCalibrationStandard parses case-insensitively and falls back to None for null or unrecognized
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.Class;

/// <summary>
/// Extension methods for the test data classes.
/// </summary>
public static class Extensions
{
    /// <param name="testDataCollection">A collection of <see cref="ITestData" />.</param>
    /// <param name="separator">The separator to concatenate the byte arrays.</param>
    /// <returns>A single byte array with a separator at the end of each byte array.</returns>
    public static byte[] ToBytes(this IEnumerable<ITestData> testDataCollection, byte separator = 12)
    {
        var bytes = Enumerable.Empty<byte>();
        // An empty collection yields an empty array; otherwise the separator also follows the last
        // item, so two items give bytes1 + sep + bytes2 + sep.
        foreach (var testData in testDataCollection)
        {
            bytes = bytes.Concat(testData.ToBytes().Concat(new[] { separator }));
        }

        return bytes.ToArray();
    }

    public static DeviceInformation Clone(this DeviceInformation deviceInformation)
    {
        var result = new DeviceInformation();
        // This first pass also copies the nested object references, which the two blocks below
        // replace so the clone shares no nested objects with the source.
        deviceInformation.CopyPropertiesTo(result);

        if (deviceInformation.VersionInformation is { } versionInfo)
        {
            result.VersionInformation = new VersionInformation();
            versionInfo.CopyPropertiesTo(result.VersionInformation);
        }

        if (deviceInformation.LicenseInformation is { } licenseInfo)
        {
            result.LicenseInformation = new DRATELIO.Common.TestData.Device.LicenseInformation();
            licenseInfo.CopyPropertiesTo(result.LicenseInformation);
        }

        return result;
    }

    private static void CopyPropertiesTo<T1, T2>(this T1 source, T2 dest)
    {
        // Properties are read from the compile-time types T1 and T2 and matched by name; source
        // properties without a writable counterpart, such as the static get-only
        // LicenseInformation.Null, are skipped.
        var destProps = typeof(T2).GetProperties().Where(x => x.CanWrite).ToList();
        var sourceProps = typeof(T1).GetProperties().Where(x => x.CanRead).ToList();
        foreach (var sourceProp in sourceProps)
        {
            var destProp = destProps.FirstOrDefault(x => x.Name == sourceProp.Name);
            destProp?.SetValue(dest, sourceProp.GetValue(source, null), null);
        }
    }

    public static XElement? ToXElement(this ITestData testData, ILogger? logger = null)
    {
        var xdoc = new XDocument();

        try
        {
            // The using declaration disposes the writer when the try block ends, before xdoc.Root
            // is read below.
            using var writer = xdoc.CreateWriter();
            var serializer = new XmlSerializer(testData.GetType());
            serializer.Serialize(writer, testData);
        }
        catch (Exception ex)
        {
            logger?.LogError(typeof(Extensions), string.Format(Resources.Strings.UI_Loggers_fmt_SerializationExceptionForType_ListCivi, testData.GetType()), ex, "Serialization", "Exception", 116);
            // Serialization failures are logged and reported as null rather than thrown, so
            // callers must handle a null result.
            return null;
        }

        var element = xdoc.Root;

        if (element != null)
        {
            var ns = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
            foreach (var measurementElement in element.Elements("MmResult"))
            {
                // Adds an XML Schema instance type attribute naming the runtime measurement class
                // to each MmResult child.
                measurementElement.Add(new XAttribute(ns + "type", testData.Get<IMeasurements>().GetType().Name));
            }

            // Detaches the root from the temporary document so the caller can insert it into
            // another tree.
            element.Remove();
        }

        return element;
    }

    /// <summary>
    /// Converts the string to <see cref="DRATELIO.Common.TestData.Enums.CalibrationStandard" />.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The calibration.</returns>
    public static CalibrationStandard ToCalibrationStandard(this string? value) => Enum.TryParse(value, true, out CalibrationStandard calibrationStandard) ? calibrationStandard : CalibrationStandard.None;
}
