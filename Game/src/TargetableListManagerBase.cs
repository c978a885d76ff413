using UnityEngine;

/// <summary>
/// Base of the scene managers that keep the objects others can target (PetMobManager). It is the
/// scene's one object of its type, as Singleton is; callers reach it through Instance.
/// </summary>
public class TargetableListManagerBase<T> : Singleton<T> where T : MonoBehaviour
{
}
