/// <summary>
/// The interface texts, by name (LocalizeType.System).
/// </summary>
public class SystemTextManager : TextManagerBase
{
    /// <summary>The text of key; a key the table lacks gives an empty text.</summary>
    public string Get(string key)
    {
        TextManagerDataSingle data = Get<TextManagerDataSingle>(key);
        return data != null ? data.GetText() : string.Empty;
    }
}
