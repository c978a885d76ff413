/// <summary>
/// The item property line formats by property id (LocalizeType.ItemProperty).
/// </summary>
public class ItemPropertyTextManager : TextManagerBase
{
}
