/// <summary>
/// Crista color and quality values, both numbered from 1, so 0 matches neither.
/// </summary>
public enum CristaColor
{
    Red = 1,
    Yellow,
    Purple,
    Orange,
    Blue,
    Green,
}

public enum CristaQuality
{
    C = 1,
    UC,
    R,
    UR,
}
