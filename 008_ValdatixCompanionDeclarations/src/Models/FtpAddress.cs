/*
 * Pairs a server IP with the fixed port 2228 and formats both as an ftp-scheme URL.
 */
namespace Valdatix.Companion.Declarations.Models
{
    public class FtpAddress
    {
        public const int Port = 2228;
        public FtpAddress(string ftpServerIp)
        {
            IpAddress = ftpServerIp;
        }
        public string IpAddress { get; }
        public string Url => $"ftp://{IpAddress}:{Port}";
    }
}
