/// <summary>
/// The abnormal states a character can be given (the battle's kinds, not in this project).
/// </summary>
public enum AbnormalType
{
}
