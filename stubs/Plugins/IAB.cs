// Stand-in for the native in-app billing bridge: a purchase request answered through the
// remove_ads_cb message sent to the scene's IAP object.
using UnityEngine;

public class IAB
{
    private static IAB _instance;

    public static IAB instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IAB();
            }
            return _instance;
        }
    }

    /// <summary>For tests only: the store answers paid ("1") instead of unpaid ("0").</summary>
    public bool AnswerPaid { get; set; }

    /// <summary>Asks the store for the non-consumable (remove ads); the result goes to the active IAP object.</summary>
    public void BuyNonConsumable()
    {
        string result = AnswerPaid ? "1" : "0";
        Debug.Log("IAB: purchase request for the non-consumable, store answers " + result);
        IAP receiver = UnityEngine.Object.FindObjectOfType<IAP>();
        if (receiver == null)
        {
            Debug.Log("IAB: no active IAP object to answer");
            return;
        }
        receiver.gameObject.SendMessage("remove_ads_cb", result);
    }
}
