using UnityEngine;

/// <summary>
/// Chat options: changed in memory, kept in PlayerPrefs by ChatOptionSave.
/// </summary>
public class OptionChat
{
    private const string LogLinesKey = "ChatLogLines";

    /// <summary>How many of the latest chat log lines the chat window shows.</summary>
    public int LogLines = PlayerPrefs.GetInt(LogLinesKey, 5);

    public void ChatOptionSave()
    {
        PlayerPrefs.SetInt(LogLinesKey, LogLines);
        PlayerPrefs.Save();
    }
}
