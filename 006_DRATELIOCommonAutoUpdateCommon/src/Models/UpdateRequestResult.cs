/*
 * Serializable answer to an update check: the product's identity, whether an update exists, and
 * its version, download link, SHA-256 hash and release notes, with nested results for child
 * products.
 */
using System;

namespace DRATELIO.Common.AutoUpdate.Common.Models
{
    [System.Serializable]
    public class UpdateRequestResult
    {
        public string ProductGroupName { get; set; }

        public string ProductName { get; set; }

        public bool UpdateAvailable { get; set;  }

        public Version Version { get; set; }

        public string DownloadLink { get; set; }

        public string Sha256Hash { get; set; }

        public string ReleaseNotes { get; set; }

        public UpdateRequestResult[] Children { get; set; }

        /// <summary>
        /// Builds a new instance on every access, so a caller can change the result it gets without
        /// touching anyone else's; all other properties stay at their defaults.
        /// </summary>
        public static UpdateRequestResult NoUpdate
        {
            get
            {
                return new UpdateRequestResult()
                {
                    UpdateAvailable = false
                };
            }
        }
    }
}
