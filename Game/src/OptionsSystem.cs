using UnityEngine;

/// <summary>
/// System options, kept in PlayerPrefs.
/// </summary>
public class OptionsSystem
{
    private const string ReverseTopButtonKey = "ReverseTopButton";

    /// <summary>True when the player swapped the left and right top buttons.</summary>
    public bool ReverseTopButton
    {
        get { return PlayerPrefs.GetInt(ReverseTopButtonKey, 0) != 0; }
    }

    public void setReverseTopButton(bool reverse)
    {
        PlayerPrefs.SetInt(ReverseTopButtonKey, reverse ? 1 : 0);
        PlayerPrefs.Save();
    }
}
