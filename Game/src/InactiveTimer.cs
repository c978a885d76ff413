using UnityEngine;

/// <summary>
/// Hides its object when the time set runs out (a closed popup, once its closing has played);
/// Clear stops the count.
/// </summary>
public class InactiveTimer : MonoBehaviour
{
    private float timer;
    private bool running;

    public void SetTimer(float time)
    {
        timer = time;
        running = true;
    }

    public void Clear()
    {
        running = false;
    }

    void Update()
    {
        if (!running)
            return;
        timer -= Time.deltaTime;
        if (timer <= 0f)
        {
            running = false;
            gameObject.SetActive(false);
        }
    }
}
