/*
 * Ways to restrict an update by country: none, allow-list or block-list.
 */
namespace DRATELIO.Common.AutoUpdate.Common.Enums
{
    public enum GeoLimitations
    {
        None,
        OnlySelectedCountries,
        ExcludeSelectedCountries
    }
}
