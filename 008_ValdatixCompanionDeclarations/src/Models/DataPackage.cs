/*
 * Serializable bundle of a PDF as bytes, an XML document as text, a file name and a creation date.
 */
using System;

namespace Valdatix.Companion.Declarations.Models
{
    [Serializable]
    public class DataPackage
    {
        public DateTime CreationDate { get; set; }
        public byte[] PdfFile { get; set; }
        public string FileName { get; set; }
        public string XmlFile { get; set; }
    }
}
