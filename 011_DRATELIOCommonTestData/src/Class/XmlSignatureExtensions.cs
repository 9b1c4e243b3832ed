using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace DRATELIO.Common.TestData.Class;

/// <summary>
/// Enveloped XML signature over the whole document, made with a new RSA key each time and carrying
/// its public key (KeyInfo/RSAKeyValue). It shows that the data is unchanged since signing.
/// </summary>
internal static class XmlSignatureExtensions
{
    public static string ToSignedXml(this XmlDocument document)
    {
        if (document.DocumentElement == null)
        {
            return document.OuterXml;
        }

        using var rsa = RSA.Create(2048);
        var signedXml = new SignedXml(document) { SigningKey = rsa };
        signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;

        var reference = new Reference(string.Empty) { DigestMethod = SignedXml.XmlDsigSHA256Url };
        reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
        signedXml.AddReference(reference);

        signedXml.KeyInfo = new KeyInfo();
        signedXml.KeyInfo.AddClause(new RSAKeyValue(rsa));

        signedXml.ComputeSignature();
        document.DocumentElement.AppendChild(document.ImportNode(signedXml.GetXml(), true));

        return document.OuterXml;
    }

    /// <summary>
    /// True when the document holds exactly one signature, it covers the whole document and it
    /// checks out against the public key it carries.
    /// </summary>
    public static bool HasValidSignature(this XmlDocument document)
    {
        var signatures = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
        if (document.DocumentElement == null || signatures.Count != 1)
        {
            return false;
        }

        try
        {
            var signedXml = new SignedXml(document);
            signedXml.LoadXml((XmlElement)signatures[0]!);

            var key = signedXml.KeyInfo.OfType<RSAKeyValue>().FirstOrDefault()?.Key;
            return key != null
                   && signedXml.SignedInfo.References.Count == 1
                   && signedXml.SignedInfo.References[0] is Reference { Uri: "" }
                   && signedXml.CheckSignature(key);
        }
        catch (CryptographicException)
        {
            return false;
        }
    }
}
