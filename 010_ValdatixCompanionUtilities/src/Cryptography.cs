/*
 * Encrypts and decrypts byte arrays with Rijndael, deriving the key and IV from a password and the
 * fixed SaltBytes. Output of the password Encrypt is reversed by the password Decrypt when given
 * the same password.
 */
using System.IO;
using System.Security.Cryptography;

namespace Valdatix.Companion.Utilities;

internal class Cryptography
{
    internal Cryptography()
    {
        SaltBytes = new byte[] {0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c, 0x0d};
    }

    protected byte[] SaltBytes { get; }

    /// <summary>
    /// Closing the CryptoStream writes the final padded block into the MemoryStream, so ToArray is
    /// read only after Close.
    /// </summary>
    protected byte[] Encrypt(byte[] clearData, byte[] key, byte[] iv)
    {
        var ms = new MemoryStream();
        var alg = Rijndael.Create();

        alg.Key = key;
        alg.IV = iv;

        var cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);

        cs.Write(clearData, 0, clearData.Length);
        cs.Close();

        return ms.ToArray();
    }

    internal byte[] Encrypt(byte[] data, string password)
    {
        // The two successive GetBytes calls yield different bytes: the first 32 become the 256-bit
        // key and the next 16 the IV. Decrypt must request them in the same order to get the same
        // pair.
        var pdb = new PasswordDeriveBytes(password, SaltBytes);

        return Encrypt(data, pdb.GetBytes(32), pdb.GetBytes(16));
    }

    protected byte[] Decrypt(byte[] cipherData, byte[] key, byte[] iv)
    {
        var ms = new MemoryStream();
        var alg = Rijndael.Create();

        alg.Key = key;
        alg.IV = iv;

        var cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);

        cs.Write(cipherData, 0, cipherData.Length);
        cs.Close();

        return ms.ToArray();
    }

    internal byte[] Decrypt(byte[] cipherData, string password)
    {
        var pdb = new PasswordDeriveBytes(password, SaltBytes);

        return Decrypt(cipherData, pdb.GetBytes(32), pdb.GetBytes(16));
    }
}
