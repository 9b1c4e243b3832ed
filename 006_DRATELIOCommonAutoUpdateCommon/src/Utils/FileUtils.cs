/*
 * Computes the SHA-256 digest of a file on disk and returns it as a hex string.
 */
using System.Linq;
using System.Security.Cryptography;
using System.IO;

namespace DRATELIO.Common.AutoUpdate.Common.Utils
{
    public static class FileUtils
    {
        public static string ComputeHash(string path)
        {
            using FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);

            // Each byte becomes two lowercase hex digits, so the result is always 64 characters.
            return SHA256.Create().ComputeHash(fs).Aggregate("", (current, b) => current + b.ToString("x2"));
        }
    }
}
