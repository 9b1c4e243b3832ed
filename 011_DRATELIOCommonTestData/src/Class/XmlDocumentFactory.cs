/*
 * Builds an XmlDocument with its resolver turned off, parsing the string only when it is
 * non-empty; otherwise the document stays empty.
 */
using System.Xml;

namespace DRATELIO.Common.TestData.Class
{
  internal static class XmlDocumentFactory
  {
    public static XmlDocument Create(string xmlString)
    {
      var doc = new XmlDocument();
      doc.XmlResolver = null;
      if (!string.IsNullOrEmpty(xmlString))
      {
        doc.LoadXml(xmlString);
      }

      return doc;
    }
  }
}
