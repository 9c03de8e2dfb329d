/*
 * Fades a tip text from opaque to transparent over 1.5 seconds each time its object is enabled,
 * with iTween calling ChangeAlfa on every update; OnDisable restores full alpha so the next
 * showing starts visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopTipAlfa : MonoBehaviour {

    public Text tipText;
    public float popTime;   // 文字弹出的时间

    private void ChangeAlfa(float alfa)
    {
        Color color = tipText.color;
        tipText.color = new Color(color.r, color.g, color.b, alfa);
    }

	void OnEnable () {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 1.5f, "onupdate", "ChangeAlfa",
       "onupdatetarget", gameObject, "easetype", iTween.EaseType.easeInSine));
	}
    private void OnDisable()
    {
        Color color = tipText.color;
        tipText.color = new Color(color.r, color.g, color.b, 1);
    }
}
