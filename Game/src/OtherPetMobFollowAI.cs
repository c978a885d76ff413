/*
 * Every frame this moves the pet straight toward its owner's position at speed 10 and plays the
 * run animation. Height and ground snapping are turned off while it follows.
 */
using UnityEngine;
/*
* @file			OtherPetMobFollowAI.cs
* @brief		他プレイヤーのペットの追従AI
* @date			2016.7
*/

public class OtherPetMobFollowAI : OtherPetMobAIBase 
{

    private bool m_NearMove;

	protected override void OnInitialize()
	{
		o_CharaMove.EndPositionJump = false;
		o_CharaMove.EnableOnGroundMove = false;
		o_CharaMove.IgnoreHeight = true;
	}
	
	public override void AIUpdate()
	{
        Vector3 petMasterPos = GetComponent<OtherPetMobManager>().OtherPetMasterPosition;

        o_CharaMove.TargetMove(10, petMasterPos, 1.0f);
		o_PetMobAnimation.PlayRun();
	}
}
