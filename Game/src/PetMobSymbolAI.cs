using UnityEngine;
/*
* @file			PetMobSymbolAI.cs
* @brief		ペットマスコットAI
* @date			2014.12
*/

public class PetMobSymbolAI : PetMobAIBase
{
	private float			m_MoveTime;
	private float			m_NextActionTime;
	private Vector3			m_LastPos;

	protected override void OnInitialize()
	{
		// Ground movement with height taken into account, for wandering near the owner.
		m_CharaMove.EndPositionJump = false;
		m_LastPos = m_PetMobTransform.position;
		m_CharaMove.EnableOnGroundMove = true;
		m_CharaMove.IgnoreHeight = false;
	}

	public override void AIUpdate()
	{
		if(m_CharaMove.IsMove == true)
		{
			// After more than 1 second of moving, travel since the last frame at under 0.1 units a
			// second counts as stuck and the move stops.
			if(Time.realtimeSinceStartup - m_MoveTime > 1.0f)
			{
				Vector3 moveVec = m_LastPos - m_PetMobTransform.position;

				if(moveVec.sqrMagnitude < 0.01f * Time.deltaTime * Time.deltaTime)
				{
					m_CharaMove.MoveStop();
				}
			}

			m_PetMobAnimation.PlayRun();
		}
		else
		{
			// 移動完了
			if(m_NextActionTime > 0.0f)
			{
				m_NextActionTime -= Time.deltaTime;
			}
			else
			{
				// マスターを中心に8m以内で移動する
				Vector2	randomRange = Random.insideUnitCircle * 8.0f;
				Vector3 petMasterPos = TargetableListManagerBase<PetMobManager>.Instance.PetMasterPosition;
				Vector3	targetTaskPos = petMasterPos + new Vector3(randomRange.x, 0, randomRange.y);

				m_CharaMove.TargetMove(m_ActionManager.MoveSpeed, targetTaskPos, 1.0f);

				// Pause 0.3 to 2 seconds before the next wander; the move timestamp starts the
				// stuck check window.
				m_NextActionTime = Random.Range(0.3f, 2.0f);
				m_MoveTime = Time.realtimeSinceStartup;
			}

			m_PetMobAnimation.PlayNatural();
		}

		// Stored every frame, so the stuck check compares against the previous frame's position.
		m_LastPos = m_PetMobTransform.position;
	}
}
