/*
 * Turns a press on a UI element into a jump for one of the two roles under Role. The press sets a
 * flag that Update clears after one use, so holding the press fires only once. Direction Down
 * triggers RoleJump, and Up does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Transform Role;
    public int R1R2;
    public eMovementDirection Direction;

    bool _pressed;
    public void OnPointerDown(PointerEventData eventData)
    {
        _pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _pressed = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!_pressed) return;
        switch (Direction)
        {
            case eMovementDirection.Up:
                break;
            case eMovementDirection.Down:
                RoleJump();
                break;
        }

        _pressed = false;
    }
    void RoleJump()
    {
        // R1R2 1 jumps child 0 and hides child 2 if present. R1R2 2 jumps child 1 and hides child
        // 3. Other values do nothing. The jump is skipped while that role is running in.
        if (Role.childCount < 1) return;
        if (R1R2 == 1)
        {
            if (Role.GetChild(0).GetComponent<PlayerController>().GetPlayerState() == true) return;
            Role.GetChild(0).GetComponent<PlayerController>().BtnJump();
            if(Role.childCount>2) Role.GetChild(2).gameObject.SetActive(false);
        }
        else if (R1R2 == 2)
        {
            if (Role.GetChild(1).GetComponent<PlayerController>().GetPlayerState()==true) return;
            Role.GetChild(1).GetComponent<PlayerController>().BtnJump();
            if (Role.childCount > 3) Role.GetChild(3).gameObject.SetActive(false);
        }
    }
}
