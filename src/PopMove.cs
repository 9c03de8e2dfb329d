/*
 * On each enable, tweens the object up by yOffset over popTime with ease-in. It then puts the
 * object back at its start position and deactivates it, so enabling it again replays the pop.
 */
using UnityEngine;

public class PopMove : MonoBehaviour
{
    Vector3 movePos;
    public float popTime;
    public float yOffset;
    private void OnEnable()
    {
        movePos = gameObject.transform.position;
        float y = gameObject.transform.position.y;
        iTween.MoveTo(gameObject, iTween.Hash("y", (y + yOffset), "time",
            popTime, "onComplete", "OnMoveComplete", "onCompleteTarget", gameObject, "easetype", iTween.EaseType.easeInSine));
    }
    private void OnMoveComplete()
    {
        gameObject.transform.position = movePos;
        gameObject.SetActive(false);

    }
}
