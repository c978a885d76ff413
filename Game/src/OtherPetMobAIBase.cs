/*
 * Base class for the AIs of other players' pets. Initialize caches the action manager, movement,
 * animation and transform found on the same object, then calls OnInitialize so that subclasses can
 * configure movement once these are ready. OtherPetMobActionManager calls AIUpdate every frame.
 */
using UnityEngine;
using Object = UnityEngine.Object;
/*
* @file			OtherPetMobAIBase.cs
* @brief		他プレイヤーのペットのAI(Baseクラス)
* @date			2016.7
*/

public abstract class OtherPetMobAIBase : MonoBehaviour
{
    protected OtherPetMobActionManager	o_ActionManager;
    protected CharacterMove				o_CharaMove;
	protected PetMobAnimation			o_PetMobAnimation;
	protected Transform					o_PetMobTransform;

	public abstract void AIUpdate();

	public void Initialize()
	{
		o_ActionManager = GetComponent<OtherPetMobActionManager>();
		o_CharaMove = GetComponent<CharacterMove>();
		o_PetMobAnimation = GetComponent<PetMobAnimation>();
		o_PetMobTransform = transform;

		OnInitialize();
	}

	protected virtual void OnInitialize()
	{

	}
}
