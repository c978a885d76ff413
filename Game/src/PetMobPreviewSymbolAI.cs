/*
 * Holds the preview pet still in its idle pose. Setup enables ground movement and starts the
 * natural animation once, and AIUpdate does nothing.
 */
using UnityEngine;
/*
* @file			PetMobPreviewAI.cs
* @brief		ペットプレビューの動作
* @date			2014.12
*/
public class PetMobPreviewSymbolAI : PetMobAIBase
{

	private float m_MoveTime;
	private float m_NextActionTime;
	private Vector3 m_LastPos;

	protected override void OnInitialize()
	{
        


        m_CharaMove.EndPositionJump = false;
		m_LastPos = m_PetMobTransform.position;
		m_CharaMove.EnableOnGroundMove = true;
	
		m_PetMobAnimation.PlayNatural();
	}

	public override void AIUpdate()
	{
	}
}
