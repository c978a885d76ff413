/// <summary>
/// A skill being used in battle, as a hit names it; the battle's skills are not in this project.
/// </summary>
public class SkillActionBase
{
}
