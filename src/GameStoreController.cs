/*
 * Runs the role store screen. BtnRole1 and BtnRole2 choose which slot to fill, SetRoleReady marks
 * a role, and SaveRoleSelect equips it when owned or buys it for coins. Ownership, slot choices
 * and coins live in PlayerPrefs under the keys GameGlobal seeds. After a purchase, both the
 * store's coin label and GameGlobal's attached coin text are refreshed. Awake fetches rmanager,
 * which Start then needs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStoreController : MonoBehaviour {

    public static GameStoreController instance;

    /// <summary>
    /// Slot being edited, 1 or 2; Start resets it to 1.
    /// </summary>
    private int R1R2=0;

    /// <summary>
    /// 0 for Chinese, 1 otherwise; used to index the language sprite arrays.
    /// </summary>
    private int LANG;

    private ResourcesManager rmanager;

    public GameObject Store;
    public GameObject GameStartUI;

    public Image storeImg;
    public Image select1Img;
    public Image select2Img;
    public Image selectRoleImg;

    public GameObject Kuang1;
    public GameObject Kuang2;

	public Image Role1Img;
	public Image Role2Img;

    public Text popText;
    public Text CoinNumText;

    // 1.初始  + 200 = 200
    // 2.第一阶段 + 300
    // 3.第二阶段 + 400
    // 4.第三阶段 + 500
    private int RoleReadyIndex;

    // Use this for initialization
    void Start () {
        R1R2 = 1;
        int coin = PlayerPrefs.GetInt(Constants.COIN_NUM);
        CoinNumText.text = coin.ToString();
        // Sprite entries are offset by one, so role index 0 uses RoleImgsSprites[1].
        Role1Img.sprite = rmanager.RoleImgsSprites[PlayerPrefs.GetInt(Constants.ROLE_1_USING) + 1];
        Role2Img.sprite = rmanager.RoleImgsSprites[PlayerPrefs.GetInt(Constants.ROLE_2_USING) + 1];
    }

    void Awake()
    {
        instance = this;
        LANG = GameGlobal.GetInstance().isEnglish;
        rmanager = ResourcesManager.GetInstance();
        storeImg.sprite = rmanager.StoreSprites[LANG];
        select1Img.sprite = rmanager.SelectImg1Sprites[LANG];
        select2Img.sprite = rmanager.SelectImg2Sprites[LANG];
        selectRoleImg.sprite = rmanager.SelectRoleSprites[LANG];
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void BtnBackToMain()
    {
        Store.SetActive(false);
        GameStartUI.SetActive(true);
        GameUIController.instance.SetBackgroundColor();

        MusicBackground.Instance.PlaySound(3);
    }

    public void BtnRole1()
    {
        R1R2 = 1;
        Kuang1.SetActive(true);
        Kuang2.SetActive(false);
        select1Img.gameObject.SetActive(true);
        select2Img.gameObject.SetActive(false);
    }

    public void BtnRole2()
    {
        R1R2 = 2;
        Kuang1.SetActive(false);
        Kuang2.SetActive(true);
        select1Img.gameObject.SetActive(false);
        select2Img.gameObject.SetActive(true);
    }

    public void SaveRoleSelect()
    {
        // An owned role is equipped into the current slot. An unowned role is only bought, and a
        // second save is needed to equip it.
        if (PlayerPrefs.GetInt(GameGlobal.GetInstance().GetRoleKey(RoleReadyIndex)) > 0)
        {
            if(R1R2 == 1)
            {
                PlayerPrefs.SetInt(Constants.ROLE_1_USING, RoleReadyIndex);
                Role1Img.sprite = rmanager.RoleImgsSprites[RoleReadyIndex + 1];
            }
            else if(R1R2 == 2)
            {
                PlayerPrefs.SetInt(Constants.ROLE_2_USING, RoleReadyIndex);
                Role2Img.sprite = rmanager.RoleImgsSprites[RoleReadyIndex + 1];
            }
        }
        else
        {
            int price = 0;
            // Price tiers: indexes 1 to 5 cost 200, 6 to 10 cost 300, 11 to 15 cost 400, and
            // everything else costs 500. Index 7 costs 300.
            if (1 <= RoleReadyIndex && RoleReadyIndex <= 5)
                price = 200;
            else if (6 <= RoleReadyIndex && RoleReadyIndex <= 10)
                price = 300;
            else if (11 <= RoleReadyIndex && RoleReadyIndex <= 15)
                price = 400;
            else
                price = 500;

            if (PlayerPrefs.GetInt(Constants.COIN_NUM) >= price)
            {
                PlayerPrefs.SetInt(GameGlobal.GetInstance().GetRoleKey(RoleReadyIndex), 1);
                RoleScroll.instance.UnlockRole(RoleReadyIndex);
                // The price is taken after unlocking: with 450 coins, buying index 3 leaves 250.
                PlayerPrefs.SetInt(Constants.COIN_NUM, PlayerPrefs.GetInt(Constants.COIN_NUM)-price);
                CoinNumText.text = PlayerPrefs.GetInt(Constants.COIN_NUM).ToString();
                // Keeps the in-game coin label in step; GameGlobal.coinNumText must already be
                // attached.
                GameGlobal.GetInstance().coinNumText.text = CoinNumText.text;
            }
            else
            {
                if(GameGlobal.GetInstance().isEnglish>0)
                {
                    popText.text = "Not enough Coins";
                }
                else
                {
                    popText.text = "金币数量不足";
                }
                // Shows the popup by activating the parent object of popText.
                popText.transform.parent.gameObject.SetActive(true);
            }
        }
    }

    public void SetRoleReady(int index)
    {
        RoleReadyIndex = index;
        if(PlayerPrefs.GetInt(GameGlobal.GetInstance().GetRoleKey(RoleReadyIndex)) > 0)
            selectRoleImg.sprite = rmanager.SelectRoleSprites[LANG];
        else 
        {
            int price_idx = 0;
            // Uses the same index bands as the prices in SaveRoleSelect, mapping them to cost
            // sprites 0 to 3, so the two lists must change together.
            if (1 <= RoleReadyIndex && RoleReadyIndex <= 5)
                price_idx = 0;
            else if (6 <= RoleReadyIndex && RoleReadyIndex <= 10)
                price_idx = 1;
            else if (11 <= RoleReadyIndex && RoleReadyIndex <= 15)
                price_idx = 2;
            else
                price_idx = 3;
            selectRoleImg.sprite = rmanager.RoleCostSprites[price_idx];
        }
    }
}
