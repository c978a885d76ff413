// Small replacement of NGUI's UIDragCamera (NGUI is not available here): put on an item of a scroll
// view that a draggable camera shows; it names that camera.
using UnityEngine;

public class UIDragCamera : MonoBehaviour
{
    public UIDraggableCamera draggableCamera;
}
