using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Asset names come from GetAvailableAssetNames; image assets are read as bytes with
    /// GetImageByteArray and text assets with GetText, both looked up by the same name.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Returns the template Id.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Returns the byte array representing the asset. Asset is an image.
        /// </summary>
        /// <returns>The image as a byte array.</returns>
        /// <param name="key">The name of the asset.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Returns a list of assets by the name.
        /// </summary>
        /// <returns>A string list of available assets.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns the text for an available string asset.
        /// </summary>
        /// <returns>The text for a particular asset.</returns>
        /// <param name="key">The name of the asset.</param>
        string GetText(string key);

        /// <summary>
        /// Performs the click action for a particular asset.
        /// </summary>
        /// <param name="assetName">The name of the asset.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression to the Custom Native Template Ad.
        /// </summary>
        void RecordImpression();
    }
}
