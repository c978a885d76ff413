using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling list: what is added goes under its ScrollPanel, which its own camera (ScrollCamera,
/// with a UIIruna2Viewport) looks at; ScrollArea gives the area that camera can scroll over.
/// </summary>
public class UIScrollWindow : MonoBehaviour
{
    [SerializeField]
    private Camera scrollCamera;
    [SerializeField]
    private Transform scrollPanel;

    private readonly List<GameObject> items = new List<GameObject>();
    private Vector3 cameraStart;

    public Camera ScrollCamera { get { return scrollCamera; } }

    private UIIruna2Viewport Viewport { get { return scrollCamera.GetComponent<UIIruna2Viewport>(); } }

    void Awake()
    {
        cameraStart = scrollCamera.transform.localPosition;
    }

    /// <summary>Destroys everything added.</summary>
    public void AllClear()
    {
        foreach (GameObject item in items)
            Destroy(item);
        items.Clear();
    }

    public void ScrollArea(Vector3 position, Vector2 size)
    {
        Viewport.ScrollArea(position, size);
    }

    /// <summary>
    /// Puts button in the list where it was placed (its local position kept). scrollLayer puts it
    /// on the list camera's layer, "UIScroll"; dragScroll gives it a collider, so that a drag on it
    /// reaches the list.
    /// </summary>
    public void AddButton(GameObject button, bool scrollLayer = true, bool dragScroll = true)
    {
        button.transform.SetParent(scrollPanel, false);
        if (scrollLayer)
            LayerChecker.SetLayer(button, "UIScroll");
        if (dragScroll && button.GetComponent<Collider>() == null)
            button.AddComponent<BoxCollider>();
        items.Add(button);
    }

    public void AddPetButton(GameObject button)
    {
        AddButton(button);
    }

    /// <summary>Takes the camera back to the top of the list.</summary>
    public void ResetDragCamera()
    {
        scrollCamera.transform.localPosition = cameraStart;
    }

    /// <summary>
    /// Moves label into the list, to be read through the box from topLeft to bottomRight: the label
    /// takes the box's width and the list its height.
    /// </summary>
    public void addLabelToScroll(UILabel label, Transform topLeft, Transform bottomRight, UIWidget.Pivot pivot)
    {
        label.pivot = pivot;
        label.width = Mathf.RoundToInt(bottomRight.position.x - topLeft.position.x);
        AddButton(label.gameObject);
        label.transform.localPosition = Vector3.zero;
        Viewport.topLeft.position = topLeft.position;
        ScrollArea(Vector3.zero, new Vector2(0f, label.height));
    }
}
