/*
 * Purchase buttons show a loading indicator and start a non-consumable purchase. The result
 * arrives as a string in remove_ads_cb, which hides the indicator and reports success or failure.
 */
using UnityEngine;

public class IAP : CommonUI
{
    public void Remove_Ads()
    {
        LoadingActive();
        IAB.instance.BuyNonConsumable();
    }
    public void Restore_IAP()
    {
        LoadingActive();
        IAB.instance.BuyNonConsumable();
    }
    public void remove_ads_cb(string result)
    {
        Debug.Log("IAP remove_ads_cb" + result);
        // Only the exact string "1" counts as success. Any other text goes to the failure path.
        if (result.Equals("1"))
        {
            LoadingInactive();
            BuyCallBack.instance.remove_ads_success();
        }
        else
        {
            LoadingInactive();
            BuyCallBack.instance.remove_ads_fail();
        }
    }
}
