using UnityEngine;

/// <summary>
/// The view of a scroll camera: topLeft marks the top-left corner of what it shows, ScrollArea the
/// start and size of the area it can scroll over.
/// </summary>
public class UIIruna2Viewport : MonoBehaviour
{
    public Transform topLeft;

    public Vector3 AreaPosition { get; private set; }

    public Vector2 AreaSize { get; private set; }

    public void ScrollArea(Vector3 position, Vector2 size)
    {
        AreaPosition = position;
        AreaSize = size;
    }
}
