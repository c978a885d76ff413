using UnityEngine;

/// <summary>
/// Holds its object to its anchor, the place the view gave it; TweenPosition slides it to an offset
/// from there.
/// </summary>
public class UIIruna2Anchor : MonoBehaviour
{
    private Vector3 anchor;

    void Awake()
    {
        anchor = transform.localPosition;
    }

    public void TweenPosition(Vector3 offset, float duration)
    {
        global::TweenPosition.Begin(gameObject, duration, anchor + offset);
    }
}
