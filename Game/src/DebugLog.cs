using UnityEngine;

/// <summary>
/// The game's log: writes to the console through Unity's Debug.
/// </summary>
public static class DebugLog
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
