/*
 * Animates one collected coin image through a chain of iTween stages. Flying tweens Value up to
 * 100, fading the image in as it grows. OnFullFlying then pops it a short random hop, and
 * OnPopComplete moves it to targetPosition. OnMoveComplete adds one to the shown coin count and
 * destroys the object. Each stage starts the next through an onComplete callback given by method
 * name, so those strings must match the method names here.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FlyProgress : MonoBehaviour {
    private Image foregroundImage;

    public Vector3 targetPosition;
    public Transform[] path;
    public int popType;

    public int Value
    {
        get
        {
            if (foregroundImage != null)
            {
                // Reads the level back from alpha: alpha 0.5 returns 50.
                return (int)(foregroundImage.color.a * 100);
            }
            return 0;
        }
        set
        {
            if (foregroundImage != null)
            {
                Color color = foregroundImage.color;
                // Value 0 gives scale 1 and alpha 0; Value 100 gives scale 1.5 and full alpha.
                float scale = 1 + value /200.0f;
                foregroundImage.rectTransform.localScale = new Vector3(scale, scale, scale);
                foregroundImage.color = new Color(color.r, color.g, color.b, value / 100f);
            }
        }
    }

    void Start () {
        foregroundImage = this.gameObject.GetComponent<Image>();
        Value = 0;
	}

    void OnDrawGizmos()
    {
        iTween.DrawPath(path);
    }

    public void Flying()
    {
        Hashtable paraments = new Hashtable();
        int from = Value;
        int to = 100;
        paraments.Add("from", from);
        paraments.Add("to", to);
        paraments.Add("time", Random.Range(0.4f, 0.6f));
        paraments.Add("onupdate", "TweenedSomeValue");
        
        paraments.Add("onComplete", "OnFullFlying");
        paraments.Add("onCompleteTarget", this.gameObject);
        iTween.ValueTo(this.gameObject, paraments);
    }

    public void TweenedSomeValue(int val)
    {
        Value = val;
    }

    public void OnFullFlying()
    {
        float scale = this.gameObject.GetComponent<RectTransform>().rect.width;
        // Scale is fixed at 0.1 here, so dx and dy fall within ±0.05 and the hop shifts y by 0.3
        // per unit of popType; popType -1 drops the coin by 0.3.
        scale = 0.1f;
        float dx = Random.Range(-0.5f * scale, 0.5f * scale);
        float dy = Random.Range(-0.5f * scale, 0.5f * scale);
        Vector3 oldPos = this.gameObject.transform.position;
        Vector3 newPos = new Vector3(oldPos.x + dx, oldPos.y + 3 * scale * popType + dy, oldPos.z);
        iTween.MoveTo(this.gameObject, iTween.Hash("position", newPos, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "onComplete", "OnPopComplete", "onCompleteTarget", this.gameObject));
    }

    public void OnPopComplete()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", this.targetPosition, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuart, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject));
    }

    public void OnMoveComplete()
    {
        int nowCoin = 0;
        // The count comes from the shown text, not from PlayerPrefs; text that fails to parse
        // counts as 0, so the label then shows 1. GameGlobal.attachCoinNumText must have been
        // called first.
        int.TryParse(GameGlobal.GetInstance().coinNumText.text, out nowCoin);
        GameGlobal.GetInstance().coinNumText.text = (nowCoin + 1).ToString();
        GameUIController.instance.PlayGoldParticle();
        Value = 0;
        GameObject.Destroy(this.gameObject);
    }
}
