/*
 * Serializable update query that names a product and its group, gives the current version string
 * and target environment, and says whether child products are included.
 */
using DRATELIO.Common.AutoUpdate.Common.Enums;

namespace DRATELIO.Common.AutoUpdate.Common.Models
{
    [System.Serializable]
    public class UpdateRequest
    {
        public string ProductGroupName { get; set; }

        public string ProductName { get; set; }

        public string Version { get; set; }

        public Environments Environment { get; set; }

        public bool IncludeChildren { get; set; }
    }
}
