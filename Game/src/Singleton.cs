using UnityEngine;

/// <summary>
/// One object of a manager type in the scene. It registers itself when it wakes; a caller that
/// asks before then gets the one in the scene, or a new object made for it.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T current;

    public static T Instance
    {
        get
        {
            if (current == null)
                current = FindObjectOfType<T>();
            if (current == null)
                current = new GameObject(typeof(T).Name).AddComponent<T>();
            return current;
        }
    }

    /// <summary>The same object as Instance, under the name some callers use.</summary>
    public static T instance { get { return Instance; } }

    /// <summary>True while an object of this type is in the scene, without making one.</summary>
    public static bool Exists()
    {
        if (current == null)
            current = FindObjectOfType<T>();
        return current != null;
    }

    protected virtual void Awake()
    {
        current = this as T;
    }
}
