using UnityEngine;

/// <summary>
/// Marks a control that plays the capsule-draw effect. The guide leaves such a control as it is when
/// it lifts it: no active toggle, no flash.
/// </summary>
public class GashaponEffectPlayer : MonoBehaviour
{
}
