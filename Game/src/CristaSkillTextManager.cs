/// <summary>
/// The crista skill formats by skill id (LocalizeType.CristaSkill).
/// </summary>
public class CristaSkillTextManager : TextManagerBase
{
}
