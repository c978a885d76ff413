using System;
using UnityEngine;

/// <summary>
/// Graphics options, kept in PlayerPrefs.
/// </summary>
public class OptionsGraphics
{
    [Flags]
    public enum OtherPlayerViewFlag
    {
        Pet = 1,
        Mypet = 2,
    }

    /// <summary>Which pets are drawn: other players' (Pet) and the player's own (Mypet); both by default.</summary>
    public OtherPlayerViewFlag OtherPlayerViewLevel
    {
        get { return (OtherPlayerViewFlag)PlayerPrefs.GetInt("OtherPlayerViewLevel", (int)(OtherPlayerViewFlag.Pet | OtherPlayerViewFlag.Mypet)); }
    }
}
