/*
 * Checks how SkinMerge turns avatar parts into one skinned mesh. The cases are the player's model
 * built at login, merges of parts loaded for another character, NPC models built from part lists,
 * the parts chosen by body shapes, costumes and hide flags, and the eye texture id. Merges run
 * over engine steps, so the tests drive Engine.Step until a result appears. They then read the
 * mesh's vertex count, materials, sub-meshes, UVs and vertex colors, or the resource cache keys
 * that show which parts were loaded. Every test that starts the game ends by checking that the
 * engine logged no errors.
 */
using System;
using Toram.Common;
using Toram.Common.Player;
using UnityEngine;
using Xunit;

public class SkinMergeTests
{
    /// <summary>
    /// Steps the engine at most 100 times, checking the condition before each step, then asserts
    /// it. A merge that never finishes fails here instead of hanging the test.
    /// </summary>
    private static void StepUntil(Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++)
            Engine.Step();
        Assert.True(done());
    }

    /// <summary>
    /// The merged mesh sits on a child named Player under the owner or template, and every vertex
    /// check goes through this lookup.
    /// </summary>
    private static SkinnedMeshRenderer Model(GameObject owner)
    {
        return owner.transform.FindChild("Player").GetComponent<SkinnedMeshRenderer>();
    }

    [Fact]
    public void LoginMergesThePlayersAppearanceAndRebuildsOnlyOnChange()
    {
        FoundationTests.Start();
        PlayerDataManager player = PlayerDataManager.GetPlayerDataManager();
        SkinMerge merge = player.GetComponent<SkinMerge>();
        SkinnedMeshRenderer renderer = Model(player.gameObject);
        // Login starts the merge without waiting for it, so the renderer has no mesh until some
        // steps have run.
        StepUntil(() => renderer.sharedMesh != null);
        Mesh mesh = renderer.sharedMesh;

        // Face 3, body top and bottom two pieces of 6 each (skin and cloth), weapon 3, option 3,
        // back hair 3, tail 3, shadow 3; option 2 hides the front hair.
        Assert.Equal(42, mesh.vertexCount);
        // There are three materials, one per sub-mesh. The second uses the additive
        // VertexColorARGB shader, although its material name differs.
        Assert.Equal(new[] { "Char/Char VSChangeColor", "Char/Char Add + VSChangeColors", "Char/Shadow" }, Array.ConvertAll(renderer.sharedMaterials, m => m.name));
        Assert.Equal("Char/Char Add + VertexColorARGB", renderer.sharedMaterials[1].shader.name);
        Assert.Equal(3, mesh.subMeshCount);
        // The additive sub-mesh holds a single three-vertex part at vertices 27 to 29. Every UV
        // stays inside 0 to 1 after atlas packing.
        Assert.Equal(new[] { 27, 28, 29 }, mesh.GetTriangles(1));
        Assert.All(mesh.uv, uv => Assert.True(uv.x >= 0 && uv.x <= 1 && uv.y >= 0 && uv.y <= 1));
        // The top's and the bottom's cloth share their bundle's texture, so one atlas place.
        Assert.Equal(mesh.uv[7], mesh.uv[19]);
        Assert.NotEqual(mesh.uv[4], mesh.uv[7]);

        MasterModelDataManager master = Singleton<MasterModelDataManager>.Instance;
        // Vertex colors come from the master color tables: vertex 0 has skin 2, vertex 1 eye 1,
        // vertex 2 hair 3, and vertices 6 to 8 three equipment colors. Vertices 18, 29 and 39
        // carry fixed colors.
        Assert.Equal(master.GetAvatarSkinColor(2), mesh.colors[0]);
        Assert.Equal(master.GetAvatarEyeColor(1), mesh.colors[1]);
        Assert.Equal(master.GetAvatarHairColor(3), mesh.colors[2]);
        Assert.Equal(new[] { master.GetEquipColor(1), master.GetEquipColor(2), master.GetEquipColor(3) }, new[] { mesh.colors[6], mesh.colors[7], mesh.colors[8] });
        Assert.Equal(Color.red, mesh.colors[18]);
        Assert.Equal(Color.gray, mesh.colors[29]);
        Assert.Equal(Color.black, mesh.colors[39]);
        // Height 1 keeps the scale at one, and the shadow child gets its FieldCharacterShadow
        // component.
        Assert.Equal(Vector3.one, player.transform.localScale);
        Assert.NotNull(renderer.transform.FindChild("Shadow").GetComponent<FieldCharacterShadow>());

        bool called = false;
        // Merging a copy of the current properties calls back at once and keeps the same mesh.
        merge.ModelMerge(new ArchetypeProperties(player.PlayerProperties), () => called = true);
        Assert.True(called);
        Assert.Same(mesh, renderer.sharedMesh);

        // Raising the height to 2 starts a real merge. IsMerging holds until the callback runs,
        // then the renderer gets a new mesh and the scale becomes 1.1.
        ArchetypeProperties taller = new ArchetypeProperties(player.PlayerProperties) { Height = 2 };
        called = false;
        merge.ModelMerge(taller, () => called = true);
        Assert.True(merge.IsMerging);
        StepUntil(() => called);
        Assert.False(merge.IsMerging);
        Assert.NotSame(mesh, renderer.sharedMesh);
        Assert.Equal(Vector3.one * 1.1f, player.transform.localScale);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ExternalPartsMergeIntoTheTemplateOrAreDestroyed()
    {
        FoundationTests.Start();
        SkinMerge merge = new GameObject("Visitor").AddComponent<SkinMerge>();
        // Parts for a character other than the player load through coroutines the test starts on
        // the component: here a body with a red color and one hair. Five steps let both loads
        // finish before the merge.
        merge.StartCoroutine(merge.LoadExternalBody(11, 0, new Color32(200, 0, 0, 255), Color.green, Color.green));
        merge.StartCoroutine(merge.LoadExternalHair(4));
        Engine.Step(5);
        GameObject template = null;
        // This merge takes color values, a height of 110 and two more values, and hands back a
        // template object. The result has 12 vertices and a scale of 1.1, and vertices 0, 3 and 8
        // carry the colors asserted below.
        merge.ModelMerge(0x01FFCC99, 0x020000FF, 0x00102030, 110, 0, 0, t => template = t);
        StepUntil(() => template != null);

        Mesh mesh = Model(template).sharedMesh;
        Assert.Equal(12, mesh.vertexCount);
        Assert.Equal((Color)new Color32(200, 0, 0, 255), mesh.colors[3]);
        Assert.Equal((Color)new Color32(255, 204, 153, 255), mesh.colors[0]);
        Assert.Equal((Color)new Color32(16, 32, 48, 255), mesh.colors[8]);
        Assert.Equal(Vector3.one * 1.1f, merge.transform.localScale);

        // A weapon whose material has no texture, loaded twice: one material on two parts.
        Resources.Register("Avatar/arms/arms1/arms150", () =>
        {
            GameObject bare = (GameObject)PlaceholderArt.Build("Avatar/arms/arms1", "arms150");
            bare.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.mainTexture = null;
            return bare;
        });
        // The same texture-less weapon is loaded twice before one merge, and the merged template
        // has 9 vertices.
        merge.StartCoroutine(merge.LoadExternalWeapon(150, Color.white, Color.white, Color.white));
        merge.StartCoroutine(merge.LoadExternalWeapon(150, Color.white, Color.white, Color.white));
        Engine.Step(5);
        template = null;
        merge.ModelMerge(0, 0, 0, 100, 0, 0, t => template = t);
        StepUntil(() => template != null);
        Assert.Equal(9, Model(template).sharedMesh.vertexCount);

        // A face load is followed by a merge, and DestroyFlag is set before any step. Over ten
        // steps the callback never runs and the number of Player(Clone) roots does not change.
        merge.StartCoroutine(merge.LoadExternalFace(2, 1));
        Engine.Step(5);
        int templates = Array.FindAll(Engine.Roots(), r => r.name == "Player(Clone)").Length;
        bool called = false;
        merge.ModelMerge(0, 0, 0, 100, 0, 0, t => called = true);
        merge.DestroyFlag = true;
        Engine.Step(10);
        Assert.False(called);
        Assert.Equal(templates, Array.FindAll(Engine.Roots(), r => r.name == "Player(Clone)").Length);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NpcIsBuiltFromItsPartsCachedAndCopied()
    {
        FoundationTests.Start();
        // Describes an NPC with a red body part, a weapon part, height 100 and both hair ids set
        // to -1.
        NPCModelData npc = new NPCModelData
        {
            partList = new[]
            {
                new NPCPartsData { PartsType = ModelType.AvatarBody, ModelId = 111, ColorR = 0xFF0000 },
                new NPCPartsData { PartsType = ModelType.AvatarWeapom, ModelId = 101 },
            },
            Height = 100, FaceId = 21, HairId = -1, HairTailId = -1, HeadId = 1, BoneID = 10000,
        };
        SkinMerge merge = new GameObject("Smith").AddComponent<SkinMerge>();
        GameObject first = null;
        // LoadNPC builds the model over steps and passes it to the callback. The model takes its
        // owner's name, Smith, and that name becomes the resource cache key.
        merge.StartCoroutine(merge.LoadNPC(npc, m => first = m));
        StepUntil(() => first != null);

        Assert.Equal("Smith", first.name);
        // The merged mesh has 18 vertices, and the model's Animation component has an Idle clip.
        Assert.Equal(18, Model(first).sharedMesh.vertexCount);
        Assert.NotNull(first.GetComponent<Animation>().GetClip("Idle"));
        Assert.True(Singleton<ResourceManager>.Instance.ContainsCache("Smith"));

        // A second owner with the same name finds Smith in the cache. Its callback has a model
        // before any step, a separate object from the first, with the same 18 vertices.
        SkinMerge again = new GameObject("Smith").AddComponent<SkinMerge>();
        GameObject second = null;
        again.StartCoroutine(again.LoadNPC(npc, m => second = m));
        Assert.NotNull(second);
        Assert.NotSame(first, second);
        Assert.Equal(18, Model(second).sharedMesh.vertexCount);
        // After twenty steps both SkinMerge components compare equal to null, so Unity has
        // destroyed them.
        Engine.Step(20);
        Assert.True(merge == null && again == null);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BodyShapesCostumesAndHideFlagsPickTheParts()
    {
        FoundationTests.Start();
        PlayerDataManager player = PlayerDataManager.GetPlayerDataManager();
        SkinMerge merge = player.GetComponent<SkinMerge>();
        ResourceManager resources = Singleton<ResourceManager>.Instance;
        StepUntil(() => Model(player.gameObject).sharedMesh != null);
        bool called = false;
        // Three-piece shape; top 3 changes its model; option 1 comes from the accessories and hides the front hair.
        ArchetypeProperties shaped = new ArchetypeProperties { Height = 1, FrontHair = 7, BodyTop = 3, BodyBottom = 12, BodyCustom = 1 | 16, Option = 1 };
        merge.ModelMerge(shaped, () => called = true);
        StepUntil(() => called);
        // Cache keys show which resources were loaded. The three-piece shape loads h_body3_0
        // instead of body3_0, the bottom loads body12_7, option 1 loads acce1, and the hidden
        // front hair leaves Hair7 unloaded.
        Assert.True(resources.ContainsCache("h_body3_0") && resources.ContainsCache("body12_7") && resources.ContainsCache("acce1"));
        Assert.False(resources.ContainsCache("body3_0") || resources.ContainsCache("Hair7"));

        // A bottom costume over top 5, whose inner costume 1 then replaces the top.
        called = false;
        merge.ModelMerge(new ArchetypeProperties(shaped) { BodyTop = 5, BodyCustom = 8, Option = 0 }, () => called = true);
        StepUntil(() => called);
        // The bottom now loads as cos12_4 and the top as cos1_0 instead of body5_0. With option 0
        // the front hair Hair7 loads again.
        Assert.True(resources.ContainsCache("cos12_4") && resources.ContainsCache("cos1_0") && resources.ContainsCache("Hair7"));
        Assert.False(resources.ContainsCache("body5_0"));
        // One 3-vertex part, two 6-vertex pieces and three more 3-vertex parts give 24 vertices.
        Assert.Equal(3 + 6 + 6 + 3 + 3 + 3, Model(player.gameObject).sharedMesh.vertexCount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EyeTextureIdReversesTheTopThreeBits()
    {
        // The expected ids match reversing the byte's top three bits: 0xA0 starts 101 and stays 5,
        // 0x8F starts 100 and gives 1, 0x60 starts 011 and gives 6, and 0x1F starts 000 and gives
        // 0. The low bits set in 0x8F and 0x1F do not change the result.
        Assert.Equal(5, SkinMerge.EyeTextureID(0xA0));
        Assert.Equal(1, SkinMerge.EyeTextureID(0x8F));
        Assert.Equal(6, SkinMerge.EyeTextureID(0x60));
        Assert.Equal(0, SkinMerge.EyeTextureID(0x1F));
    }
}
