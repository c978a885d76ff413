using System.Collections.Generic;
using Toram.Common.Player;
using UnityEngine;

/// <summary>
/// A character's model shown in a screen: under ModelParent, a model with the character's face and
/// hair and a part a worn slot ("Weapon 101 (r,g,b)"; model 0 leaves the slot bare), and its motions
/// by name. ModelParent goes back to the place the view gave it each frame, before the screen's
/// LateUpdate moves it.
/// </summary>
public class UICharacterModelBaseManager : MonoBehaviour
{
    [SerializeField]
    private Transform modelParent;

    private Vector3 modelPosition;
    private Transform model;
    private Animation motions;
    private readonly Dictionary<string, GameObject> parts = new Dictionary<string, GameObject>();

    public Transform ModelParent { get { return modelParent; } }

    void Awake()
    {
        modelPosition = modelParent.localPosition;
    }

    void Update()
    {
        modelParent.localPosition = modelPosition;
    }

    public void Initialize(ArchetypeProperties properties)
    {
        GameObject go = new GameObject("Model");
        go.transform.SetParent(modelParent, false);
        model = go.transform;
        motions = go.AddComponent<Animation>();
        SetPart("Face", properties.Face, string.Empty);
        SetPart("Hair", properties.FrontHair, string.Empty);
    }

    public void ChangeWeaponModel(int modelId, byte color1, byte color2, byte color3)
    {
        SetPart("Weapon", modelId, Colors(color1, color2, color3));
    }

    public void ChangeSubWeaponModel(int modelId, byte color1, byte color2, byte color3)
    {
        SetPart("SubWeapon", modelId, Colors(color1, color2, color3));
    }

    public void ChangeOptionModel(int modelId, byte color1, byte color2, byte color3)
    {
        SetPart("Option", modelId, Colors(color1, color2, color3));
    }

    public void ChangeDecoModel(int modelId, byte color1, byte color2, byte color3)
    {
        SetPart("Decoration", modelId, Colors(color1, color2, color3));
    }

    public void ChangeAvatarTopModel(int modelId, byte color1, byte color2, byte color3)
    {
        SetPart("AvatarTop", modelId, Colors(color1, color2, color3));
    }

    public void ChangeAvatarBottomModel(int modelId, byte color1, byte color2, byte color3)
    {
        SetPart("AvatarBottom", modelId, Colors(color1, color2, color3));
    }

    public void ChangeAvatarOptionModel(int modelId, byte color1, byte color2, byte color3)
    {
        SetPart("AvatarOption", modelId, Colors(color1, color2, color3));
    }

    public void ChangeAvatarDecModel(int modelId, byte color1, byte color2, byte color3)
    {
        SetPart("AvatarDecoration", modelId, Colors(color1, color2, color3));
    }

    /// <summary>The body, of its armour kind (ability).</summary>
    public void ChangeBodyModel(int modelId, short ability, byte color1, byte color2, byte color3)
    {
        SetPart("Body", modelId, "/" + ability + Colors(color1, color2, color3));
    }

    public void AddAnimationClip(AnimationClip[] clips)
    {
        foreach (AnimationClip clip in clips)
        {
            if (clip != null)
                motions.AddClip(clip, clip.name);
        }
    }

    public void PlayAnimation(int id)
    {
        PlayAnimation(id.ToString());
    }

    public void PlayAnimation(string name)
    {
        motions.Play(name);
    }

    /// <summary>Plays name after the motion playing now (the fade is not drawn here).</summary>
    public void PlayAnimationQueued(string name, float fadeLength)
    {
        motions.PlayQueued(name);
    }

    private static string Colors(byte color1, byte color2, byte color3)
    {
        return " (" + color1 + "," + color2 + "," + color3 + ")";
    }

    private void SetPart(string slot, int modelId, string look)
    {
        GameObject part;
        if (parts.TryGetValue(slot, out part))
            Destroy(part);
        parts.Remove(slot);
        if (modelId == 0)
            return;
        part = new GameObject(slot + " " + modelId + look);
        part.transform.SetParent(model, false);
        parts[slot] = part;
    }
}
