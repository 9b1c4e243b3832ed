/*
 * Distinguishes the development and production channels that an update request targets.
 */
namespace DRATELIO.Common.AutoUpdate.Common.Enums
{
    public enum Environments
    {
        Development,
        Production
    }
}
