/*
 * Cross-fades the two background renderers Bg1 and Bg2 to a new random pair of different
 * background sprites. SetChangeBg picks the pair, clones Bg1 and Bg2 as transparent overlays under
 * mode and raises the ChangeBg flag. Each frame, Update then raises the overlays' alpha and lowers
 * the originals' alpha. At full opacity the originals take the new sprites and the overlays are
 * destroyed, so Bg1 and Bg2 stay the lasting objects. rmanager is fetched in Awake, before either
 * method can use it.
 */
using UnityEngine;

public class ChangeGameBg : MonoBehaviour {

    /// <summary>
    /// Holds whichever instance ran Awake last; other scripts reach the fader through it.
    /// </summary>
    public static ChangeGameBg instance;

    private ResourcesManager rmanager;

    private bool ChangeBg = false;

    public Transform mode;
    public GameObject Bg1;
    public GameObject Bg2;
    private GameObject TargetBg1;
    private GameObject TargetBg2;

    private int Img1;
    private int Img2;

    /// <summary>
    /// Fade step in the range 0 to 255, used as the alpha numerator: overlays get ChangeCount/255,
    /// originals get the remainder.
    /// </summary>
    private int ChangeCount;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        rmanager = ResourcesManager.GetInstance();
    }

    void Start () {
        ChangeCount = 0;
        ChangeBg = false;
    }

    // Update is called once per frame
    void Update () {

        if (ChangeBg)
        {
            // At 3 per frame the fade lasts 85 frames, since 85 × 3 = 255; halfway, at a count of
            // 126, overlays sit near 0.49 alpha and originals near 0.51.
            ChangeCount+=3;
            TargetBg1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, ChangeCount / 255f);
            TargetBg2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, ChangeCount / 255f);

            Bg1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, (255 - ChangeCount) / 255f);
            Bg2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, (255 - ChangeCount) / 255f);

            if (ChangeCount >= 255)
            {
                ChangeCount = 255;
                TargetBg1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, ChangeCount / 255f);
                TargetBg2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, ChangeCount / 255f);

                // The swap happens in one frame: the originals receive the overlays' sprites and
                // return to alpha 1 as the overlays go, so the visible image does not change at
                // the handover.
                Bg1.GetComponent<SpriteRenderer>().sprite = rmanager.BackgroundSprites[Img1];
                Bg2.GetComponent<SpriteRenderer>().sprite = rmanager.BackgroundSprites[Img2];

                Bg1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                Bg2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

                GameObject.Destroy(TargetBg1);
                GameObject.Destroy(TargetBg2);

                ChangeCount = 0;
                ChangeBg = false;
            }
        }
        
    }

    public void SetChangeBg()
    {
        // Img2 is redrawn until it differs from Img1, so the two renderers never show the same
        // sprite; this needs BackgroundSprites to hold at least two entries.
        Img1 = UnityEngine.Random.Range(0, rmanager.BackgroundSprites.Length);
        while(true)
        {
            Img2 = UnityEngine.Random.Range(0, rmanager.BackgroundSprites.Length);
            if (Img1 != Img2)
                break;
        }


        // A fade still running ends here: its copies go before the new ones are made.
        if (ChangeBg)
        {
            GameObject.Destroy(TargetBg1);
            GameObject.Destroy(TargetBg2);
        }

        // Clones copy the originals' components, then are moved under mode and given the
        // originals' position and scale so each overlay sits exactly over its original.
        TargetBg1 = Instantiate(Bg1, Bg1.transform);
        TargetBg2 = Instantiate(Bg2, Bg2.transform);

        TargetBg1.transform.SetParent(mode);
        TargetBg2.transform.SetParent(mode);

        TargetBg1.GetComponent<SpriteRenderer>().sprite = rmanager.BackgroundSprites[Img1];
        TargetBg2.GetComponent<SpriteRenderer>().sprite = rmanager.BackgroundSprites[Img2];
        TargetBg1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        TargetBg2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        TargetBg1.transform.position = Bg1.transform.position;
        TargetBg1.transform.localScale = Bg1.transform.localScale;
        TargetBg2.transform.position = Bg2.transform.position;
        TargetBg2.transform.localScale = Bg2.transform.localScale;

        // Calling again mid-fade restarts the count with the new copies.
        ChangeCount = 0;
        ChangeBg = true;
    }
}
