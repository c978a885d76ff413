/*
 * Base class for the AIs of the local player's pet. Initialize caches the PetMobActionManager,
 * movement, animation and transform on the same object, then calls OnInitialize so that subclasses
 * can configure movement.
 */
using UnityEngine;
using Object = UnityEngine.Object;
/*
* @file			PetMobAIBase.cs
* @brief		ペットの思考動作
* @date			2014.12
*/

public abstract class PetMobAIBase : MonoBehaviour 
{
    
    //! Onwerのアクションマネージャ
    protected PetMobActionManager		m_ActionManager;
    //! キャラクター移動
    protected CharacterMove				m_CharaMove;
	protected PetMobAnimation			m_PetMobAnimation;
	protected Transform					m_PetMobTransform;




	public abstract void AIUpdate();

	public void Initialize()
	{
		m_ActionManager = GetComponent<PetMobActionManager>();
		m_CharaMove = GetComponent<CharacterMove>();
		m_PetMobAnimation = GetComponent<PetMobAnimation>();
		m_PetMobTransform = transform;

		OnInitialize();
	}

	protected virtual void OnInitialize()
	{

	}
}
