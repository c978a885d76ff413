using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chat window of the main panel: it keeps the chat log and shows its latest lines, as many
/// as the chat option says, in its label.
/// </summary>
public class UIChatWindow : MonoBehaviour
{
    [SerializeField]
    private UILabel logLabel;

    private readonly List<string> log = new List<string>();
    private int shownLines;

    void Awake()
    {
        LoadSettingFromOption();
    }

    public void LoadSettingFromOption()
    {
        shownLines = Singleton<OptionManager>.Instance.OptionChat.LogLines;
        Refresh();
    }

    public void AddLine(string line)
    {
        log.Add(line);
        Refresh();
    }

    private void Refresh()
    {
        int first = Math.Max(0, log.Count - shownLines);
        logLabel.text = string.Join("\n", log.GetRange(first, log.Count - first));
    }
}
