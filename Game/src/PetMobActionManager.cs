/*
 * Action manager for the local player's pet. It ignores damage and abnormal states, takes its move
 * speed from the PetMobManager singleton, and runs the single attached PetMobAIBase every frame.
 * SetPetAI keeps the current AI if it is already of the requested type. Otherwise it destroys the
 * old component, then adds and initialises the new one.
 */
using UnityEngine;
/*
* @file			PetMobActionManager.cs
* @brief		ペットアクション制御 基底クラス
* @date			2014.12
*/
[RequireComponent(typeof(PetMobAnimation))]
public class PetMobActionManager : CharacterActionManagerBase
{

	//! Pet自体の意思決定システム
	protected PetMobAIBase m_PetMobAIBase;


	




	public override void Damaged(GameObject actor, SkillActionBase action, SkillDamageData damageData, byte id) { }

	public override bool AddAbnormalState(GameObject actor, AbnormalType type, float time, float resist, bool force)
	{
		return false;
	}


	public override void AddAbnormalState(AbnormalType type, float time, float resist)
	{

	}
	public override float MoveSpeed
	{
		get { return TargetableListManagerBase<PetMobManager>.Instance.GetCurrentPetMoveSpeed(); }
	}

	void Start()
	{
	}

	void Update()
	{
		if (m_PetMobAIBase != null)
		{
			m_PetMobAIBase.AIUpdate();
		}
	}

	public T SetPetAI<T>() where T : PetMobAIBase
	{
		
		if (m_PetMobAIBase is T)
		{
			return m_PetMobAIBase as T;
		}

		RemovePetMobAI();
		
		m_PetMobAIBase = this.gameObject.AddComponent(typeof(T)) as PetMobAIBase;
		
		m_PetMobAIBase.Initialize();

		return m_PetMobAIBase as T;
	}
	//! AIの破棄処理
	public void RemovePetMobAI()
	{
		if (m_PetMobAIBase != null)
		{
			// Destruction happens at the end of the frame; clearing the field at once stops Update
			// from calling the old AI.
			Destroy(m_PetMobAIBase);
			m_PetMobAIBase = null;
		}
	}
}
