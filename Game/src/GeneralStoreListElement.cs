using UnityEngine;

/// <summary>One entry of a store's list: the item it sells.</summary>
public class GeneralStoreListElement : MonoBehaviour
{
    public int ItemId;
}
