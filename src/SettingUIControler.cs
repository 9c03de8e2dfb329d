/*
 * Closes this panel: BtnMain removes any Animator on it, deactivates the panel's own GameObject
 * and plays sound 3.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class SettingUIControler : MonoBehaviour {
    private int clickTimes;

    private void Start()
    {
    }

    /// <summary>
    /// 主界面
    /// </summary>
    public void BtnMain()
    {
        Animator anim = gameObject.GetComponent<Animator>();
        if(anim != null){
            Destroy(anim);
        }
        GetComponent<SettingUIControler>().gameObject.SetActive(false);
        MusicBackground.Instance.PlaySound(3);
    }
}
