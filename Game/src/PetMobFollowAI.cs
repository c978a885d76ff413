/*
 * Every frame this moves the pet toward the PetMobManager master position at speed 10, ignoring
 * height, and plays the run animation.
 */
using UnityEngine;
/*
* @file			PetMobFollowAI.cs
* @brief		ペットの追従AI
* @date			2014.12
*/

public class PetMobFollowAI : PetMobAIBase 
{

    private bool m_NearMove;

	protected override void OnInitialize()
	{
		m_CharaMove.EndPositionJump = false;
		m_CharaMove.EnableOnGroundMove = false;
		m_CharaMove.IgnoreHeight = true;
	}
	
	public override void AIUpdate()
	{
		Vector3	petMasterPos = TargetableListManagerBase<PetMobManager>.Instance.PetMasterPosition;

		m_CharaMove.TargetMove(10, petMasterPos, 1.0f);

		m_PetMobAnimation.PlayRun();
	}
}
