using System.Collections.Generic;

/// <summary>
/// Plays the sound effects. There is no sound device here: it records each effect it would play,
/// in order, in Played.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public enum SEType
    {
        System,
    }

    public readonly List<SEId> Played = new List<SEId>();

    public void PlaySE(SEId id, SEType type)
    {
        Played.Add(id);
    }
}
