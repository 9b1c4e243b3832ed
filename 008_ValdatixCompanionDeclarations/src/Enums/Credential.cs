namespace Valdatix.Companion.Declarations.Enums;

/// <summary>
/// Credential types.
/// </summary>
internal enum Credential
{
    /// <summary>
    /// The username of the FTP account.
    /// </summary>
    FtpUsername,

    /// <summary>
    /// The password of the FTP account.
    /// </summary>
    FtpPassword,

    /// <summary>
    /// The password of the certificate key.
    /// </summary>
    CertificatePassphrase,

    /// <summary>
    /// The fingerprint of the certificate.
    /// </summary>
    CertificateFingerprint,
}
