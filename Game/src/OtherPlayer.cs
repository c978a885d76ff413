using Toram.Common.Player;
using UnityEngine;

/// <summary>
/// Another player seen in the field: its id, the pet it has out (0 for none), its archetype (with
/// where it stands) and whether it is fading out of view. The field layer that makes these is not
/// in this project.
/// </summary>
public class OtherPlayer : MonoBehaviour
{
    public int OtherPlayerId { get; set; }

    public int PetId { get; set; }

    public ArchetypeProperties Archetype { get; set; }

    public bool OtherPlayerIsFade { get; set; }
}
