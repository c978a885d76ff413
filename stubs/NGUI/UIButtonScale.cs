// Small replacement of NGUI's UIButtonScale (NGUI is not available here): a press scales the
// target up, the release back to the scale it had at the start. resetmScale is the game's own
// addition to it: the target's current scale becomes that start scale.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;
    private Vector3 mScale;
    private bool mStarted;

    void Start()
    {
        if (!mStarted)
            resetmScale();
    }

    void OnPress(bool isPressed)
    {
        if (!enabled)
            return;
        if (!mStarted)
            resetmScale();
        Vector3 to = isPressed ? new Vector3(mScale.x * pressed.x, mScale.y * pressed.y, mScale.z * pressed.z) : mScale;
        TweenScale.Begin(tweenTarget.gameObject, duration, to);
    }

    public void resetmScale()
    {
        mStarted = true;
        if (tweenTarget == null)
            tweenTarget = transform;
        TweenScale tween = tweenTarget.GetComponent<TweenScale>();
        if (tween != null)
            tween.enabled = false;
        mScale = tweenTarget.localScale;
    }
}
