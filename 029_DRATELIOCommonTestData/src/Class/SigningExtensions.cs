namespace DRATELIO.Common.TestData.Class;

using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using XML;

/// <summary>
///     Provides extension methods for signing a XmlDocument and validating the signature.
/// </summary>
internal static class SigningExtensions
{
    private static readonly RSA m_privateKey;
    private static readonly RSA m_publicKey;

    /// <summary>
    ///     Setting (runtimeconfig.json configProperties) that names the file holding the RSA key pair as XML.
    /// </summary>
    internal const string KeyFileSetting = "DRATELIO.Common.TestData.SigningKeyFile";

    /// <summary>
    ///     Environment variable that names the key file when the setting is not given.
    /// </summary>
    internal const string KeyFileVariable = "DRATELIO_TESTDATA_SIGNING_KEY_FILE";

    static SigningExtensions()
    {
        var keyFile = AppContext.GetData(KeyFileSetting) as string ?? Environment.GetEnvironmentVariable(KeyFileVariable);
        if (string.IsNullOrEmpty(keyFile))
            return; // No key: signing fails and every signature counts as invalid.

        m_privateKey = new RSACryptoServiceProvider();
        m_privateKey.FromXmlString(File.ReadAllText(keyFile));

        m_publicKey = new RSACryptoServiceProvider();
        m_publicKey.FromXmlString(m_privateKey.ToXmlString(false));
    }

    /// <summary>
    ///     Creates a signed XmlDocument out of an unsigned one.
    /// </summary>
    /// <param name="xmlDocument">Unsigned XmlDocument</param>
    /// <returns>Signed xml as string.</returns>
    internal static string ToSignedXml(this XmlDocument xmlDocument)
    {
        SignXml(xmlDocument);
        return xmlDocument.OuterXml;
    }

    private static void SignXml(this XmlDocument document)
    {
        var signedXml = new SignedXml(document) { SigningKey = m_privateKey };

        var reference = new Reference { Uri = string.Empty };

        var env = new XmlDsigEnvelopedSignatureTransform();
        reference.AddTransform(env);

        signedXml.AddReference(reference);
        signedXml.ComputeSignature();

        var xmlSignatures = signedXml.GetXml();
        document.DocumentElement?.AppendChild(document.ImportNode(xmlSignatures, true));
    }

    /// <summary>
    ///     Determines whether the XmlDocument has a valid signature.
    /// </summary>
    /// <param name="xmlDocument">XmlDocument to check.</param>
    /// <returns>Returns true if XmlDocument has a valid signature</returns>
    internal static bool HasValidSignature(this XmlDocument xmlDocument)
    {
        var signedXml = new SignedXml(xmlDocument);

        try
        {
            var nodeList = xmlDocument.GetElementsByTagName(XmlSigningNames.Signature);

            if (nodeList.Count == 0)
            {
                // Kein Signature Element vorhanden
                return false;
            }

            signedXml.LoadXml((XmlElement)nodeList[0]);

            var response = signedXml.CheckSignature(m_publicKey);

            // Die URI muss leer sein
            if (string.Empty != (signedXml.SignedInfo.References[0] as Reference)?.Uri)
            {
                // Ist sie nicht leer, wird false zurückgegeben
                response = false;
            }

            return response;
        }
        catch
        {
            return false;
        }
    }
}
