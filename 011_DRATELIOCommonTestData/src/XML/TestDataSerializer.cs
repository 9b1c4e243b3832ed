/*
 * Converts ITestData objects to and from XML strings through one XmlSerializer built for T.
 * Writing serializes to UTF-8 in memory, strips elements with no text unless their local name is
 * listed in EmptyNodesToSerialize, and then signs the result through XmlDocumentFactory. Reading
 * deserializes the string, checks the document's signature, and calls HandleUnsignedInformation on
 * the object when the signature is not valid. Serialization and deserialization errors are logged,
 * then either rethrown or turned into an empty string or null, depending on ThrowsOnError.
 */
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.XML
{
    internal class TestDataSerializer<T> where T : class, ITestData
    {
        #region constructors

        /// <summary>
        /// A null list of names becomes an empty sequence, so the Contains check in
        /// RemoveEmptyNodes never sees null.
        /// </summary>
        internal TestDataSerializer(ILogger logger, bool throwsOnError, IEnumerable<string> emptyNodesToSerialize = null)
        {
            XmlSerializer = new XmlSerializer(typeof(T));
            Logger = logger;

            ThrowsOnError = throwsOnError;
            EmptyNodesToSerialize = emptyNodesToSerialize ?? Enumerable.Empty<string>();
        }


        #endregion

        #region properties

        private XmlSerializer XmlSerializer { get; }
        private ILogger Logger { get; }
        private IEnumerable<string> EmptyNodesToSerialize { get; }
        private bool ThrowsOnError { get; }

        #endregion
        #region methods

        /// <summary>
        /// Returns an empty string, not null, when serialization fails and ThrowsOnError is false.
        /// Pruning happens before signing, so the signature covers the pruned document.
        /// </summary>
        public string TestDataToXmlString(T testData)
        {
            if (!Serialize(testData, out var testSessionAsString))
            {
                return string.Empty;
            }

            return XmlDocumentFactory.Create(RemoveEmptyNodes(testSessionAsString)).ToSignedXml();
        }

        /// <summary>
        /// Returns false only when an exception is caught and not rethrown, and in that case
        /// xmlString stays empty.
        /// </summary>
        private bool Serialize(object data, out string xmlString)
        {
            xmlString = string.Empty;
            try
            {
                using (MemoryStream xmlData = new MemoryStream())
                {
                    using (XmlTextWriter writer = new XmlTextWriter(xmlData, Encoding.UTF8))
                    {
                        XmlSerializer.Serialize(writer, data);
                        // After Serialize the stream position sits at the end of the written data,
                        // so without rewinding ReadToEnd would return nothing.
                        xmlData.Seek(0, SeekOrigin.Begin);
                        using (StreamReader sr = new StreamReader(xmlData))
                        {
                            xmlString = new StringBuilder(sr.ReadToEnd()).ToString();
                            sr.BaseStream.Flush();
                            sr.Close();
                        }

                        writer.Flush();
                        writer.Close();
                        xmlData.Flush();
                        xmlData.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger?.LogError(GetType(), $"Error serializing {typeof(T)} class", ex, "Serialize", "TestDataSerializer.cs");
                if (ThrowsOnError) throw;
                return false;
            }

            return true;
        }

        private string RemoveEmptyNodes(string xmlString)
        {
            var stringBuilder = new StringBuilder(xmlString);
            stringBuilder.Replace(" i:nil=\"true\"", "");

            var doc = XDocument.Parse(XmlDocumentFactory.Create(xmlString).OuterXml);
            // An element's Value joins all of its descendant text, so a parent whose children are
            // all empty is removed whole. An element that has attributes but no text, such as <A
            // x="1"/>, is also removed unless A is in the list.
            doc.Descendants().Where(e => (e.IsEmpty || string.IsNullOrEmpty(e.Value)) && !EmptyNodesToSerialize.Contains(e.Name.LocalName)).Remove();
            return doc.ToString();
        }

        /// <summary>
        /// Null or empty input logs a warning and returns null, because T is a class.
        /// </summary>
        private T XmlStringToTestData(string xmlTestData)
        {
            if (string.IsNullOrEmpty(xmlTestData))
            {
                Logger?.LogWarning(GetType(), "Empty xml file received.", null, "XmlTestDataToTestData", "TestDataSerializer.cs");
                return default(T);
            }

            using (MemoryStream testSessionDataAsXml = new MemoryStream(Encoding.UTF8.GetBytes(xmlTestData)))
            {
                testSessionDataAsXml.Seek(0, SeekOrigin.Begin);
                return Deserialize(testSessionDataAsXml);
            }
        }

        public T XmlStringToTestData(string xmlTestData, out bool hasValidSignature)
        {
            var document = XmlDocumentFactory.Create(xmlTestData);

            // A failed or empty deserialization still yields an (empty) object of T, so
            // HandleUnsignedInformation can always be called.
            var testSession = XmlStringToTestData(xmlTestData) ?? Activator.CreateInstance<T>();

            // On macOS the signature is never checked, so hasValidSignature is false there and
            // HandleUnsignedInformation always runs.
            var isMacOs = RuntimeInformation.IsOSPlatform(OSPlatform.Create("OSX"));
            hasValidSignature = !isMacOs && document.HasValidSignature();

            if (!hasValidSignature)
            {
                testSession.HandleUnsignedInformation();
            }

            return testSession;
        }

        /// <summary>
        /// Any exception is logged, and the method returns null unless ThrowsOnError rethrows it.
        /// </summary>
        private T Deserialize(MemoryStream data)
        {
            try
            {
                return (T)XmlSerializer.Deserialize(data);
            }
            catch (Exception ex)
            {
                Logger?.LogError(GetType(), $"Error deserializing {typeof(T)} class", ex, "Deserialize", "TestDataSerializer.cs");
                if (ThrowsOnError) throw;
                return default(T);
            }
        }

        #endregion
    }
}
