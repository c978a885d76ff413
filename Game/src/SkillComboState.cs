/// <summary>
/// The combo the player is chaining: the skill being used now.
/// </summary>
public class SkillComboState
{
    public int CurrentSkillId { get; set; }
}
