using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Provides methods to retrieve custom native template asset data.
    public interface ICustomNativeTemplateClient
    {
        // Retrieves the template id that corresponds to this custom native template.
        string GetTemplateId();

        // Retrieves the image asset that corresponds to the key parameter
        byte[] GetImageByteArray(string key);

        // Retrieves the list of asset names present in this ad.
        List<string> GetAvailableAssetNames();

        // Retrieves the string asset that corresponds to the key parameter
        System.String GetText(string key);

        // Makes this ad's click action.
        void PerformClick(string assetName);

        // Records this ad's impression.
        void RecordImpression();
    }
}
