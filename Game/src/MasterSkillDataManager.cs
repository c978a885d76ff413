using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The crista tables: data/Master/CristaMap.bytes holds, per crista item, an Int32 item id and the
/// seven resonance skill ids that CristaMapData.setData reads; data/Master/CristaSkill.bytes holds,
/// per skill, an Int32 skill id and the record that CristaSkillData.setData reads.
/// </summary>
public class MasterSkillDataManager : Singleton<MasterSkillDataManager>
{
    private readonly Dictionary<int, CristaMapData> maps = new Dictionary<int, CristaMapData>();
    private readonly Dictionary<int, CristaSkillData> skills = new Dictionary<int, CristaSkillData>();

    protected override void Awake()
    {
        base.Awake();
        BinaryReader reader = Open("Master/CristaMap");
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            CristaMapData map = new CristaMapData();
            map.mapID = reader.ReadInt32();
            map.setData(reader);
            maps[map.mapID] = map;
        }
        reader = Open("Master/CristaSkill");
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            int id = reader.ReadInt32();
            CristaSkillData skill = new CristaSkillData();
            skill.setData(reader);
            skills[id] = skill;
        }
    }

    private static BinaryReader Open(string path)
    {
        return new BinaryReader(new MemoryStream(((TextAsset)Resources.Load(path)).bytes));
    }

    /// <summary>The resonance map of a crista item, or null for an item that has none.</summary>
    public CristaMapData GetCristaMapById(int itemId)
    {
        CristaMapData map;
        return maps.TryGetValue(itemId, out map) ? map : null;
    }

    /// <summary>A resonance skill, or null for an unknown id.</summary>
    public CristaSkillData GetMasterItemDataById(int skillId)
    {
        CristaSkillData skill;
        return skills.TryGetValue(skillId, out skill) ? skill : null;
    }
}
