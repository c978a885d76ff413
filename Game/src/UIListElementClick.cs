using UnityEngine;

/// <summary>Marks a store list entry that takes clicks (UIListPanel adds it).</summary>
public class UIListElementClick : MonoBehaviour
{
}
