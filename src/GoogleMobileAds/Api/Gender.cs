/*
 * Gender values with fixed integers: Unknown is 0, Male is 1 and Female is 2.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
