/// <summary>
/// What a hit deals, as the battle hands it to the character hit; the battle is not in this project.
/// </summary>
public class SkillDamageData
{
}
