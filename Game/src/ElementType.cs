/// <summary>
/// Element of an attack or a target; PlayDataUtil.CheckWeakElement compares two of them. The names
/// double as System text keys.
/// </summary>
public enum ElementType
{
    None,
    Fire,
    Water,
    Wind,
    Earth,
    Light,
    Dark,
}
