/*
 * Names the two ad networks that the show-order rotation alternates between.
 */
namespace MyMonetization.Core
{
    public enum MonetizationNetwork
    {
        UnityMonetization,
        AudienceNetwork
    }
}
