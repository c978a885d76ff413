using UnityEngine;

/// <summary>
/// Marks a character's "Shadow" child as the shadow drawn on the field floor. Nothing is drawn
/// here, so it only keeps the shadow flat on the floor under its character.
/// </summary>
public class FieldCharacterShadow : MonoBehaviour
{
    void LateUpdate()
    {
        transform.rotation = Quaternion.identity;
    }
}
