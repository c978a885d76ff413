// Small replacement of NGUI's TweenHeight (NGUI is not available here): tweens a widget's height.
using UnityEngine;

public class TweenHeight : UITweener
{
    public int from;
    public int to;

    protected override void OnUpdate(float factor)
    {
        GetComponent<UIWidget>().height = Mathf.RoundToInt(from + (to - from) * factor);
    }

    public static TweenHeight Begin(UIWidget widget, float duration, int height)
    {
        TweenHeight comp = widget.GetComponent<TweenHeight>();
        if (comp == null)
            comp = widget.gameObject.AddComponent<TweenHeight>();
        comp.from = widget.height;
        comp.to = height;
        return Begin<TweenHeight>(widget.gameObject, duration);
    }
}
