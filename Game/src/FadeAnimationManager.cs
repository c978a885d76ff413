using System;
using UnityEngine;

/// <summary>
/// Fades an object in or out: over FadeTime seconds it moves the alpha of its renderers' colour
/// towards 1 (In) or 0 (Out), then calls back. It starts at 0, so the first fade in shows it.
/// </summary>
public class FadeAnimationManager : MonoBehaviour
{
    public enum FadeMode
    {
        None,
        In,
        Out,
    }

    private const float FadeTime = 0.5f;
    private Action onEnd;

    public FadeMode Mode { get; private set; }

    public float CurrentAlpha { get; private set; }

    public void StartFadeAnimation(FadeMode mode, Action onEnd = null)
    {
        Mode = mode;
        this.onEnd = onEnd;
    }

    void Update()
    {
        if (Mode == FadeMode.None)
            return;
        float step = Time.deltaTime / FadeTime;
        CurrentAlpha = Mode == FadeMode.In ? Mathf.Min(1f, CurrentAlpha + step) : Mathf.Max(0f, CurrentAlpha - step);
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
        {
            foreach (Material material in renderer.materials)
            {
                Color color = material.color;
                color.a = CurrentAlpha;
                material.color = color;
            }
        }
        if (CurrentAlpha != (Mode == FadeMode.In ? 1f : 0f))
            return;
        Mode = FadeMode.None;
        Action done = onEnd;
        onEnd = null;
        if (done != null)
            done();
    }
}
