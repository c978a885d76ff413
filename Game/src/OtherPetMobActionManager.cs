/*
* @file		OtherPetMobActionManager.cs
* @brief	他プレイヤーのペットアクション制御 基底クラス
* @date		2016.07.14
*/
using UnityEngine;
[RequireComponent(typeof(PetMobAnimation))]
public class OtherPetMobActionManager : CharacterActionManagerBase
{

	//! 　他プレイヤーのペットのAI出力ヘルパー
	protected OtherPetMobAIBase o_PetMobAIBase;
	/// <summary>
	/// Other players' pets ignore damage here, and AddAbnormalState reports false without applying
	/// anything.
	/// </summary>
	public override void Damaged(GameObject actor, SkillActionBase action, SkillDamageData damageData, byte id) { }

	public override bool AddAbnormalState(GameObject actor, AbnormalType type, float time, float resist, bool force)
	{
		return false;
	}


	public override void AddAbnormalState(AbnormalType type, float time, float resist)
	{

	}
	/// <summary>
	/// Looks up OtherPetMobManager on every read, so the speed follows that manager's current pet
	/// id.
	/// </summary>
	public override float MoveSpeed
	{
		get { return GetComponent<OtherPetMobManager>().GetCurrentPetMoveSpeed(); }
	}

	void Start()
	{
	}

	/// <summary>
	/// Runs at most one AI per frame, namely the one that SetPetAI installed last.
	/// </summary>
	void Update()
	{
		if (o_PetMobAIBase != null)
		{
			o_PetMobAIBase.AIUpdate();
		}
	}

	/// <summary>
	/// Returns the current AI unchanged when it is already a T, so repeated calls never reset its
	/// state; otherwise it destroys the old AI, then adds and initialises a new one.
	/// </summary>
	public T SetPetAI<T>() where T : OtherPetMobAIBase
	{
		
		if (o_PetMobAIBase is T)
		{
			return o_PetMobAIBase as T;
		}

		RemovePetMobAI();
		
		o_PetMobAIBase = this.gameObject.AddComponent(typeof(T)) as OtherPetMobAIBase;

		o_PetMobAIBase.Initialize();

		return o_PetMobAIBase as T;
	}
	//! AIの破棄処理
	public void RemovePetMobAI()
	{
		if (o_PetMobAIBase != null)
		{
			// Unity destroys the component at the end of the frame; clearing the field right away
			// stops Update from calling it again.
			Destroy(o_PetMobAIBase);
			o_PetMobAIBase = null;
		}
	}
}
