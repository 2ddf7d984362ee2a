/*
 * Kinds of native ad; CustomTemplate, with value 0, is the only one.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}
