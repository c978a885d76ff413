using UnityEngine;

/// <summary>
/// Base of the components that act for a character in the field: what a hit or an abnormal state
/// does to it and how fast it moves. Each kind of character (the pets) says its own.
/// </summary>
public abstract class CharacterActionManagerBase : MonoBehaviour
{
    public abstract void Damaged(GameObject actor, SkillActionBase action, SkillDamageData damageData, byte id);

    public abstract bool AddAbnormalState(GameObject actor, AbnormalType type, float time, float resist, bool force);

    public abstract void AddAbnormalState(AbnormalType type, float time, float resist);

    public abstract float MoveSpeed { get; }
}
