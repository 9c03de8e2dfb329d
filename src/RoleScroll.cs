/*
 * Drives a horizontally scrolling carousel of role cards that wraps cards around so the row
 * appears endless. Drag and pointer events feed pixel deltas into a RectMove, which holds the
 * scroll offset and its snap target in 16.16 fixed point. SetRolesPosition turns that offset into
 * card positions and moves cards that leave one side to the other end. While no pointer is held,
 * Update glides toward the target, then enlarges and marks the card nearest the centre and reports
 * it to GameStoreController.
 */
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RoleScroll : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public static RoleScroll instance;
    private ResourcesManager rmanager;
    private RectMove move;
    public GameObject[] roles;
    /// <summary>
    /// Spacing between neighbouring card centres in pixels and RectMove's step, so one snap moves
    /// exactly one card.
    /// </summary>
    private const int roleWidth = 270;

    [SerializeField]
    private Vector2 startPoint;    // 开始滑动屏幕坐标
    [SerializeField]
    private Vector2 endPoint;    // 完成滑动坐标

    /// <summary>
    /// True while a pointer or drag is active; Update glides toward the snap target only when it is
    /// false.
    /// </summary>
    private bool _pressed;
    private int centeredRole = 0;

    void Awake()
    {
        instance = this;
        move = new RectMove();
        rmanager = ResourcesManager.GetInstance();
    }
    private void Start()
    {
        for (int roleIndex = 0; roleIndex < roles.Length; roleIndex ++)
        {
            // A stored value above 0 under the role's key shows its own portrait (sprite index +
            // 1); otherwise shared sprite 0 is shown.
            if (PlayerPrefs.GetInt(GameGlobal.GetInstance().GetRoleKey(roleIndex)) > 0)
            {
                roles[roleIndex].transform.GetChild(1).GetComponent<Image>().sprite = rmanager.RoleImgsSprites[roleIndex + 1];
            }
            else
            {
                roles[roleIndex].transform.GetChild(1).GetComponent<Image>().sprite = rmanager.RoleImgsSprites[0];
            }
        }
        // XMoveSet records the step; the next lines then force offset and target to 0 so the
        // carousel starts at rest with card 0 at position 0.
        move.XMoveSet(0, roles.Length, roleWidth);
        move.XMoveInto();
        move.x = 0;
        move.x_aim = 0;
        SetRolesPosition();
    }
    private void SetRolesPosition()
    {
        int x = move.x >> 16;

        for (int i = 0; i < roles.Length; i++)
        {
            Vector3 position = roles[i].transform.localPosition;
            position.x = x;
            roles[i].transform.localPosition = position;
            x += move.x_step;
        }
        // 偏左
        x = move.x >> 16;
        // Right or at rest: a card past (Screen.width + x_step) / 2, 675 px for a 1080 px screen
        // and step 270, goes one step left of the card after it, the last card wrapping to card 0.
        if (x >= 0)
        {
            for(int roleIndex = roles.Length - 1; roleIndex >= 0; roleIndex --)
            {
                if (roles[roleIndex].transform.localPosition.x > (Screen.width + move.x_step) / 2)
                {
                    Vector3 roleBack;
                    if (roleIndex == roles.Length - 1)
                    {
                        roleBack = roles[0].transform.localPosition;
                    }else
                    {
                        roleBack = roles[roleIndex + 1].transform.localPosition;
                    }
                    roleBack.x -= move.x_step;
                    roles[roleIndex].transform.localPosition = roleBack;
                }
            }
            Vector3 role0Position = roles[0].transform.localPosition;
            // After running past the last card with card 0 wrapped to 0 or left of it, the offset
            // is rebased onto card 0 so it stays small; the target shifts equally, keeping the
            // glide distance.
            if ( x >= (roles.Length - 1) * move.x_step && role0Position.x <= 0)
            {
                // The new x is the pixel position converted back to fixed point; the aim shifts with it.
                move.x_aim += (int)(role0Position.x * (1 << 16)) - move.x;
                move.x = (int)(role0Position.x * (1 << 16));
            }
        }else if (x < 0 && x > -Screen.width /2)
        {
            Vector3 role0Position = roles[0].transform.localPosition;
            role0Position.x -= move.x_step;
            roles[roles.Length - 1].transform.localPosition = role0Position;
        }else if (x < -(Screen.width + move.x_step) / 2)
        {
            for (int roleIndex = 0; roleIndex < roles.Length; roleIndex ++)
            {
                if (roles[roleIndex].transform.localPosition.x < -(Screen.width + move.x_step)/2)
                {
                    Vector3 roleBack;
                    if (roleIndex == 0)
                    {
                        roleBack = roles[roles.Length - 1].transform.localPosition;
                    }else
                    {
                        roleBack = roles[roleIndex - 1].transform.localPosition;
                    }
                    roleBack.x += move.x_step;
                    roles[roleIndex].transform.localPosition = roleBack;
                }
            }
            Vector3 role0Position = roles[0].transform.localPosition;
            if (x <= -(roles.Length - 1) * move.x_step && role0Position.x >= 0)
            {
                move.x_aim += (int)(role0Position.x * (1 << 16)) - move.x;
                move.x = (int)(role0Position.x * (1 << 16));
            }
        }
    }
    #region 禁用ScrollRect自身的拖拽方法
    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        _pressed = true;
        this.startPoint = eventData.pressPosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        _pressed = true;
        this.endPoint = eventData.position;
        // Only movement since the previous event is applied, since startPoint is reset afterwards;
        // the delta is negated because XMoveMove subtracts it, so dragging right raises the
        // offset.
        int x =  (int)(endPoint.x - startPoint.x);
        move.XMoveMove(-x);
        SetRolesPosition();
        this.startPoint = endPoint;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        _pressed = false;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        _pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _pressed = false;
        move.XMoveUp();
    }
    #endregion
    void Update()
    {
        if (!_pressed)
        {
            move.XMoveUpdate();
            SetRolesPosition();
        }
        for (int index = 0; index < roles.Length; index ++)
        {
            // A card's anchored x is its distance from the centre; under 135, half of roleWidth,
            // it counts as centred.
            float scale = roles[index].transform.GetComponent<RectTransform>().anchoredPosition.x;
            if (Mathf.Abs(scale) < 135)
            {
                GameStoreController.instance.SetRoleReady(index);
                roles[index].transform.GetChild(2).gameObject.SetActive(true);
                // At 0 px from the centre the scale is 0.635 and at 35 px it is 0.6; other cards
                // stay at 0.5 with child 2 hidden.
                scale = 0.635f - Mathf.Abs(scale) / 1000;
                if (centeredRole != index)
                {
                    // 选中时音效
                    MusicBackground.Instance.PlaySound(5);
                }
                centeredRole = index;
            }
            else
            {
                roles[index].transform.GetChild(2).gameObject.SetActive(false);
                scale = 0.5f;
            }
            roles[index].transform.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
        }
    }

    /// <summary>
    /// Swaps the card's portrait to sprite index + 1, the same mapping Start uses for an unlocked
    /// role.
    /// </summary>
    public void UnlockRole(int index)
    {
        roles[index].transform.GetChild(1).gameObject.GetComponent<Image>().sprite = rmanager.RoleImgsSprites[index + 1];
    }
}
