using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The model master table (data/Master/ModelMaster.txt): a header line, then one value a line as
/// kind, id and value, separated by tabs. The kinds: the avatar's skin, eye and hair colours and
/// the equipment colours (RRGGBB in hex; white when missing), the body model flags with the inner
/// costume id of a body (kind inner, kept in bits 10-11 of its flags) and the hide flags of the
/// options and the avatar accessories (flag names; none when missing).
/// </summary>
public class MasterModelDataManager : Singleton<MasterModelDataManager>
{
    [Flags]
    public enum OptionModelFlag
    {
        None = 0,
        HideFrontHair = 1,
        HideHair = 2,
        HideTailHair = 4,
    }

    [Flags]
    public enum BodyModelFlag
    {
        TopInner = 1,
        BottomInner = 2,
        TopModelChange = 4,
        BottomModelChange = 8,
    }

    private readonly Dictionary<string, string> values = new Dictionary<string, string>();

    protected override void Awake()
    {
        base.Awake();
        string[] lines = ((TextAsset)Resources.Load("Master/ModelMaster")).text.Replace("\r", "").Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            if (cells.Length == 3)
                values[cells[0] + " " + cells[1]] = cells[2];
        }
    }

    public Color GetAvatarSkinColor(int id) { return GetColor("skin", id); }

    public Color GetAvatarEyeColor(int id) { return GetColor("eye", id); }

    public Color GetAvatarHairColor(int id) { return GetColor("hair", id); }

    public Color GetEquipColor(byte id) { return GetColor("equip", id); }

    public BodyModelFlag GetBodyModelFlag(int id)
    {
        string inner;
        int innerId = values.TryGetValue("inner " + id, out inner) ? int.Parse(inner) : 0;
        return GetFlag<BodyModelFlag>("body", id) | (BodyModelFlag)(innerId << 10);
    }

    public OptionModelFlag GetOptionModelFlag(int id) { return GetFlag<OptionModelFlag>("option", id); }

    public OptionModelFlag GetAvatarOptionModelFlag(int id) { return GetFlag<OptionModelFlag>("acce", id); }

    /// <summary>Sets the three change colours (_RColor, _GColor, _BColor) on every material of the model.</summary>
    public static void SetChangeMaterialColor(GameObject model, Color r, Color g, Color b)
    {
        foreach (Renderer renderer in model.GetComponentsInChildren<Renderer>())
        {
            foreach (Material material in renderer.materials)
            {
                material.SetColor("_RColor", r);
                material.SetColor("_GColor", g);
                material.SetColor("_BColor", b);
            }
        }
    }

    private Color GetColor(string kind, int id)
    {
        string value;
        return values.TryGetValue(kind + " " + id, out value) ? MathUtil.Int32RGBToColor32(Convert.ToInt32(value, 16)) : Color.white;
    }

    private T GetFlag<T>(string kind, int id) where T : struct
    {
        string value;
        return values.TryGetValue(kind + " " + id, out value) ? Enum.Parse<T>(value) : default(T);
    }
}
