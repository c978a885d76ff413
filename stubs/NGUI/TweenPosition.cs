// Small replacement of NGUI's TweenPosition (NGUI is not available here): tweens localPosition.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = go.GetComponent<TweenPosition>();
        if (comp == null)
            comp = go.AddComponent<TweenPosition>();
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return Begin<TweenPosition>(go, duration);
    }
}
