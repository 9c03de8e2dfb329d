namespace GoogleMobileAds.Common
{
    // This is an internal interface that abstracts the MobileAds object. This
    // hides the platform specific implementation from the user. See external
    // documentation for the objects methods and properties.
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Takes the app id, unlike the ad unit ids that the other clients take.
        /// </summary>
        void Initialize(string appId);
    }
}
