/*
 * Screen anchor points for an ad, with fixed integer values 0 to 6; IBannerClient.CreateBannerView
 * accepts one of them.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
		BottomRight = 5,
        Center = 6
    }
}
