// Small replacement of NGUI's UICamera (NGUI is not available here). There is no screen to
// raycast: the host names the object under the finger, and Click delivers OnPress(true),
// OnPress(false) and OnClick to it, as NGUI does for a tap, when it can be hit (active, with an
// enabled collider) and the UICamera that sees its layer is enabled.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
    public static GameObject selectedObject;
    public static GameObject currentTouchObject;

    public static bool CanHit(GameObject target)
    {
        if (target == null || !target.activeInHierarchy)
            return false;
        Collider collider = target.GetComponent<Collider>();
        if (collider == null || !collider.enabled)
            return false;
        foreach (UICamera cam in FindCameras())
        {
            if (!cam.enabled && target.transform.IsChildOf(cam.transform.root))
            {
                Camera c = cam.GetComponent<Camera>();
                if (c == null || (c.cullingMask & (1 << target.layer)) != 0)
                    return false;
            }
        }
        return true;
    }

    private static System.Collections.Generic.List<UICamera> FindCameras()
    {
        System.Collections.Generic.List<UICamera> list = new System.Collections.Generic.List<UICamera>();
        foreach (GameObject root in Engine.Roots())
            list.AddRange(root.GetComponentsInChildren<UICamera>(true));
        return list;
    }

    /// <summary>Not NGUI's: a press and release on target; false when nothing could be hit there.</summary>
    public static bool Click(GameObject target)
    {
        if (!CanHit(target))
            return false;
        Press(target, true);
        Press(target, false);
        currentTouchObject = target;
        Notify(target, "OnClick", null);
        currentTouchObject = null;
        return true;
    }

    /// <summary>Not NGUI's: a press (true) or release (false) on target.</summary>
    public static void Press(GameObject target, bool pressed)
    {
        currentTouchObject = target;
        hoveredObject = target;
        if (pressed)
            selectedObject = target;
        Notify(target, "OnPress", pressed);
        currentTouchObject = null;
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
            return;
        if (obj == null)
            go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
        else
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
