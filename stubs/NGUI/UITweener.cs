// Small replacement of NGUI's UITweener (NGUI is not available here): moves its value from
// "from" to "to" over duration seconds, one frame at a time, then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    [SerializeField]
    protected float mFactor;
    public EventDelegate.Callback onFinished;

    protected abstract void OnUpdate(float factor);

    void Update()
    {
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + Time.deltaTime / duration) : 1f;
        OnUpdate(mFactor);
        if (mFactor >= 1f)
        {
            enabled = false;
            if (onFinished != null)
                onFinished();
        }
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.enabled = true;
        if (duration <= 0f)
        {
            comp.mFactor = 1f;
            comp.OnUpdate(1f);
            comp.enabled = false;
        }
        return comp;
    }
}
