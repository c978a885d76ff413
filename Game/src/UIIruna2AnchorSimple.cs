using UnityEngine;

/// <summary>
/// Slides its object between the place the view gave it and that place plus moveOffset: StartMove
/// slides it out, ReverseMove back; a move already made is not started again.
/// </summary>
public class UIIruna2AnchorSimple : MonoBehaviour
{
    [SerializeField]
    private Vector3 moveOffset;
    [SerializeField]
    private float duration = 0.2f;

    private Vector3 home;
    private bool moved;

    void Awake()
    {
        home = transform.localPosition;
    }

    public void StartMove()
    {
        if (moved)
            return;
        moved = true;
        TweenPosition.Begin(gameObject, duration, home + moveOffset);
    }

    public void ReverseMove()
    {
        if (!moved)
            return;
        moved = false;
        TweenPosition.Begin(gameObject, duration, home);
    }
}
