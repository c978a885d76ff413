/// <summary>
/// The item texts by item id (LocalizeType.Item): name, description and drop info.
/// </summary>
public class ItemTextManager : TextManagerBase
{
    protected override object CreateData(string[] fields)
    {
        return new ItemTextManagerData(fields[1], fields.Length > 2 ? fields[2] : string.Empty, fields.Length > 3 ? fields[3] : string.Empty);
    }
}
