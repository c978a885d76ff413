using System.Collections.Generic;
using Toram.Common;

/// <summary>
/// The combo log: the combo system calls a hook for each combo event during battle, and the log
/// keeps each message with its type. This base writes nothing itself; a build's log class
/// (SkillComboLogDebug) formats the messages.
/// </summary>
public class SkillComboLogBase
{
    public enum ComboLogType
    {
        MomentCombo,
        FillingEffect,
        NotHpCost,
        NotMpCost,
        HardHitEffect,
    }

    private readonly List<KeyValuePair<ComboLogType, string>> messages = new List<KeyValuePair<ComboLogType, string>>();

    /// <summary>The number of the combo step being logged.</summary>
    public int comboNum;

    /// <summary>The combo being chained, with its current skill.</summary>
    public SkillComboState currentCombo = new SkillComboState();

    /// <summary>True once the opening message of the combo is written.</summary>
    public bool CompleteStart { get; set; }

    /// <summary>Each message written, with its type, oldest first.</summary>
    public IList<KeyValuePair<ComboLogType, string>> Messages { get { return messages.AsReadOnly(); } }

    public virtual void NoneComboLog() { }
    public virtual void StartComboLog() { }
    public virtual void RengekiComboLog(int mp, int power) { }
    public virtual void ThirdEyeComboLog(bool result) { }
    public virtual void FillingComboLog(int mp, int rate) { }
    public virtual void FillingEffectComboLog(int rate, int cost) { }
    public virtual void QuickComboLog() { }
    public virtual void HardHitComboLog(bool last) { }
    public virtual void TenacityComboLog(int hp) { }
    public virtual void InvincibleComboLog(int rate, bool result) { }
    public virtual void NotHpCost() { }
    public virtual void NotMpCost() { }
    public virtual void HardHitEffectComboLog() { }

    protected void AddMessage(ComboLogType type, string message)
    {
        messages.Add(new KeyValuePair<ComboLogType, string>(type, message));
    }

    /// <summary>Writes the skill's line to the chat log that the main UI's chat window shows.</summary>
    protected void DrawChatLog(SkillId skill)
    {
        Singleton<UIMainManager>.Instance.chatWindow.AddLine("Skill " + skill);
    }
}
