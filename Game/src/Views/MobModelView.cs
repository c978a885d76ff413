using UnityEngine;

/// <summary>
/// The mob models of the shipped pets and their motions (art the project does not have), in the
/// asset bundles the pet code loads: a blank model carries an Animation, a CharacterMove, a body
/// with a SkinnedMeshRenderer and its material, and a "Shadow" child; the motions of a group of
/// 100 models are the clips on an Animation.
/// </summary>
public static class MobModelView
{
    private static readonly int[] Models = { 10, 11, 12 };

    public static void Register()
    {
        foreach (int model in Models)
        {
            Resources.Register("Mob/MobModel/Mob_" + model + "/mob_" + model, () => BuildModel(model));
        }
        Resources.Register("Mob/MobMotion/MobMotion_0/MobMotion_0", BuildMotion);
    }

    private static GameObject BuildModel(int model)
    {
        GameObject go = new GameObject("mob_" + model);
        go.AddComponent<Animation>();
        go.AddComponent<CharacterMove>();
        Material material = new Material((Shader)null) { name = "mob_" + model };
        material.color = Color.white;
        ViewUtil.Child(go, "Body").AddComponent<SkinnedMeshRenderer>().sharedMaterial = material;
        ViewUtil.Child(go, "Shadow");
        return go;
    }

    private static GameObject BuildMotion()
    {
        GameObject go = new GameObject("MobMotion_0");
        Animation animation = go.AddComponent<Animation>();
        foreach (string clip in new[] { PetMobAnimation.Natural, PetMobAnimation.Run })
            animation.AddClip(new AnimationClip { name = clip }, clip);
        return go;
    }
}
