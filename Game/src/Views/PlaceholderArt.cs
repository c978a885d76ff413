using UnityEngine;

/// <summary>
/// The art the project does not have, as blank placeholders with the structure the code reads;
/// ResourceManager hands them out for a bundle's missing assets. The avatar textures
/// (CommonAssetBundle) are blank textures, a motion is one clip (an NPC motion an object with an
/// Animation), and an avatar part or NPC model is a root holding "Player", a skinned renderer with
/// the children "Shadow" and the bones Hips, Spine1, Head and W_shield. Its mesh has a triangle a
/// material: "Face" for faces, "Hair" for hair, "Skin" and the part's own for bodies and costumes,
/// else the part's own, whose texture is named after the bundle (so the parts of a bundle share
/// it). The corners' vertex colours weigh the change colours R, G and B in turn.
/// </summary>
public static class PlaceholderArt
{
    public static void Register()
    {
        Resources.Register("Shader/Char Add + VertexColorARGB", () => new Shader("Char/Char Add + VertexColorARGB"));
        Resources.Register("Shader/Char VertexColorARGB", () => new Shader("Char/Char VertexColorARGB"));
    }

    public static Object Build(string assetPath, string fileName)
    {
        if (assetPath == "CommonAssetBundle")
            return new Texture2D(64, 64) { name = fileName };
        if (assetPath.StartsWith("Avatar/Motion"))
            return new AnimationClip { name = fileName };
        return Engine.BuildAsset(() =>
        {
            GameObject root = new GameObject(fileName);
            string bundle = assetPath.Substring(assetPath.LastIndexOf('/') + 1);
            if (assetPath.StartsWith("Npc/NpcMotion"))
                root.AddComponent<Animation>().AddClip(new AnimationClip { name = "Idle" }, "Idle");
            else if (assetPath.StartsWith("Avatar/Face"))
                Part(Body(root), bundle, "Face");
            else if (assetPath.StartsWith("Avatar/Hair") || assetPath.StartsWith("Avatar/Head"))
                Part(Body(root), bundle, "Hair");
            else if (assetPath.StartsWith("Avatar/body") || assetPath.StartsWith("Avatar/costume"))
                Part(Body(root), bundle, "Skin", fileName);
            else if (assetPath.StartsWith("Avatar/") || assetPath.StartsWith("Npc/NpcModel"))
                Part(Body(root), bundle, fileName);
            return root;
        });
    }

    /// <summary>The model under root that a merge fills: "Player" with its renderer, "Shadow" and the bones.</summary>
    public static SkinnedMeshRenderer Body(GameObject root)
    {
        GameObject player = ViewUtil.Child(root, "Player");
        ViewUtil.Child(player, "Shadow");
        GameObject hips = ViewUtil.Child(player, "Hips");
        GameObject spine = ViewUtil.Child(hips, "Spine1");
        spine.transform.localPosition = Vector3.up;
        GameObject head = ViewUtil.Child(spine, "Head");
        head.transform.localPosition = Vector3.up * 0.5f;
        SkinnedMeshRenderer renderer = player.AddComponent<SkinnedMeshRenderer>();
        renderer.bones = new[] { hips.transform, spine.transform, head.transform, ViewUtil.Child(spine, "W_shield").transform };
        return renderer;
    }

    private static void Part(SkinnedMeshRenderer renderer, string bundle, params string[] materialNames)
    {
        int count = materialNames.Length;
        Mesh mesh = new Mesh { vertices = new Vector3[count * 3], uv = new Vector2[count * 3], colors = new Color[count * 3], boneWeights = new BoneWeight[count * 3] };
        mesh.subMeshCount = count;
        renderer.sharedMaterials = new Material[count];
        for (int i = 0; i < count; i++)
        {
            for (int c = 0; c < 3; c++)
            {
                mesh.vertices[i * 3 + c] = new Vector3(c, i, 0);
                mesh.uv[i * 3 + c] = new Vector2(c == 1 ? 1 : 0, c == 2 ? 1 : 0);
                mesh.colors[i * 3 + c] = new Color(c == 0 ? 1 : 0, c == 1 ? 1 : 0, c == 2 ? 1 : 0, 1);
                mesh.boneWeights[i * 3 + c] = new BoneWeight { boneIndex0 = c, weight0 = 1 };
            }
            mesh.SetTriangles(new[] { i * 3, i * 3 + 1, i * 3 + 2 }, i);
            string name = materialNames[i];
            bool own = name != "Face" && name != "Hair" && name != "Skin";
            string shader = bundle == "Shadow" ? "Char/Shadow" : bundle.StartsWith("arms") ? "Char/Char Add + VSChangeColors" : "Char/Char VSChangeColor";
            Material material = new Material(new Shader(shader)) { name = name };
            if (own)
                material.mainTexture = new Texture2D(64, 64) { name = bundle };
            material.SetColor("_RColor", Color.red);
            material.SetColor("_GColor", Color.green);
            material.SetColor("_BColor", Color.gray);
            renderer.sharedMaterials[i] = material;
        }
        renderer.sharedMesh = mesh;
    }
}
