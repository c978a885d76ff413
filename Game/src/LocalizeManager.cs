using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in the player's language. Each table loads from the data folder
/// (Localize/CODE/TYPE.txt) the first time it is asked for.
/// </summary>
public class LocalizeManager : Singleton<LocalizeManager>
{
    public enum LocalizeType
    {
        System,
        Item,
        ItemProperty,
        PetName,
        CristaSkill,
    }

    private readonly Dictionary<LocalizeType, TextManagerBase> managers = new Dictionary<LocalizeType, TextManagerBase>();

    /// <summary>The language of the tables; English is the one that ships.</summary>
    public string GetLocalizeCode()
    {
        return "en";
    }

    public TextManagerBase Get(LocalizeType type)
    {
        TextManagerBase manager;
        if (!managers.TryGetValue(type, out manager))
        {
            switch (type)
            {
                case LocalizeType.System: manager = new SystemTextManager(); break;
                case LocalizeType.Item: manager = new ItemTextManager(); break;
                case LocalizeType.ItemProperty: manager = new ItemPropertyTextManager(); break;
                case LocalizeType.PetName: manager = new PetNameTextManager(); break;
                default: manager = new CristaSkillTextManager(); break;
            }
            manager.Load(Resources.Load("Localize/" + GetLocalizeCode() + "/" + type) as TextAsset);
            managers[type] = manager;
        }
        return manager;
    }
}
