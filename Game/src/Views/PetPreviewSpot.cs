using UnityEngine;

/// <summary>
/// The pet screen's preview spot: as it wakes it tells the pet list that its pet previews stand
/// here, under this object and turned as it is.
/// </summary>
public class PetPreviewSpot : MonoBehaviour
{
    [SerializeField]
    private UIPetListManager list;

    void Awake()
    {
        list.PetParent = transform;
        list.PetPosition = Vector3.zero;
        list.PetQuaternion = transform.rotation;
    }
}
