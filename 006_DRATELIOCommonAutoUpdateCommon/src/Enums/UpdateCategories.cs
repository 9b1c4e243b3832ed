/*
 * Classifies an update as either a software or a firmware update.
 */
namespace DRATELIO.Common.AutoUpdate.Common.Enums
{
    public enum UpdateCategories
    {
        Software,
        Firmware
    }
}
