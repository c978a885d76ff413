/*
 * Every frame, after all Update calls have run, this resets the object's local position to its
 * parent's origin.
 */
using UnityEngine;

public class MobPetPreviewShadow : MonoBehaviour
{
	private void LateUpdate()
	{
		transform.localPosition = Vector3.zero;
	}
}
