using UnityEngine;
/*
* @file			OtherPetMobSymbolAI.cs
* @brief		他プレイヤーのペットマスコットAI
* @date			2016.7
*/

public class OtherPetMobSymbolAI : OtherPetMobAIBase
{
 
	private float			o_MoveTime;
	private float			o_NextActionTime;
	private Vector3			o_LastPos;

	protected override void OnInitialize()
	{
		// Ground movement with height taken into account, for wandering near the owner.
		o_CharaMove.EndPositionJump = false;
		o_LastPos = o_PetMobTransform.position;
		o_CharaMove.EnableOnGroundMove = true;
		o_CharaMove.IgnoreHeight = false;
	}

	public override void AIUpdate()
	{
		if(o_CharaMove.IsMove == true)
		{
			// A move is checked only after it has run for more than 1 second; travel since the last
			// frame at under 0.1 units a second counts as stuck and stops it.
			if(Time.realtimeSinceStartup - o_MoveTime > 1.0f)
			{
				Vector3 moveVec = o_LastPos - o_PetMobTransform.position;

				if(moveVec.sqrMagnitude < 0.01f * Time.deltaTime * Time.deltaTime)
				{
					o_CharaMove.MoveStop();
				}
			}

			o_PetMobAnimation.PlayRun();
		}
		else
		{
			// 移動完了
			if(o_NextActionTime > 0.0f)
			{
				// Idle wait between wanders, counted down only while the pet is standing still.
				o_NextActionTime -= Time.deltaTime;
			}
			else
			{
				// マスターを中心に8m以内で移動する
				Vector2	randomRange = Random.insideUnitCircle * 8.0f;
                Vector3 petMasterPos = GetComponent<OtherPetMobManager>().OtherPetMasterPosition;
                // Wander target lies within 8 units of the owner on the XZ plane, at the owner's
                // height.
                Vector3 targetTaskPos = petMasterPos + new Vector3(randomRange.x, 0, randomRange.y);

                o_CharaMove.TargetMove(o_ActionManager.MoveSpeed, targetTaskPos, 1.0f);

				// Next idle pause is 0.3 to 2 seconds; o_MoveTime starts the 1-second window
				// before the stuck check.
				o_NextActionTime = Random.Range(0.3f, 2.0f);
				o_MoveTime = Time.realtimeSinceStartup;
			}

            o_PetMobAnimation.PlayNatural();
        }

		// Stored every frame, so the stuck check compares against the previous frame's position.
		o_LastPos = o_PetMobTransform.position;
	}
}
