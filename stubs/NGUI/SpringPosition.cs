// Small replacement of NGUI's SpringPosition (NGUI is not available here): springs localPosition
// toward target each frame, faster with a higher strength, and stops there.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public EventDelegate.Callback onFinished;

    void Update()
    {
        float blend = 1f - Mathf.Pow(2.718282f, -strength * Time.deltaTime);
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, blend);
        if ((transform.localPosition - target).sqrMagnitude < 0.01f)
        {
            transform.localPosition = target;
            enabled = false;
            if (onFinished != null)
                onFinished();
        }
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null)
            sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
