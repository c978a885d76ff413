namespace Toram.Common
{
    /// <summary>
    /// A skill's id; the server's skill tables give the values, so only "none" is named here.
    /// </summary>
    public enum SkillId
    {
        None = 0,
    }
}
