using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item master table (data/Master/ItemMaster.txt): a header line of column names, then one
/// item a line, cells separated by tabs.
/// </summary>
public class MasterItemDataManager : Singleton<MasterItemDataManager>
{
    private readonly Dictionary<int, ItemDBData> items = new Dictionary<int, ItemDBData>();

    protected override void Awake()
    {
        base.Awake();
        string[] lines = ((TextAsset)Resources.Load("Master/ItemMaster")).text.Replace("\r", "").Split('\n');
        string[] columns = lines[0].Split('\t');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Length == 0)
                continue;
            string[] cells = lines[i].Split('\t');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int c = 0; c < columns.Length; c++)
                row[columns[c]] = cells[c];
            ItemDBData item = new ItemDBData(row);
            items[item.Id] = item;
        }
    }

    /// <summary>The item's master row, or null for an unknown id.</summary>
    public ItemDBData GetMasterItemData(int id)
    {
        ItemDBData item;
        return items.TryGetValue(id, out item) ? item : null;
    }
}
