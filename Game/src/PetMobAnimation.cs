using UnityEngine;

/// <summary>
/// Plays a pet's motions on its model's Animation: the run while it moves, the natural (idle) one
/// while it stands. A motion already playing goes on.
/// </summary>
public class PetMobAnimation : MonoBehaviour
{
    public const string Run = "Run";
    public const string Natural = "Natural";

    public void PlayRun()
    {
        Play(Run);
    }

    public void PlayNatural()
    {
        Play(Natural);
    }

    private void Play(string clip)
    {
        Animation animation = GetComponent<Animation>();
        if (animation != null && !animation.IsPlaying(clip))
            animation.CrossFade(clip);
    }
}
