/// <summary>
/// An item's row of the item text table.
/// </summary>
public class ItemTextManagerData
{
    /// <summary>
    /// Set once by the constructor; the three getters below only read them.
    /// </summary>
    private readonly string name;
    private readonly string description;
    private readonly string dropInfo;

    /// <summary>
    /// ItemTextManager.CreateData passes a line's second, third and fourth cells, with empty
    /// strings when the line stops before the third or fourth.
    /// </summary>
    public ItemTextManagerData(string name, string description, string dropInfo)
    {
        this.name = name;
        this.description = description;
        this.dropInfo = dropInfo;
    }

    public string GetName()
    {
        return name;
    }

    public string GetDescription()
    {
        return description;
    }

    public string GetDropInfo()
    {
        return dropInfo;
    }
}
