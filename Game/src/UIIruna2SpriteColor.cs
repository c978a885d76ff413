using UnityEngine;

/// <summary>The game's panel colours.</summary>
public class UIIruna2SpriteColor
{
    /// <summary>The tint of the list panels.</summary>
    public static readonly Color32 PanelColor = new Color32(64, 96, 160, 255);
}
