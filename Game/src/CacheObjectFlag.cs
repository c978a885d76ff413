using System;

/// <summary>
/// How a cached object is kept: a GameObject, handed out as copies (Cloneable), destroyable on release.
/// </summary>
[Flags]
public enum CacheObjectFlag
{
    None = 0,
    GameObject = 1,
    Cloneable = 2,
    Destroyable = 4,
}
