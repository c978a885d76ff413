using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One text table of LocalizeManager: a row a line, the key (a name or a number), a tab, then the
/// row's texts split by tabs; "\n" in a text is a line break. Get returns the row as the data
/// type the caller expects, or null when the table has no such key.
/// </summary>
public abstract class TextManagerBase
{
    private readonly Dictionary<string, object> rows = new Dictionary<string, object>();

    public void Load(TextAsset table)
    {
        if (table == null)
            return;
        foreach (string line in table.text.Split('\n'))
        {
            string[] fields = line.TrimEnd('\r').Replace("\\n", "\n").Split('\t');
            if (fields.Length > 1)
                rows[fields[0]] = CreateData(fields);
        }
    }

    protected virtual object CreateData(string[] fields)
    {
        return new TextManagerDataSingle(fields[1]);
    }

    public T Get<T>(string key) where T : class
    {
        object row;
        rows.TryGetValue(key, out row);
        return row as T;
    }

    public T Get<T>(int id) where T : class
    {
        return Get<T>(id.ToString());
    }
}
