/*
 * Handles remove-ads purchase results. On success it hides every banner, stores the flag and tells
 * the UI; both outcomes hide the Loading object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCallBack : MonoBehaviour
{
	public static BuyCallBack instance { get; private set; }

    public Text popUp;

    public GameObject Loading;
	// Use this for initialization
	void Start () {
		
	}

    void Awake()
    {
        instance = this;
    }

    public void remove_ads_success()
    {
        AdsManager.instance().removeADBanner();
        AdsManager.instance().saveAdRemove();
        GameUIController.instance.RemoveAdsSuccess();
        Loading.SetActive(false);
    }

    public void remove_ads_fail()
    {
        Loading.SetActive(false);
        // A failed purchase still hides banners when an earlier purchase already set the flag.
        if (PlayerPrefs.GetInt(ConstantsADs.AD_REMOVED) > 0)
        {
            AdsManager.instance().removeADBanner();
        }
    }
}
