// Small replacement of NGUI's UIDraggableCamera (NGUI is not available here): the camera a scroll
// view drags; its UIDragCamera items point at it.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UIDraggableCamera : MonoBehaviour
{
}
