/*
 * Builds one character mesh out of separately loaded skinned part models, such as face, body,
 * weapons, options, hair and shadow. Each load coroutine appends a part record to meshDataList.
 * mainModelMerge then bakes every listed part into one skinned mesh, with one submesh per shader,
 * a packed texture atlas, remapped bone weights and tinted vertex colours. For players, ModelMerge
 * runs playerModelMerge, which loads the parts in a fixed order and writes the result into this
 * object's own "Player" renderer. For NPCs and other external models, LoadNPC or the LoadExternal
 * coroutines fill the list, and externalModelMerge merges into the template's "Player" renderer
 * and passes the template to a callback. The merge steps share meshDataList, optionModelFlag and
 * isMerging, and ModelClear destroys the loaded parts once a merge ends or fails.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Toram.Common;
using Toram.Common.Item;
using Toram.Common.Player;
using System;

/// <summary>
/// キャラクターモデル着せ替え。
/// </summary>
public class SkinMerge : MonoBehaviour
{
    /// <summary>
    /// Used in place of any shader named "Char/Char Add + VSChangeColors" in the merged materials.
    /// When it is left unset in the inspector, both ModelMerge and externalModelMerge load it from
    /// Resources before merging.
    /// </summary>
    [SerializeField]
    private Shader AddShader;

    /// <summary>
    /// Has the same role as AddShader for the shader name "Char/Char VSChangeColor", and is also
    /// loaded from Resources on demand when unset.
    /// </summary>
    [SerializeField]
    private Shader VertexShader;

    /// <summary>
    /// Set to true when a merge starts, and set back to false when its coroutine ends or finds no
    /// template. Callers can poll IsMerging to wait for the result.
    /// </summary>
    private bool isMerging = false;
    /// <summary>
    /// Gathers the flags of every option and decoration loaded in the current player merge.
    /// loadHair reads them to skip front, back or tail hair, so the options have to load before the
    /// hair. playerModelMerge and ModelClear reset it to None.
    /// </summary>
    private MasterModelDataManager.OptionModelFlag optionModelFlag;
    /// <summary>
    /// Copy of the appearance last passed to ModelMerge, compared field by field so an unchanged
    /// look skips the merge. It stays null until the first player merge.
    /// </summary>
    private ArchetypeProperties modelProperty = null;

    /// <summary>
    /// Every part loaded for the current merge, in load order. mainModelMerge appends their
    /// vertices in this same order, and ModelClear empties the list afterwards.
    /// </summary>
    private List<MeshData> meshDataList = new List<MeshData>();

    /// <summary>
    /// Model scale for each Height index 0, 1 and 2. playerModelMerge indexes this array directly
    /// with property.Height, so Height has to lie in that range.
    /// </summary>
    private float[] heightSize = { 0.95f, 1, 1.1f };
    /// <summary>キャッシュオブジェクトに設定されているレイヤー</summary>
    private static int cacheLayer = -1;

    /// <summary>
    /// A caller may set this while externalModelMerge runs. If it is true when that merge ends, the
    /// finished template is destroyed and the callback is not called. The integer ModelMerge
    /// overload sets it back to false.
    /// </summary>
    private bool destroyFlag = false;

    /// <summary>
    /// Moves bits 7, 6 and 5 of id into bits 0, 1 and 2 of the result, which gives a value from 0
    /// to 7. For id 0xA0 (bits 7 and 5 set) the result is 1 | 4 = 5, so playerModelMerge picks the
    /// "Face5" texture. The low nibble of the same byte is read separately, as the eye colour
    /// index.
    /// </summary>
    public static byte EyeTextureID(byte id)
    {
        byte eyeTexId = 0;

        for (int i = 0; i < 3; i++)
        {
            int targetBit = (1 << i);
            int sourceBit = 0x0080 >> i;

            if ((id & sourceBit) != 0)
            {
                eyeTexId |= (byte)targetBit;
            }
        }

        return eyeTexId;
    }

    public bool IsMerging
    {
        get { return isMerging; }
    }

    public bool DestroyFlag
    {
        get { return destroyFlag; }
        set { destroyFlag = value; }
    }

    /// <summary>
    /// cacheLayer is static, so the layer name is looked up only once for all instances. The value
    /// -1 marks it as not yet resolved.
    /// </summary>
    private void Awake()
    {
        if (cacheLayer == -1)
            cacheLayer = LayerMask.NameToLayer("CacheObject");
    }

    /// <summary>
    /// プレイヤーモデル着せ替え。
    /// </summary>
    /// <param name="property">外見データ</param>
    public void ModelMerge(ArchetypeProperties property)
    {
        // Forwards with no callback. The merge still runs as a coroutine, so it has not finished
        // when this returns.
        ModelMerge(property, null);
    }

    /// <summary>
    /// Compares each appearance field that playerModelMerge reads and returns true at the first
    /// mismatch. A field missing from this list would not cause a remerge when it is the only one
    /// that changes.
    /// </summary>
    private bool IsModelDifference(ArchetypeProperties baseProperty, ArchetypeProperties updateProperty)
    {
        if (baseProperty.Sex != updateProperty.Sex)
            return true;
        if (baseProperty.Height != updateProperty.Height)
            return true;
        if (baseProperty.Eyes != updateProperty.Eyes)
            return true;
        if (baseProperty.Face != updateProperty.Face)
            return true;
        if (baseProperty.Skin != updateProperty.Skin)
            return true;
        if (baseProperty.BackHair != updateProperty.BackHair)
            return true;
        if (baseProperty.FrontHair != updateProperty.FrontHair) {
            return true;
        }
        if (baseProperty.TailHair != updateProperty.TailHair)
            return true;
        if (baseProperty.HairColor != updateProperty.HairColor)
            return true;
        if (baseProperty.BodyTop != updateProperty.BodyTop)
            return true;
        if (baseProperty.BodyTopColor != updateProperty.BodyTopColor)
            return true;
        if (baseProperty.BodyBottom != updateProperty.BodyBottom)
            return true;
        if (baseProperty.BodyBottomColor != updateProperty.BodyBottomColor)
            return true;
        if (baseProperty.BodyCustom != updateProperty.BodyCustom) {
            return true;
        }
        if (baseProperty.Weapon != updateProperty.Weapon) {
            return true;
        }
        if (baseProperty.WeaponColor != updateProperty.WeaponColor)
            return true;
        if (baseProperty.SubWeapon != updateProperty.SubWeapon)
            return true;
        if (baseProperty.SubWeaponColor != updateProperty.SubWeaponColor)
            return true;
        if (baseProperty.Option != updateProperty.Option)
            return true;
        if (baseProperty.OptionColor != updateProperty.OptionColor) {
            return true;
        }
        if (baseProperty.Deco != updateProperty.Deco)
            return true;
        if (baseProperty.DecoColor != updateProperty.DecoColor)
            return true;

        return false;
    }

    /// <summary>
    /// When nothing has been merged yet, any appearance counts as different, so the first call
    /// always reports a change.
    /// </summary>
    public bool IsModelDifference(ArchetypeProperties property)
    {
        if(modelProperty != null)
            return IsModelDifference(modelProperty, property);

        return true;
    }


    /// <summary>
    /// Starts an asynchronous player merge unless the appearance equals the stored one; in that
    /// case the callback runs at once and nothing is loaded. modelProperty is copied before the
    /// coroutine starts, so an identical call made while this merge is still running also returns
    /// at once.
    /// </summary>
    public void ModelMerge(ArchetypeProperties property, System.Action callback)
    {
        if(modelProperty != null && !IsModelDifference(modelProperty, property))
        {
            if(callback != null)
                callback();
            return;
        }

        modelProperty = new ArchetypeProperties(property);
        isMerging = true;
        if(AddShader == null)
        {
            AddShader = Resources.Load("Shader/Char Add + VertexColorARGB") as Shader;
        }

        if(VertexShader == null)
        {
            VertexShader = Resources.Load("Shader/Char VertexColorARGB") as Shader;
        }

        StartCoroutine(playerModelMerge(property, callback));
    }


    /// <summary>
    /// Merges whatever parts the LoadExternal coroutines have already placed in meshDataList. Each
    /// packed int carries a texture id in its top byte.
    /// </summary>
    public void ModelMerge(int skin, int eye, int hair, byte scale, byte modelType, int modelId, Action<GameObject> callback)
    {
        isMerging = true;
        destroyFlag = false;

        StartCoroutine(externalModelMerge(skin, eye, hair, scale, modelType, modelId, callback));
    }

    /// <summary>
    /// Resolves the palette textures, loads either the avatar or the NPC template, adds the shadow
    /// part, bakes the mesh into the template and then scales this object. The template itself is
    /// the result that goes to the callback.
    /// </summary>
    private IEnumerator externalModelMerge(int skin, int eye, int hair, byte scale, byte modelType, int modelId, Action<GameObject> callback)
    {
        ResourceManager resManager = Singleton<ResourceManager>.Instance;

        Color skinColor = MathUtil.Int32RGBToColor32(skin);
        Color hairColor = MathUtil.Int32RGBToColor32(hair);
        Color eyeColor = MathUtil.Int32RGBToColor32(eye);

        Texture2D skinTex = null;
        Texture2D hairTex = null;
        Texture2D eyeTex = null;

        // The top byte of each packed value selects the texture: for skin 0x02FFCC99 the name is
        // "Skin2". The same int also gives the tint through MathUtil.Int32RGBToColor32.
        int skinTexId = (int)(skin & 0xFF000000) >> 24;
        int eyeTexId = (int)(eye & 0xFF000000) >> 24;
        int hairTexId = (int)(hair & 0xFF000000) >> 24;

        // The three textures are fetched in one call, and the result is read by position: 0 is
        // skin, 1 is face (eye) and 2 is hair.
        UnityEngine.Object[] objs = resManager.GetAssetObjects("CommonAssetBundle", new string[] { "Skin" + skinTexId, "Face" + eyeTexId, "HairTex" + hairTexId }
                                                , new CacheObjectFlag[3]
                                                , cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh);

        skinTex = objs[0] as Texture2D;
        eyeTex = objs[1] as Texture2D;
        hairTex = objs[2] as Texture2D;

        if(AddShader == null)
        {
            AddShader = Resources.Load("Shader/Char Add + VertexColorARGB") as Shader;
        }

        if(VertexShader == null)
        {
            VertexShader = Resources.Load("Shader/Char VertexColorARGB") as Shader;
        }

        GameObject playerTemplate = null;

        // modelType 0 uses the avatar prototype template. Any other value loads the NPC template
        // "Npc_" + modelId, so modelId only matters in that case.
        if (modelType == 0)
        {
            yield return StartCoroutine(loadModelTemplate("Avatar/ProtoType", "Player", string.Empty, (x) =>
            {
                playerTemplate = x;
            }));
        }
        else
        {
            yield return StartCoroutine(loadModelTemplate("Npc/NpcModel/Npc_"+modelId, "Npc_"+modelId, string.Empty, (x) =>
            {
                playerTemplate = x;
            }));
        }

        // Without a template nothing is merged: the loaded parts go and the caller gets null.
        if (playerTemplate == null)
        {
            ModelClear();
            isMerging = false;
            if (callback != null)
                callback(null);
            yield break;
        }

        // The template's first SkinnedMeshRenderer gets its "Hips" child as the root bone when
        // such a child exists. Otherwise the root bone stays as the template had it.
        SkinnedMeshRenderer templateSkin = playerTemplate.GetComponentInChildren<SkinnedMeshRenderer>();
        Transform root = templateSkin.transform.FindChild("Hips");
        if (root != null)
        {
            templateSkin.rootBone = root;
        }

        // The shadow is appended after every externally loaded part, so its vertices come last in
        // the merged mesh.
        yield return StartCoroutine(loadShadow());

        // scale is a percentage. For 120, height is 1.2 and headScale is 1/1.2 ≈ 0.83, which is
        // clamped up to 0.85. For 70, 1/0.7 ≈ 1.43 is clamped down to 1.3. For 100, both values
        // are 1.
        float height = scale * 0.01f;

        float headScale = 1 / height;
        if (headScale > 1.3f)
            headScale = 1.3f;
        else if (headScale < 0.85f)
            headScale = 0.85f;

        // Passing true makes mainModelMerge write into the template's own "Player" renderer and
        // keep the template alive. mainModelMerge leaves this transform at scale one, so the
        // height scale is applied after it.
        mainModelMerge(playerTemplate, true, headScale, skinColor, hairColor, eyeColor, skinTex, hairTex, eyeTex);
        transform.localScale = Vector3.one * height;

        isMerging = false;

        // The merged mesh lives inside playerTemplate, so destroying it here throws away the whole
        // result.
        if (!destroyFlag)
        {
            if (callback != null)
                callback(playerTemplate);
        }
        else
        {
            Destroy(playerTemplate.gameObject);
        }
    }

    /// <summary>
    /// Loads every part into meshDataList, then the template, and merges into this object's
    /// "Player" renderer. The callback runs only when a template was found.
    /// </summary>
    private IEnumerator playerModelMerge(ArchetypeProperties property, System.Action callback)
    {

        ResourceManager resManager = Singleton<ResourceManager>.Instance;

        Color skinColor = Color.white, hairColor = Color.white, eyeColor = Color.white;
        Texture2D skinTex = null, hairTex = null, eyeTex = null;
        int height = property.Height;

        // Converts the component to bool, which is true only when this object carries a
        // PlayerDataManager. Face and hair are then cached with the Manual type and the "cacheLoc"
        // tag.
        bool isMainPlayer = gameObject.GetComponent<PlayerDataManager>();

        // Removes parts left over from an earlier call. optionModelFlag has to start at None
        // because loadOption only ORs new flags into it.
        meshDataList.Clear();
        optionModelFlag = MasterModelDataManager.OptionModelFlag.None;


        // Skin keeps its texture id in the high nibble and its colour index in the low nibble, so
        // Skin 0x23 gives "Skin2" with colour 3. HairColor uses its top two bits for the texture
        // and its low six bits for the colour, so 0x45 gives "HairTex1" with colour 5.
        string skinTexName = "Skin" + ((property.Skin & 0xF0) >> 4);
        string hairTexName = "HairTex" + ((property.HairColor & 0xC0) >> 6);
        string eyeTexName = "Face" + SkinMerge.EyeTextureID(property.Eyes);

        // The result is read by position: 0 is skin, 1 is face (eye) and 2 is hair.
        UnityEngine.Object[] texObjs = resManager.GetAssetObjects("CommonAssetBundle", new string[] { skinTexName, eyeTexName, hairTexName }
                                                , new CacheObjectFlag[] { CacheObjectFlag.Cloneable, CacheObjectFlag.Cloneable, CacheObjectFlag.Cloneable}
                                                , cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh);

        skinColor = Singleton<MasterModelDataManager>.Instance.GetAvatarSkinColor(property.Skin & 0x0F);
        skinTex = texObjs[0] as Texture2D;

        eyeColor = Singleton<MasterModelDataManager>.Instance.GetAvatarEyeColor(property.Eyes & 0x0F);
        eyeTex = texObjs[1] as Texture2D;

        hairColor = Singleton<MasterModelDataManager>.Instance.GetAvatarHairColor(property.HairColor & 0x3F);
        hairTex = texObjs[2] as Texture2D;
        // The parts are appended in this order: face, body, weapon, sub weapon, option, deco,
        // hair, shadow. mainModelMerge lays out vertices in the same order.
        yield return StartCoroutine(loadFace(property.Face, property.Sex, isMainPlayer));

        yield return StartCoroutine(loadBody(property.BodyTop, property.BodyBottom, property.Sex, (BodyCustomType)property.BodyCustom, property.BodyTopColor, property.BodyBottomColor));

        // The weapons count as twin only when both ids lie in 1 to 999. For example, 250 with 12
        // counts, but 250 with 1500 does not, and neither does 0 with 12.
        bool twinWeapon = (1 <= property.Weapon && property.Weapon < 1000)
            && (1 <= property.SubWeapon && property.SubWeapon < 1000);

        yield return StartCoroutine(loadWeapon(property.Weapon, property.WeaponColor));

        if (twinWeapon)
        {
            // The sub weapon's "Spine1" bone is renamed "W_shield", so its vertices that were
            // weighted to Spine1 bind by name to the template's W_shield bone. The merge below
            // then sets that bone's scale to zero.
            yield return StartCoroutine(loadWeapon(property.SubWeapon, property.SubWeaponColor, "Spine1", "W_shield"));
        }
        else
        {
            yield return StartCoroutine(loadWeapon(property.SubWeapon, property.SubWeaponColor));
        }

        // Bit 16 of BodyCustom makes Option load from the accessory bundle instead of the options
        // bundle, and bit 32 does the same for Deco.
        yield return StartCoroutine(loadOption(property.Option, property.OptionColor, (property.BodyCustom & 16) != 0));

        yield return StartCoroutine(loadOption(property.Deco, property.DecoColor, (property.BodyCustom & 32) != 0));

        // Must run after both loadOption calls so that optionModelFlag already holds their hide
        // flags.
        yield return StartCoroutine(loadHair(property.FrontHair, property.BackHair, property.TailHair, optionModelFlag, isMainPlayer));

        yield return StartCoroutine(loadShadow());

        GameObject playerTemplate = null;

        // Any non-empty tag sends loadModelTemplate down its tagged lookup branch.
        yield return StartCoroutine(loadModelTemplate("Avatar/ProtoType", "Player", "cacheLoc", (x) =>
        {
            playerTemplate = x;
        }));

        // Without a template nothing is merged and the loaded parts go.
        if (playerTemplate == null)
        {
            ModelClear();
            isMerging = false;
            yield break;
        }


        // Height 0 gives 1/0.95 ≈ 1.053 and Height 2 gives 1/1.1 ≈ 0.909. Both lie inside the
        // clamp, which only takes effect for other table values.
        float headScale = 1 / heightSize[height];
        if (headScale > 1.3f)
            headScale = 1.3f;
        else if (headScale < 0.85f)
            headScale = 0.85f;

        if (twinWeapon)
        {
            // Passing "W_shield" makes mainModelMerge set that bone's scale to zero.
            mainModelMerge(playerTemplate, false, headScale, skinColor, hairColor, eyeColor, skinTex, hairTex, eyeTex, "W_shield");
        }
        else
        {
            mainModelMerge(playerTemplate, false, headScale, skinColor, hairColor, eyeColor, skinTex, hairTex, eyeTex);
        }

        // Applied here because mainModelMerge sets this transform's scale back to one.
        transform.localScale = Vector3.one * heightSize[height];

        isMerging = false;

        if (callback != null)
            callback();
    }

    /// <summary>
    /// Holds one loaded part and the three tints that its source vertex colour channels mix in. The
    /// vertex and submesh counts are captured when the part is added, and mainModelMerge sums them
    /// to size its arrays, so the part's mesh must not change before the merge. VertexOffset is
    /// only set and read in the external path.
    /// </summary>
    private class MeshData
    {
        public MeshData(SkinnedMeshRenderer renderer, Color r, Color g, Color b)
        {
            this.Renderer = renderer;
            this.ChangeR = r;
            this.ChangeG = g;
            this.ChangeB = b;
            this.VertexCount = renderer.sharedMesh.vertexCount;
            this.SubMeshCount = renderer.sharedMesh.subMeshCount;
        }

        public SkinnedMeshRenderer Renderer { get; private set; }
        public Color ChangeR { get; private set; }
        public Color ChangeG { get; private set; }
        public Color ChangeB { get; private set; }
        public int VertexCount { get; private set; }
        public int SubMeshCount { get; private set; }
        public Vector3 VertexOffset { get; set; }
    }

    /// <summary>
    /// プレイヤーメッシュマージ共通処理。
    /// </summary>
    /// <param name="playerTemplate">プレイヤーオブジェクト</param>
    /// <param name="skinColor">スキンカラー</param>
    /// <param name="hairColor">髪色</param>
    /// <param name="eyeColor">目人の色</param>
    /// <param name="skinTex">スキンのテクスチャ</param>
    /// <param name="hairTex">髪のテクスチャ</param>
    /// <param name="eyeTex">目人のテクスチャ</param>
    /// <param name="noactiveBone">非表示にしたいボーン</param>
    private void mainModelMerge(GameObject playerTemplate, bool external, float headScale, Color skinColor, Color hairColor, Color eyeColor, Texture2D skinTex, Texture2D hairTex, Texture2D eyeTex, params string[] noactiveBone)
    {
        // Resets this transform and the template's to identity, so that the bone
        // localToWorldMatrix values read as bind poses lie in the model's own space. Position and
        // rotation are restored at the end, while scale is left at one for the caller to set.
        Vector3 basePosition = transform.localPosition;
        Quaternion baseRotation = transform.localRotation;

        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        playerTemplate.transform.localScale = Vector3.one;
        playerTemplate.transform.localPosition = Vector3.zero;
        playerTemplate.transform.localRotation = Quaternion.identity;

        SkinnedMeshRenderer templateSkin = playerTemplate.GetComponentInChildren<SkinnedMeshRenderer>();

        // In the external case the result goes into the template's "Player" renderer. Otherwise it
        // goes into this object's own renderer, and the template only supplies the bone pose
        // before it is destroyed. Both cases need a "Player" child with a SkinnedMeshRenderer and
        // a "Shadow" child under it.
        SkinnedMeshRenderer baseSkinned = null;
        if (external)
        {
            baseSkinned = playerTemplate.transform.FindChild("Player").gameObject.GetComponent<SkinnedMeshRenderer>();
        }
        else
        {
            baseSkinned = transform.FindChild("Player").gameObject.GetComponent<SkinnedMeshRenderer>();
        }

        // The renderer stays on the cache layer while it is being rebuilt, and its original layer
        // is restored at the end.
        int layer = baseSkinned.gameObject.layer;

        baseSkinned.gameObject.layer = cacheLayer;

        GameObject shadowObj = baseSkinned.transform.FindChild("Shadow").gameObject;
        if(shadowObj.GetComponent<FieldCharacterShadow>() == null )
        {
            shadowObj.AddComponent<FieldCharacterShadow>();
        }

        // The template renderer's rotation is cleared while bind poses are read, and is later
        // copied onto baseSkinned.
        Quaternion localRotation = templateSkin.gameObject.transform.localRotation;
        templateSkin.gameObject.transform.localRotation = Quaternion.identity;

        List<Transform> boneList = new List<Transform>(templateSkin.bones.Length);

        Transform[] templateTrans = templateSkin.GetComponentsInChildren<Transform>();
        Transform[] baseTranses = baseSkinned.GetComponentsInChildren<Transform>();

        Mesh mesh = new Mesh();
        mesh.Clear();

        int i = 0, j = 0;
        int textureArea = 0;

        int vertexCount = 0;
        int subMeshCount = 0;

        // These totals size every merged array. Because parts are laid out in list order, part k's
        // vertices start right after those of parts 0 to k-1.
        foreach(MeshData meshData in meshDataList)
        {
            vertexCount += meshData.VertexCount;
            subMeshCount += meshData.SubMeshCount;
        }


        if (external)
        {
            Matrix4x4[] matrix = new Matrix4x4[templateSkin.bones.Length];
            Vector3 maxVertexOffset = Vector3.zero;

            // For each part, the difference in localPosition between its bones and the template
            // bones of the same name is found, and the largest by squared length becomes
            // VertexOffset. For differences (0, 0.1, 0) and (0.02, 0, 0), the offset is (0, 0.1,
            // 0). With no matching bones it stays zero. Later every vertex of the part is shifted
            // by it.
            for (i = 0; i < meshDataList.Count; i++)
            {
                maxVertexOffset = Vector3.zero;

                for (j = 0; j < meshDataList[i].Renderer.bones.Length; j++)
                {
                    Transform meshBone = meshDataList[i].Renderer.bones[j];

                    Transform boneRoot = templateTrans.FirstOrDefault(x => x.name.Equals(meshBone.name));

                    if (boneRoot)
                    {
                        Vector3 boneDiff = boneRoot.localPosition - meshBone.localPosition;

                        if (boneDiff.sqrMagnitude > maxVertexOffset.sqrMagnitude)
                        {
                            maxVertexOffset = boneDiff;
                        }
                    }
                }

                meshDataList[i].VertexOffset = maxVertexOffset;
            }

            // boneList gets one slot per template bone, in template order, so merged bone indices
            // equal template bone indices. A slot stays null when baseSkinned's hierarchy has no
            // bone of that name.
            for (i = 0; i < templateSkin.bones.Length; i++)
            {
                boneList.Add(null);

                Transform bone = baseTranses.FirstOrDefault(x => x.name.Equals(templateSkin.bones[i].name));

                if (bone)
                {
                    // Every matched bone is set back to scale one after its bind pose is read. The
                    // Head bone was scaled by 1/headScale at that moment, so head vertices now
                    // render at headScale of their bound size: with 0.85 the head shrinks by 15
                    // percent before the whole model is scaled by height.
                    if (bone.name.Equals("Head"))
                    {
                        bone.localScale *= 1 / headScale;
                    }

                    if (noactiveBone != null)
                    {
                        foreach (string noactive in noactiveBone)
                        {
                            if (bone.name.Equals(noactive))
                                bone.localScale = Vector3.zero;
                        }
                    }

                    matrix[i] = bone.localToWorldMatrix.inverse;
                    boneList[i] = bone;
                    bone.localScale = Vector3.one;
                }
            }

            mesh.bindposes = matrix;
        }
        else
        {
            // Copies the template's local pose onto the same-named transforms under this object,
            // with Head and any noactiveBone entries rescaled first. Bind poses are then read from
            // those transforms. The template's own bones are changed as well.
            Matrix4x4[] matrix = new Matrix4x4[templateSkin.bones.Length];

            for (i = 0; i < baseTranses.Length; i++)
            {
                Transform bone = templateTrans.FirstOrDefault(x => x.name.Equals(baseTranses[i].name));

                if (bone)
                {
                    if (bone.name.Equals("Head"))
                    {
                        bone.localScale *= 1 / headScale;
                    }

                    if (noactiveBone != null)
                    {
                        foreach (string noactive in noactiveBone)
                        {
                            if (bone.name.Equals(noactive))
                                bone.localScale = Vector3.zero;
                        }
                    }

                    baseTranses[i].localScale = bone.localScale;
                    baseTranses[i].localPosition = bone.localPosition;
                    baseTranses[i].localRotation = bone.localRotation;
                }
            }


            // Uses the same slot layout as the external path: one slot per template bone, null
            // when no bone of that name is found here.
            for (i = 0; i < templateSkin.bones.Length; i++)
            {
                boneList.Add(null);

                Transform bone = baseTranses.FirstOrDefault(x => x.name.Equals(templateSkin.bones[i].name));

                if (bone)
                {
                    matrix[i] = bone.localToWorldMatrix.inverse;
                    boneList[i] = bone;
                }
            }

            mesh.bindposes = matrix;
        }

        // faceTable maps each part renderer to its first vertex in the merged arrays. shaderTable
        // groups triangles by shader name, with one submesh per group. materialTable maps each
        // source material to its texture's index in texList, which is also its rect index after
        // packing.
        Dictionary<SkinnedMeshRenderer, int> faceTable = new Dictionary<SkinnedMeshRenderer, int>(meshDataList.Count);
        Dictionary<string, ShaderData> shaderTable = new Dictionary<string, ShaderData>(subMeshCount);
        Dictionary<Material, int> materialTable = new Dictionary<Material, int>(subMeshCount);
        List<TextureData> texList = new List<TextureData>();

        BoneWeight[] boneArray = new BoneWeight[vertexCount];
        Vector3[] vertArray = new Vector3[vertexCount];
        int vertexOffset = 0;

        SkinnedMeshRenderer skinnedMesh = null;
        int[] boneIndex;

        Mesh sharedMesh = null;

        Material material = null;

        string keyName = string.Empty;
        int count = 0;

        // The first pass fills bone weights and vertices and collects shader groups and atlas
        // textures. UVs, colours and triangles wait until the atlas rects are known.
        for (i = 0; i < meshDataList.Count; i++)
        {
            if (meshDataList[i] == null)
                continue;

            skinnedMesh = meshDataList[i].Renderer;
            sharedMesh = skinnedMesh.sharedMesh;

            boneIndex = new int[skinnedMesh.bones.Length];

            for (j = 0; j < skinnedMesh.bones.Length; j++)
            {
                // Maps the part's own bone index to the merged index by bone name. FindIndex
                // returns -1 when boneList has no bone of that name.
                boneIndex[j] = boneList.FindIndex(x => (x == null) ? false : x.name.Equals(skinnedMesh.bones[j].name));
            }

            // count runs across all parts in step with vertexOffset, because a mesh has one bone
            // weight per vertex.
            foreach (var bone in sharedMesh.boneWeights)
            {
                boneArray[count] = bone;
                boneArray[count].boneIndex0 = boneIndex[bone.boneIndex0];
                boneArray[count].boneIndex1 = boneIndex[bone.boneIndex1];
                boneArray[count].boneIndex2 = boneIndex[bone.boneIndex2];
                boneArray[count].boneIndex3 = boneIndex[bone.boneIndex3];
                count++;
            }

            Array.Copy(skinnedMesh.sharedMesh.vertices, 0, vertArray, vertexOffset, skinnedMesh.sharedMesh.vertices.Length);

            // Only external parts are shifted, each by the VertexOffset computed for it above.
            if (external)
            {
                for (int v = 0, sv = skinnedMesh.sharedMesh.vertices.Length; v < sv; v++)
                {
                    vertArray[v + vertexOffset] = vertArray[v + vertexOffset] + meshDataList[i].VertexOffset;
                }
            }

            // Example: a face with 300 vertices followed by a body with 1200 gives offsets 0 and
            // 300. A body triangle index of 5 then becomes 305 in the second pass.
            faceTable.Add(skinnedMesh, vertexOffset);
            vertexOffset += skinnedMesh.sharedMesh.vertices.Length;


            for (j = 0; j < sharedMesh.subMeshCount; j++)
            {
                material = skinnedMesh.sharedMaterials[j];
                keyName = material.shader.name;

                if (!shaderTable.ContainsKey(keyName))
                {
                    shaderTable.Add(keyName, new ShaderData(keyName, material.shader));
                }
                // TriangleCount is only used to presize the list that InitTriangles creates later.
                shaderTable[keyName].TriangleCount += skinnedMesh.sharedMesh.GetTriangles(j).Length;

                keyName = material.name;
                // Materials whose names start with Skin, Hair or Face use the palette textures
                // passed in. Any other material uses its own main texture, with one texList entry
                // per distinct texture name. A material without a main texture maps to entry 0,
                // the first packed rect.
                if (!keyName.StartsWith("Skin") && !keyName.StartsWith("Hair") && !keyName.StartsWith("Face"))
                {
                    if (material.mainTexture == null)
                    {
                        if (!materialTable.ContainsKey(material))
                        {
                            materialTable.Add(material, 0);
                        }
                    }
                    else
                    {
                        keyName = material.mainTexture.name;
                        TextureData tex = texList.FirstOrDefault(x => x.Name.Equals(keyName));

                        if (tex == null)
                        {
                            tex = new TextureData(keyName, (Texture2D)material.GetTexture("_MainTex"));
                            texList.Add(tex);

                            // Each distinct texture's pixel count is added only once, when its
                            // entry is created.
                            textureArea += tex.Texture.width * tex.Texture.height;
                        }

                        if (!materialTable.ContainsKey(material))
                        {
                            materialTable.Add(material, texList.IndexOf(tex));
                        }
                    }
                    continue;
                }
                else
                {
                    // A palette material reuses an entry whose name's first four characters begin
                    // the material name; for example, material "Hair_front" matches "HairTex1".
                    // Substring(0, 4) requires every name in texList to be at least four
                    // characters long.
                    TextureData set = texList.FirstOrDefault(x => keyName.StartsWith(x.Name.Substring(0, 4)));

                    if (set == null)
                    {
                        // Creates the entry from skinTex, hairTex or eyeTex. The chosen texture
                        // must be non-null, since its width is read next.
                        if (keyName.StartsWith("Skin"))
                            set = new TextureData(skinTex.name, skinTex);
                        else if (keyName.StartsWith("Hair"))
                            set = new TextureData(hairTex.name, hairTex);
                        else if (keyName.StartsWith("Face"))
                            set = new TextureData(eyeTex.name, eyeTex);

                        textureArea += set.Texture.width * set.Texture.height;
                        texList.Add(set);
                    }
                    if (!materialTable.ContainsKey(material))
                    {
                        materialTable.Add(material, texList.IndexOf(set));
                    }
                }
            }
        }

        mesh.vertices = vertArray;
        mesh.boneWeights = boneArray;

        baseSkinned.bones = boneList.ToArray();


        // The atlas is 512 on a side when the distinct textures together cover more than 256 × 256
        // pixels, and 256 otherwise. Two 128 × 128 textures (32768 pixels) give 256; adding a 256
        // × 256 texture (98304 in total) gives 512.
        int size = textureArea > 65536 ? 512 : 256;

        Texture2D atlasTex = new Texture2D(size, size);
        // The rects come back in texList order as 0 to 1 UV areas, which is why materialTable
        // stores texList indices.
        Rect[] rects = atlasTex.PackTextures(texList.Select(x => x.Texture).ToArray(), 0, size, false);
        atlasTex.filterMode = FilterMode.Point;

        count = 0;
        // Gives one material slot per shader group, in shaderTable's enumeration order. The final
        // SetTriangles loop walks the same dictionary with no change in between, so slot i and
        // submesh i share a shader. The two "Char/" names get AddShader and VertexShader, and
        // every slot gets the atlas as its main texture.
        baseSkinned.materials = new Material[shaderTable.Count];
        foreach (KeyValuePair<string, ShaderData> pair in shaderTable)
        {
            if (pair.Key.Equals("Char/Char Add + VSChangeColors"))
            {
                baseSkinned.materials[count].shader = AddShader;
            }
            else if (pair.Key.Equals("Char/Char VSChangeColor"))
                baseSkinned.materials[count].shader = VertexShader;
            else
            {
                baseSkinned.materials[count].shader = pair.Value.Shader;
            }

            baseSkinned.materials[count].name = pair.Key;
            baseSkinned.materials[count].mainTexture = atlasTex;

            // Replaces the triangle list with an empty one presized to TriangleCount, before the
            // second pass fills it.
            pair.Value.InitTriangles();
            count++;
        }

        Vector2[] uv = new Vector2[vertexCount];
        Vector2[] uv2 = new Vector2[vertexCount];
        Color[] colors = new Color[vertexCount];
        Color[] changeColors = new Color[3];

        ShaderData shaderData = null;
        int index = 0;

        // The second pass writes atlas UVs, uv2 and tinted colours for every vertex a triangle
        // references, and sorts the offset triangle indices into their shader group.
        for (i = 0; i < meshDataList.Count; i++)
        {
            if (meshDataList[i] == null)
                continue;

            skinnedMesh = meshDataList[i].Renderer;
            sharedMesh = skinnedMesh.sharedMesh;

            for (j = 0; j < sharedMesh.subMeshCount; j++)
            {
                int[] tri = sharedMesh.GetTriangles(j);
                Vector2[] meshUv = sharedMesh.uv;
                Vector2[] meshUv2 = sharedMesh.uv2;
                Color[] col = sharedMesh.colors;

                // The default is 5, replaced by the material's _UVSpeed, which is read as an
                // integer when the property exists.
                float offsetValue = 5;

                int rectIndex = materialTable[skinnedMesh.sharedMaterials[j]];
                int offset = faceTable[skinnedMesh];

                float length = rects[rectIndex].width;
                keyName = skinnedMesh.sharedMaterials[j].name;

                // Skin, Hair and Face materials take the skin, eye and hair colours as their R, G
                // and B tints. Other materials take the part's ChangeR, ChangeG and ChangeB.
                changeColors[0] = changeColors[1] = changeColors[2] = Color.black;

                if (keyName.IndexOf("Skin") == 0 || keyName.IndexOf("Hair") == 0 || keyName.IndexOf("Face") == 0)
                {
                    changeColors[0] = skinColor;
                    changeColors[1] = eyeColor;
                    changeColors[2] = hairColor;
                }
                else
                {
                    changeColors[0] = meshDataList[i].ChangeR;
                    changeColors[1] = meshDataList[i].ChangeG;
                    changeColors[2] = meshDataList[i].ChangeB;
                }

                if (skinnedMesh.sharedMaterials[j].HasProperty("_UVSpeed"))
                {
                    offsetValue = skinnedMesh.sharedMaterials[j].GetInt("_UVSpeed");
                }

                shaderData = null;
                keyName = skinnedMesh.sharedMaterials[j].shader.name;

                shaderTable.TryGetValue(keyName, out shaderData);

                // Vertices are written once per triangle reference, so a vertex shared by several
                // triangles is written again with the same values.
                for (int t = 0; t < tri.Length; t++)
                {
                    index = tri[t] + offset;
                    if (shaderData != null)
                        shaderData.Triangles.Add(index);

                    // uv2.x is scaled by the rect width and pushed away from zero by offsetValue:
                    // 0.5 with width 0.25 and offset 5 gives 5.125, and -0.5 gives -5.125. A mesh
                    // without uv2 uses (0, 1), which gives x = 5 and y = 1.
                    uv2[index] = (meshUv2.Length > 0) ? meshUv2[tri[t]] : new Vector2(0, 1);

                    if (uv2[index].x < 0)
                    {
                        uv2[index].x = uv2[index].x * length - offsetValue;
                    }
                    else
                    {
                        uv2[index].x = uv2[index].x * length + offsetValue;
                    }

                    // Maps the source UV into the part's atlas rect. For example, u = 0.4 in a
                    // rect at x 0.5 with width 0.25 becomes 0.5 + 0.1 = 0.6.
                    uv[index].x = meshUv[tri[t]].x * rects[rectIndex].width + rects[rectIndex].x;
                    uv[index].y = meshUv[tri[t]].y * rects[rectIndex].height + rects[rectIndex].y;

                    if (col.Length > 0)
                    {
                        // The source r, g and b weight the three tints, and the remainder up to 1
                        // becomes grey. For (0.5, 0, 0), the grey byte is 127 (about 0.498), plus
                        // 0.5 times the first tint. A sum of 0 gives white, and a sum above 1 is
                        // clamped so no grey is left. Alpha always comes from the source colour.
                        float sum = col[tri[t]].r + col[tri[t]].g + col[tri[t]].b;

                        if (sum == 0)
                        {
                            colors[index] = Color.white;
                        }
                        else
                        {
                            if (sum > 1)
                                sum = 1;


                            colors[index] = new Color32((byte)(255 - (sum * 255)), (byte)(255 - (sum * 255)), (byte)(255 - (sum * 255)), 255);
                            colors[index] += changeColors[0] * col[tri[t]].r;
                            colors[index] += changeColors[1] * col[tri[t]].g;
                            colors[index] += changeColors[2] * col[tri[t]].b;
                        }

                        colors[index].a = col[tri[t]].a;
                    }
                    else
                    {
                        // Parts without vertex colours become black.
                        colors[index] = Color.black;
                    }
                }
            }
        }


        mesh.uv = uv;
        mesh.uv2 = uv2;
        mesh.colors = colors;

        i = 0;

        // One submesh per shader group, filled in the same order as the material slots above.
        mesh.subMeshCount = shaderTable.Count;
        foreach (ShaderData shader in shaderTable.Values)
        {
            mesh.SetTriangles(shader.Triangles.ToArray(), i);
            i++;
        }
        baseSkinned.sharedMesh = mesh;
        baseSkinned.gameObject.transform.localRotation = localRotation;
        // Uses fixed bounds: a 3-unit cube centred on the renderer, whatever the merged size.
        baseSkinned.localBounds = new Bounds(Vector3.zero, Vector3.one * 3);
        baseSkinned.gameObject.layer = layer;

        transform.localPosition = basePosition;
        transform.localRotation = baseRotation;

        if (!external)
        {
            // The internal path only needed the template for its pose. The external path keeps it,
            // because it holds the result.
            Destroy(playerTemplate);
        }

        // Destroys the loaded part objects and empties the list, so the next merge starts from
        // nothing.
        ModelClear();
    }

    /// <summary>
    /// Collects the merged triangle indices for one submesh. The first pass sums TriangleCount,
    /// InitTriangles presizes a fresh list, and the second pass fills it.
    /// </summary>
    private class ShaderData
    {
        private List<int> triangles = new List<int>();

        public ShaderData(string name, Shader shader)
        {
            Name = name;
            Shader = shader;
            TriangleCount = 0;
        }

        public string Name { get; private set; }
        public Shader Shader { get; private set; }
        public int TriangleCount { get; set; }
        public List<int> Triangles { get { return triangles; } }

        public void InitTriangles()
        {
            triangles = new List<int>(TriangleCount);
        }
    }

    /// <summary>
    /// The name is used both to find duplicate textures and to match palette materials by their
    /// first four characters.
    /// </summary>
    private class TextureData
    {
        public TextureData(string name, Texture2D tex)
        {
            Name = name;
            Texture = tex;
        }

        public string Name { get; set; }
        public Texture2D Texture { get; set; }
    }

    /// <summary>
    /// Each part is destroyed through its renderer's parent, so every part's renderer must sit
    /// under a parent object that belongs to the part.
    /// </summary>
    private void ModelClear()
    {
        meshDataList.ForEach(x =>
        {
            Destroy(x.Renderer.transform.parent.gameObject);
        });

        meshDataList.Clear();
        optionModelFlag = MasterModelDataManager.OptionModelFlag.None;
    }

    /// <summary>
    /// Loads the bundle only when neither the asset nor a cached object exists. A failed load is
    /// only logged, and the lookup is still tried, so the callback may receive null, which both
    /// callers check. Any non-empty cacheTag selects the "cacheLoc" tag; its value is not used
    /// otherwise.
    /// </summary>
    private IEnumerator loadModelTemplate(string assetPath, string filePath, string cacheTag, Action<GameObject> callback)
    {
        bool getOk = false;
        GameObject cacheObject = null;

        if (Singleton<ResourceManager>.Instance.ContainsAssetOrCache(assetPath, filePath) == ResourceManager.DataState.None)
        {
            yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => { getOk = x; }));

            if (getOk == false)
            {
                DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
            }
        }

        if(string.IsNullOrEmpty(cacheTag))
        {
            cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh) as GameObject;
        }
        else
        {
            cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh, "cacheLoc") as GameObject;
        }

        if (callback != null)
        {
            callback(cacheObject);
        }
    }

    /// <summary>
    /// Adds the shadow model as a part with black tints. It is reached last in both merge paths.
    /// </summary>
    private IEnumerator loadShadow()
    {
        string assetPath = "Avatar/Shadow";
        string filePath = "Shadow";

        bool getOk = false;
        GameObject cacheObject = null;


        if (Singleton<ResourceManager>.Instance.ContainsAssetOrCache(assetPath, filePath) == ResourceManager.DataState.None)
        {
            yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => { getOk = x; }));

            if (getOk == false)
            {
                DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
            }
        }

        cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh, "cacheLoc") as GameObject;

        if (cacheObject)
        {
            skinMeshPaletteMerge(cacheObject, 0, 0, 0, SetColor.Black);
        }
    }

    /// <summary>
    /// A negative faceId skips the face. The file name is "Face{id}_{sex}", so face 3 with sex 1
    /// gives "Face3_1". The main player's face is cached as Manual with the "cacheLoc" tag, while
    /// others use PriorityHigh.
    /// </summary>
    private IEnumerator loadFace(int faceId, byte sex, bool isMainPlayer)
    {
        if (faceId < 0)
        {
            yield break;
        }

        string assetPath = "Avatar/Face";
        string filePath = "Face" + faceId + "_" + sex;

        bool getOk = false;
        GameObject cacheObject = null;


        if (Singleton<ResourceManager>.Instance.ContainsAssetOrCache(assetPath, filePath) == ResourceManager.DataState.None)
        {
            yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => { getOk = x; }));

            if (getOk == false)
            {
                DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
            }
        }

        if(isMainPlayer)
        {
            cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.Manual, "cacheLoc") as GameObject;
        }
        else
        {
            cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh) as GameObject;
        }

        if (cacheObject)
        {
            skinMeshPaletteMerge(cacheObject, 0, 0, 0, SetColor.White);
        }
    }

    /// <summary>
    /// Loads the top, then the bottom, then any inner costume. Each piece is tinted from its packed
    /// colour bytes, and an inner costume borrows the palette of the other half.
    /// </summary>
    private IEnumerator loadBody(int bodyTopId, int bodyBottomId, byte sex, BodyCustomType bodyCustom, int bodyTopColor, int bodyBottomColor)
    {
        string assetPath = string.Empty;

        string filePath = string.Empty;

        bool getOk = false;

        // The default is 2. ChangeShape3 gives 1 and is checked first, and ChangeShape2 gives 3.
        // The value sets both the number of body files and the l_, m_ or h_ prefix.
        int shapeCount = 2;

        if ((bodyCustom & BodyCustomType.ChangeShape3) == BodyCustomType.ChangeShape3)
        {
            shapeCount = 1;
        }
        else if ((bodyCustom & BodyCustomType.ChangeShape2) == BodyCustomType.ChangeShape2)
        {
            shapeCount = 3;
        }

        bool isInner = false;
        bool isInnerbottom = false;
        GameObject colorSource = null;

        // Note the pairing: inner1 (ChangeCostume2) goes with the top, and inner2 (ChangeCostume1)
        // goes with the bottom.
        BodyCustomType inner1 = BodyCustomType.ChangeCostume2;
        BodyCustomType inner2 = BodyCustomType.ChangeCostume1;

        BodyCustomType innerflag = bodyCustom & (inner1 | inner2);

        // Applies only when exactly one of the two costume bits is set. If the other half's flag
        // marks it as inner, its id is replaced by bits 10 and 11 of that flag, so 0x0800 gives 2.
        if (innerflag != (inner1 | inner2) && innerflag != BodyCustomType.Normal)
        {
            if ((innerflag & inner1) == inner1)
            {
                MasterModelDataManager.BodyModelFlag topflag = Singleton<MasterModelDataManager>.Instance.GetBodyModelFlag(bodyTopId);

                if ((topflag & MasterModelDataManager.BodyModelFlag.TopInner) != 0)
                {
                    bodyTopId = ((int)topflag & 0x0C00) >> 10;
                    isInner = true;
                }
            }
            else if ((innerflag & inner2) == inner2)
            {
                MasterModelDataManager.BodyModelFlag bottomflag = Singleton<MasterModelDataManager>.Instance.GetBodyModelFlag(bodyBottomId);

                if ((bottomflag & MasterModelDataManager.BodyModelFlag.BottomInner) != 0)
                {
                    bodyBottomId = ((int)bottomflag & 0x0C00) >> 10;
                    isInnerbottom = true;
                }
            }
        }

        byte[] rColor = MathUtil.Int32RGBAColorToByte(bodyTopColor);
        int count = shapeCount;
        bool isModelChange = false;
        string[] customName = { "l_", "m_", "h_" };

        UnityEngine.Object[] cacheObjects = null;
        UnityEngine.Object innerCostume;

        // The top is skipped when it has been replaced by an inner costume.
        if (!isInner)
        {
            if ((bodyCustom & BodyCustomType.ChangeCostume1) == BodyCustomType.ChangeCostume1)
            {
                count = 1;
                // A costume loads one file, with 100 ids per bundle: 1234 gives bundle "cos12" and
                // file "cos1234". A body treats id 0 as 1 and groups 10 ids per bundle, so 23
                // gives "body2" and "body23".
                assetPath = "Avatar/costume/cos" + bodyTopId / 100;
                filePath = "cos" + bodyTopId;
            }
            else
            {
                if (bodyTopId == 0)
                    bodyTopId = 1;
                assetPath = "Avatar/body/body" + bodyTopId / 10;
                filePath = "body" + bodyTopId;

                MasterModelDataManager.BodyModelFlag flag = Singleton<MasterModelDataManager>.Instance.GetBodyModelFlag(bodyTopId);

                // A top flagged as a model change loads a single prefixed file instead of several
                // shape files.
                isModelChange = (flag & MasterModelDataManager.BodyModelFlag.TopModelChange) != 0;

                if (isModelChange)
                {
                    count = 1;
                }
            }

            string[] fileNames = new string[count];
            CacheObjectFlag[] fileFlags = new CacheObjectFlag[count];

            // For id 23, sex 1 and shapeCount 3, the files are body23_1, body23_2 and body23_3.
            // With a model change, the single file is "h_body23_1".
            if(!isModelChange)
            {
                fileNames[0] = filePath + "_" + sex;
            }
            else
            {
                fileNames[0] = customName[shapeCount - 1] + filePath + "_" + sex;
            }

            fileFlags[0] = CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable;

            for (int i = 1; i < count; i++)
            {
                fileNames[i] = filePath + "_" + (i + 1);
                fileFlags[i] = CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable;
            }

            // Checks only whether the bundle is loaded, not the cache.
            if (!Singleton<ResourceManager>.Instance.ContainsAsset(assetPath))
            {
                yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => { getOk = x; }));

                if (getOk == false)
                {
                    DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
                }
            }

            cacheObjects = Singleton<ResourceManager>.Instance.GetAssetObjects(assetPath, fileNames, fileFlags, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh);

            // Each piece that was found is tinted with the top colour bytes, used as equipment
            // palette indices.
            for (int i = 0; i < count; i++)
            {
                if (cacheObjects[i] != null)
                {
                    skinMeshPaletteMerge(cacheObjects[i] as GameObject, rColor[0], rColor[1], rColor[2], SetColor.CustomColor);
                }
            }

            // When the bottom is an inner costume, the top's first piece supplies its palette.
            if (isInnerbottom && cacheObjects[0] != null)
            {
                colorSource = cacheObjects[0] as GameObject;
            }
        }

        isModelChange = false;

        // Works like the top but uses sex + 4 and extra suffixes _6 and _7. For id 23 and sex 1,
        // the files are body23_5, body23_6 and so on.
        if (!isInnerbottom)
        {
            rColor = MathUtil.Int32RGBAColorToByte(bodyBottomColor);
            count = shapeCount;

            if ((bodyCustom & BodyCustomType.ChangeCostume2) == BodyCustomType.ChangeCostume2)
            {
                count = 1;
                assetPath = "Avatar/costume/cos" + bodyBottomId / 100;
                filePath = "cos" + bodyBottomId;
            }
            else
            {
                if (bodyBottomId == 0)
                    bodyBottomId = 1;
                assetPath = "Avatar/body/body" + bodyBottomId / 10;
                filePath = "body" + bodyBottomId;

                MasterModelDataManager.BodyModelFlag flag = Singleton<MasterModelDataManager>.Instance.GetBodyModelFlag(bodyBottomId);

                isModelChange = (flag & MasterModelDataManager.BodyModelFlag.BottomModelChange) != 0;

                if (isModelChange)
                {
                    count = 1;
                }
            }

            string[] fileNames = new string[count];
            CacheObjectFlag[] fileFlags = new CacheObjectFlag[count];

            if(!isModelChange)
            {
                fileNames[0] = filePath + "_" + (sex + 4);
            }
            else
            {
                fileNames[0] = customName[shapeCount - 1] + filePath + "_" + (sex+4);
            }

            if (!Singleton<ResourceManager>.Instance.ContainsAsset(assetPath))
            {
                yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => { getOk = x; }));

                if (getOk == false)
                {
                    DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
                }
            }

            fileFlags[0] = CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable;

            for (int i = 1; i < count; i++)
            {
                fileNames[i] = filePath + "_" + (i + 5);
                fileFlags[i] = CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable;
            }

            cacheObjects = Singleton<ResourceManager>.Instance.GetAssetObjects(assetPath, fileNames, fileFlags, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh);

            for (int i = 0; i < count; i++)
            {
                if (cacheObjects[i] != null)
                {
                    skinMeshPaletteMerge(cacheObjects[i] as GameObject, rColor[0], rColor[1], rColor[2], SetColor.CustomColor);
                }
            }

            if (isInner && (cacheObjects[0] != null))
            {
                colorSource = cacheObjects[0] as GameObject;
            }
        }

        if (isInner || isInnerbottom)
        {
            int bodyid = isInner ? bodyTopId : bodyBottomId;
            byte sexid = isInner ? sex : (byte)(sex + 4);

            // Builds the inner costume's bundle and file name from its replacement id. Ids 0 to 3
            // all land in bundle "cos0", with file "cos2_1" for a top and "cos2_5" for a bottom of
            // sex 1.
            assetPath = "Avatar/costume/cos" + bodyid / 100;
            filePath = "cos" + bodyid + "_" + sexid;

            if (!Singleton<ResourceManager>.Instance.ContainsAsset(assetPath))
            {
                yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => { getOk = x; }));

                if (getOk == false)
                {
                    DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
                }
            }

            innerCostume = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh);

            if (innerCostume != null)
            {
                // The palette comes from the first non Skin/Hair/Face material of colorSource.
                // rColor holds the bottom colour when the bottom was loaded, and the top colour
                // otherwise.
                skinMeshPaletteMerge(innerCostume as GameObject, colorSource, rColor[0], rColor[1], rColor[2]);
            }
        }
    }

    /// <summary>
    /// An id of zero or less skips the weapon. Bundles hold 100 ids each, so 1234 gives "arms12"
    /// and "arms1234". changeBone lists pairs of old and new bone names.
    /// </summary>
    private IEnumerator loadWeapon(int weaponId, int weaponColor, params string[] changeBone)
    {
        if (weaponId <= 0)
        {

            yield break;
        }

        string assetPath = "Avatar/arms/arms" + weaponId / 100;
        string filePath = "arms" + weaponId;

        byte[] color = MathUtil.Int32RGBAColorToByte(weaponColor);

        bool getOk = false;
        GameObject cacheObject = null;

        if (Singleton<ResourceManager>.Instance.ContainsAssetOrCache(assetPath, filePath) == ResourceManager.DataState.None)
        {
            yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => { getOk = x; }));

            if (!getOk)
            {
                DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
            }
        }

        cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh) as GameObject;

        if (cacheObject)
        {
            if (changeBone != null)
            {
                SkinnedMeshRenderer skin = cacheObject.GetComponentInChildren<SkinnedMeshRenderer>();

                // Renames the first bone whose name matches each pair's first entry; a trailing
                // unpaired entry is ignored. When no extras are passed, the params array is empty,
                // so nothing is renamed.
                for (int i = 0; i < changeBone.Length / 2; i++)
                {
                    Transform bone = skin.bones.FirstOrDefault(x => x.name.Equals(changeBone[i * 2]));

                    if (bone != null)
                        bone.name = changeBone[i * 2 + 1];
                }
            }

            skinMeshPaletteMerge(cacheObject, color[0], color[1], color[2], SetColor.CustomColor);
        }
    }

    private IEnumerator loadOption(int optionId, int optionColor, bool avatar)
    {
        if (optionId <= 0)
        {
            yield break;
        }

        string assetPath = string.Empty;
        string filePath = string.Empty;

        // Accessory and option ids both use 100 ids per bundle, but their hide flags come from
        // different master tables. The flags are ORed, so several options combine.
        if (avatar)
        {
            assetPath = "Avatar/acce/acce" + optionId / 100;
            filePath = "acce" + optionId;
            optionModelFlag |= Singleton<MasterModelDataManager>.Instance.GetAvatarOptionModelFlag(optionId);
        }
        else
        {
            assetPath = "Avatar/options/options" + optionId / 100;
            filePath = "options" + optionId;
            optionModelFlag |= Singleton<MasterModelDataManager>.Instance.GetOptionModelFlag(optionId);
        }

        byte[] color = MathUtil.Int32RGBAColorToByte(optionColor);

        bool getOk = false;
        GameObject cacheObject = null;

        if (Singleton<ResourceManager>.Instance.ContainsAssetOrCache(assetPath, filePath) == ResourceManager.DataState.None)
        {
            yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => { getOk = x; }));

            if (getOk == false)
            {
                DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
            }
        }

        cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh) as GameObject;

        if (cacheObject)
        {
            skinMeshPaletteMerge(cacheObject, color[0], color[1], color[2], SetColor.CustomColor);
        }
    }

    private IEnumerator loadHair(int hairFrontId, int hairId, int hairTailId, MasterModelDataManager.OptionModelFlag optionFlag, bool isMainPlayer)
    {
        string assetPath = string.Empty;
        string filePath = string.Empty;

        bool getOk = false;
        GameObject cacheObject = null;


        // Front hair needs an id above 0, back hair (Head) allows 0, and tail hair needs an id
        // above 0. Each one is skipped when its hide flag is set.
        if ((optionFlag & MasterModelDataManager.OptionModelFlag.HideFrontHair) != MasterModelDataManager.OptionModelFlag.HideFrontHair &&
             hairFrontId > 0)
        {
            assetPath = "Avatar/Hair";
            filePath = "Hair" + hairFrontId;

            getOk = false;
            cacheObject = null;

            if (Singleton<ResourceManager>.Instance.ContainsAssetOrCache(assetPath, filePath) == ResourceManager.DataState.None)
            {
                yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => { getOk = x; }));

                if (getOk == false)
                {
                    DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
                }
            }

            if(isMainPlayer)
            {
                cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.Manual, "cacheLoc") as GameObject;
            }
            else
            {
                cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh) as GameObject;
            }

            if (cacheObject)
            {
                skinMeshPaletteMerge(cacheObject, 0, 0, 0, SetColor.White);
            }
        }


        if ((optionFlag & MasterModelDataManager.OptionModelFlag.HideHair) != MasterModelDataManager.OptionModelFlag.HideHair &&
            hairId >= 0)
        {
            assetPath = "Avatar/Head";
            filePath = "Head" + hairId;

            getOk = false;
            cacheObject = null;

            if (Singleton<ResourceManager>.Instance.ContainsAssetOrCache(assetPath, filePath) == ResourceManager.DataState.None)
            {
                yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => { getOk = x; }));

                if (getOk == false)
                {
                    DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
                }
            }

            if (isMainPlayer)
            {
                cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.Manual, "cacheLoc") as GameObject;
            }
            else
            {
                cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh) as GameObject;
            }

            if (cacheObject)
            {
                skinMeshPaletteMerge(cacheObject, 0, 0, 0, SetColor.White);
            }
        }


        if ((optionFlag & MasterModelDataManager.OptionModelFlag.HideTailHair) != MasterModelDataManager.OptionModelFlag.HideTailHair &&
            hairTailId > 0)
        {
            assetPath = "Avatar/HairT";
            filePath = "HairT" + hairTailId;

            getOk = false;
            cacheObject = null;

            if (Singleton<ResourceManager>.Instance.ContainsAssetOrCache(assetPath, filePath) == ResourceManager.DataState.None)
            {
                yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => { getOk = x; }));

                if (getOk == false)
                {
                    DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
                }
            }

            if (isMainPlayer)
            {
                cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.Manual, "cacheLoc") as GameObject;
            }
            else
            {
                cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh) as GameObject;
            }

            if (cacheObject)
            {
                skinMeshPaletteMerge(cacheObject, 0, 0, 0, SetColor.White);
            }
        }
    }

    /// <summary>
    /// Face ids and sex form the file name, for example "Face3_1". This part and the other untinted
    /// ones get white tints.
    /// </summary>
    public IEnumerator LoadExternalFace(int faceId, int sex)
    {

        string assetPath = "Avatar/Face";
        string filePath = "Face" + faceId + "_" + sex;

        yield return StartCoroutine(loadExternalParts(assetPath, filePath, Color.white, Color.white, Color.white));
    }

    public IEnumerator LoadExternalBody(int bodyId, int sex, Color32 rColor, Color32 gColor, Color32 bColor)
    {
        string assetPath = "Avatar/body/body" + bodyId / 10;
        string filePath = "body" + bodyId + "_" + sex;

        yield return StartCoroutine(loadExternalParts(assetPath, filePath, rColor, gColor, bColor));
    }

    /// <summary>
    /// custom 0, 1 or 2 selects the l_, m_ or h_ prefix. For example, body 23 with custom 1 and sex
    /// 5 gives "m_body23_5".
    /// </summary>
    public IEnumerator LoadExternalChangeBody(int bodyId, int custom, int sex, Color32 rColor, Color32 gColor, Color32 bColor)
    {
        string[] customName = { "l_", "m_", "h_" };

        string assetPath = "Avatar/body/body" + bodyId / 10;
        string filePath = customName[custom] + "body" + bodyId + "_" + sex;

        yield return StartCoroutine(loadExternalParts(assetPath, filePath, rColor, gColor, bColor));
    }

    public IEnumerator LoadExternalAvatarBody(int costumeId, int sex, Color32 rColor, Color32 gColor, Color32 bColor)
    {
        // Strips one digit here; costumes are grouped 100 ids per bundle. For example, 12345
        // becomes cos1234 in bundle cos12.
        costumeId = costumeId / 10;

        string assetPath = "Avatar/costume/cos" + costumeId / 100;
        string filePath = "cos" + costumeId + "_" + sex;

        yield return StartCoroutine(loadExternalParts(assetPath, filePath, rColor, gColor, bColor));
    }

    public IEnumerator LoadExternalWeapon(int weaponId, Color32 rColor, Color32 gColor, Color32 bColor)
    {
        string assetPath = "Avatar/arms/arms" + weaponId / 100;
        string filePath = "arms" + weaponId;

        yield return StartCoroutine(loadExternalParts(assetPath, filePath, rColor, gColor, bColor));
    }

    public IEnumerator LoadExternalHair(int hairId)
    {
        string assetPath = "Avatar/Hair";
        string filePath = "Hair" + hairId;

        yield return StartCoroutine(loadExternalParts(assetPath, filePath, Color.white, Color.white, Color.white));
    }

    public IEnumerator LoadExternalHead(int headId)
    {
        string assetPath = "Avatar/Head";
        string filePath = "Head" + headId;

        yield return StartCoroutine(loadExternalParts(assetPath, filePath, Color.white, Color.white, Color.white));
    }

    public IEnumerator LoadExternalHairTail(int hairTailId)
    {
        string assetPath = "Avatar/HairT";
        string filePath = "HairT" + hairTailId;

        yield return StartCoroutine(loadExternalParts(assetPath, filePath, Color.white, Color.white, Color.white));
    }

    public IEnumerator LoadExternalOption(int optionId, Color32 rColor, Color32 gColor, Color32 bColor)
    {
        string assetPath = "Avatar/options/options" + optionId / 100;
        string filePath = "options" + optionId;

        yield return StartCoroutine(loadExternalParts(assetPath, filePath, rColor, gColor, bColor));
    }

    public IEnumerator LoadExternalAccessory(int acceId, Color32 rColor, Color32 gColor, Color32 bColor)
    {
        string assetPath = "Avatar/acce/acce" + acceId / 100;
        string filePath = "acce" + acceId;

        yield return StartCoroutine(loadExternalParts(assetPath, filePath, rColor, gColor, bColor));
    }

    public IEnumerator LoadExternalNPCParts(int npcPartsId, Color32 rColor, Color32 gColor, Color32 bColor)
    {
        string assetPath = "Npc/NpcModel/Npc_" + npcPartsId;
        string filePath = "Npc_" + npcPartsId;

        yield return StartCoroutine(loadExternalParts(assetPath, filePath, rColor, gColor, bColor));
    }

    /// <summary>
    /// Loads the part as the other loaders do, but takes the three tints as given instead of
    /// looking them up in the palette table.
    /// </summary>
    private IEnumerator loadExternalParts(string assetPath, string filePath, Color32 rColor, Color32 gColor, Color32 bColor)
    {
        bool getOk = false;
        GameObject cacheObject = null;


        if (Singleton<ResourceManager>.Instance.ContainsAssetOrCache(assetPath, filePath) == ResourceManager.DataState.None)
        {
            yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => { getOk = x; }));

            if (getOk == false)
            {
                DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
            }
        }

        cacheObject = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, cacheLayer, true, CacheObjectManager.CacheType.PriorityHigh) as GameObject;

        if (cacheObject)
        {
            skinMeshColorMerge(cacheObject, rColor, gColor, bColor);
        }
    }


    /// <summary>
    /// CustomColor takes tints from the material or the equipment colour table, White leaves all
    /// three white, and Black is used for the shadow.
    /// </summary>
    private enum SetColor
    {
        CustomColor,
        White,
        Black,
    }

    private void skinMeshPaletteMerge(GameObject partObject, byte rColor, byte gColor, byte bColor, SetColor color)
    {
        SkinnedMeshRenderer skinMesh = partObject.GetComponentInChildren<SkinnedMeshRenderer>();

        Color R_Color = Color.white, G_Color = Color.white, B_Color = Color.white;


        if (color == SetColor.CustomColor)
        {
            Material mat = null;
            string name = string.Empty;

            // The first material not named Skin, Hair or Face decides the tints. A zero byte keeps
            // that material's own _RColor, _GColor or _BColor, and a non-zero byte is looked up in
            // the equipment colour table. If every material is a palette one, the tints stay
            // white.
            for (int i = 0, si = skinMesh.materials.Length; i < si; i++)
            {
                mat = skinMesh.sharedMaterials[i];
                name = mat.name;

                if (!name.StartsWith("Skin") && !name.StartsWith("Hair") && !name.StartsWith("Face"))
                {
                    if (rColor == 0)
                    {
                        R_Color = mat.GetColor("_RColor");
                    }
                    else
                    {
                        R_Color = Singleton<MasterModelDataManager>.Instance.GetEquipColor(rColor);
                    }

                    if (gColor == 0)
                    {
                        G_Color = mat.GetColor("_GColor");
                    }
                    else
                    {
                        G_Color = Singleton<MasterModelDataManager>.Instance.GetEquipColor(gColor);
                    }

                    if (bColor == 0)
                    {
                        B_Color = mat.GetColor("_BColor");
                    }
                    else
                    {
                        B_Color = Singleton<MasterModelDataManager>.Instance.GetEquipColor(bColor);
                    }

                    break;
                }
            }
        }
        else if (color == SetColor.Black)
        {
            // Used only by loadShadow.
            R_Color = Color.black;
            G_Color = Color.black;
            B_Color = Color.black;
        }
        meshDataList.Add(new MeshData(skinMesh, R_Color, G_Color, B_Color));
    }

    /// <summary>
    /// Adds setObj as a part but takes its tints from colorObj's first non-palette material, using
    /// the same zero-keeps-default rule.
    /// </summary>
    private void skinMeshPaletteMerge(GameObject setObj, GameObject colorObj, byte rColor, byte gColor, byte bColor)
    {
        SkinnedMeshRenderer skinMesh = setObj.GetComponentInChildren<SkinnedMeshRenderer>();
        SkinnedMeshRenderer colorMesh = colorObj.GetComponentInChildren<SkinnedMeshRenderer>();

        Color R_Color = Color.white, G_Color = Color.white, B_Color = Color.white;

        Material mat = null;
        string name = string.Empty;

        for (int i = 0, si = colorMesh.materials.Length; i < si; i++)
        {
            mat = colorMesh.sharedMaterials[i];
            name = mat.name;

            if (!name.StartsWith("Skin") && !name.StartsWith("Hair") && !name.StartsWith("Face"))
            {
                if (rColor == 0)
                {
                    R_Color = mat.GetColor("_RColor");
                }
                else
                {
                    R_Color = Singleton<MasterModelDataManager>.Instance.GetEquipColor(rColor);
                }

                if (gColor == 0)
                {
                    G_Color = mat.GetColor("_GColor");
                }
                else
                {
                    G_Color = Singleton<MasterModelDataManager>.Instance.GetEquipColor(gColor);
                }

                if (bColor == 0)
                {
                    B_Color = mat.GetColor("_BColor");
                }
                else
                {
                    B_Color = Singleton<MasterModelDataManager>.Instance.GetEquipColor(bColor);
                }

                break;
            }
        }
        meshDataList.Add(new MeshData(skinMesh, R_Color, G_Color, B_Color));
    }

    /// <summary>
    /// The Color32 tints convert to Color and are stored unchanged.
    /// </summary>
    private void skinMeshColorMerge(GameObject partObject, Color32 rColor, Color32 gColor, Color32 bColor)
    {
        SkinnedMeshRenderer skinMesh = partObject.GetComponentInChildren<SkinnedMeshRenderer>();

        meshDataList.Add(new MeshData(skinMesh, rColor, gColor, bColor));
    }


    public IEnumerator LoadNPC(NPCModelData npc, System.Action<GameObject> callBack)
    {
        yield return StartCoroutine(LoadNPC(npc, callBack, true));
    }

    /// <summary>
    /// Returns an existing cached model when one exists. Otherwise it loads the NPC's parts, merges
    /// them, adds motions and caches the result under this object's name. When isDestroyThisObject
    /// is set, this loader object is destroyed 1 second later.
    /// </summary>
    public IEnumerator LoadNPC(NPCModelData npc, System.Action<GameObject> callBack, bool isDestroyThisObject)
    {
        // The cache key is this object's name. On a hit, all loading is skipped and the cached
        // model is placed at this object's position and rotation.
        if (Singleton<ResourceManager>.Instance.ContainsCache(gameObject.name))
        {
            GameObject backModel = Singleton<ResourceManager>.Instance.GetCacheObject(gameObject.name) as GameObject;
            backModel.transform.position = transform.position;
            backModel.transform.rotation = transform.rotation;
            backModel.name = gameObject.name;

            if (callBack != null)
            {
                callBack(backModel);
            }

            if (isDestroyThisObject)
            {
                Destroy(gameObject, 1);
            }
            yield break;
        }

        if (npc == null)
        {
            yield break;
        }

        // A single Mob part is taken from the cache as "mob_{id}", recoloured and scaled by Height
        // as a percentage. It is returned without merging and is not added to the name cache.
        if (npc.partList != null && npc.partList.Length == 1)
        {
            NPCPartsData parts = npc.partList[0];

            if (parts.PartsType == Toram.Common.ModelType.Mob)
            {
                GameObject modelObject = (GameObject)Singleton<ResourceManager>.Instance.GetCacheObject("mob_" + parts.ModelId);

                Color colorR = MathUtil.Int32RGBToColor32(parts.ColorR);
                Color colorG = MathUtil.Int32RGBToColor32(parts.ColorG);
                Color colorB = MathUtil.Int32RGBToColor32(parts.ColorB);

                MasterModelDataManager.SetChangeMaterialColor(modelObject, colorR, colorG, colorB);
                modelObject.transform.localScale = Vector3.one * (npc.Height * 0.01f);

                if (callBack != null)
                    callBack(modelObject);

                yield break;
            }
        }

        if (npc.FaceId >= 0)
        {
            // FaceId packs the face and sex: 123 gives face 12 and sex 3.
            yield return StartCoroutine(LoadExternalFace(npc.FaceId / 10, npc.FaceId % 10));
        }

        if (npc.HairId != -1)
        {
            yield return StartCoroutine(LoadExternalHair(npc.HairId));
        }

        if (npc.HairTailId != -1)
        {
            yield return StartCoroutine(LoadExternalHairTail(npc.HairTailId));
        }

        if (npc.partList != null)
        {
            foreach (NPCPartsData parts in npc.partList)
            {
                Color colorR = MathUtil.Int32RGBToColor32(parts.ColorR);
                Color colorG = MathUtil.Int32RGBToColor32(parts.ColorG);
                Color colorB = MathUtil.Int32RGBToColor32(parts.ColorB);

                switch (parts.PartsType)
                {
                    case ModelType.AvatarBody:
                        // ModelId 4561 gives body 456 with sex 1.
                        yield return StartCoroutine(LoadExternalBody(parts.ModelId / 10, parts.ModelId % 10, colorR, colorG, colorB));
                        break;
                    case ModelType.AvatarChangeBodyTop:
                        {
                            // The last digit packs the shape prefix and sex. For ModelId 1235,
                            // custom is 5, custom / 3 = 1 selects "m_" and custom % 2 = 1 is the
                            // sex; the bottom adds 4, which gives 5.
                            int custom = parts.ModelId % 10;
                            yield return StartCoroutine(LoadExternalChangeBody(parts.ModelId / 10, custom / 3, custom % 2, colorR, colorG, colorB));
                        }
                        break;
                    case ModelType.AvatarChangeBodyBottom:
                        {
                            int custom = parts.ModelId % 10;
                            yield return StartCoroutine(LoadExternalChangeBody(parts.ModelId / 10, custom / 3, custom % 2 + 4, colorR, colorG, colorB));
                        }
                        break;
                    case ModelType.AvatarCostume:
                        yield return StartCoroutine(LoadExternalAvatarBody(parts.ModelId / 10, parts.ModelId % 10, colorR, colorG, colorB));
                        break;
                    case ModelType.AvatarOption:
                        yield return StartCoroutine(LoadExternalOption(parts.ModelId, colorR, colorG, colorB));
                        break;
                    case ModelType.AvatarWeapom:
                        yield return StartCoroutine(LoadExternalWeapon(parts.ModelId, colorR, colorG, colorB));
                        break;
                    case ModelType.AvatarAcce:
                        yield return StartCoroutine(LoadExternalAccessory(parts.ModelId, colorR, colorG, colorB));
                        break;
                    case ModelType.NPC:
                        yield return StartCoroutine(LoadExternalNPCParts(parts.ModelId, colorR, colorG, colorB));
                        break;
                }

            }
        }

        if (npc.HeadId != -1)
        {
            yield return StartCoroutine(LoadExternalHead(npc.HeadId));
        }

        // externalModelMerge is called directly, so destroyFlag keeps whatever value it already
        // had.
        isMerging = true;

        GameObject model = null;

        // A BoneID under 10000 uses the avatar prototype. Otherwise the template is
        // "Npc_{BoneID}".
        yield return StartCoroutine(externalModelMerge(npc.SkinColor, npc.FaceColor, npc.HairColor, npc.Height, (byte)((npc.BoneID < 10000) ? 0 : 1), npc.BoneID, (x) =>
        {
            model = x;
        }));

        if (model == null)
        {
            DebugLog.LogError("[SkinMerge]モデル生成失敗");
            yield break;
        }

        Animation animationData = model.GetComponent<Animation>();

        if (animationData == null)
        {
            animationData = model.AddComponent<Animation>();
        }

        bool success = false;
        List<string> assetPathList = new List<string>();

        int boneId = npc.BoneID;

        // Avatars load 12 motion bundles, Motion0 to Motion10 plus Motion90. NPCs round BoneID
        // down to a multiple of 10000, so 20345 gives "NpcMotion_20000".
        if (boneId < 10000)
        {
            int[] motionIdList = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 90 };

            for (int i = 0; i < motionIdList.Length; i++)
            {
                assetPathList.Add("Avatar/Motion/Motion" + motionIdList[i]);
            }
        }
        else
        {
            boneId = boneId - (boneId % 10000);
            assetPathList.Add("Npc/NpcMotion/NpcMotion_" + boneId);
        }

        foreach (string assetPath in assetPathList)
        {
            if (!Singleton<ResourceManager>.Instance.ContainsAsset(assetPath))
            {
                // Motion bundles use the Manual release type. A bundle that fails to load is
                // logged and skipped.
                yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.Manual, (x) => { success = x; }));

                if (!success)
                {
                    DebugLog.LogError("[Download] " + assetPath + "を取得できませんでした");
                    continue;
                }
            }

            if (boneId < 10000)
            {
                UnityEngine.Object[] clips = Singleton<ResourceManager>.Instance.GetAssetAllObjects(assetPath);

                if (clips == null || clips.Length <= 0)
                {
                    continue;
                }

                // Each object in the bundle is cast to AnimationClip, so the bundle must hold only
                // clips. Clips whose name is already on the Animation are not added again.
                foreach (AnimationClip animation in clips)
                {
                    if (animation == null)
                    {
                        continue;
                    }

                    if (!animationData.GetClip(animation.name))
                    {
                        animationData.AddClip(animation, animation.name);
                    }
                }
            }
            else
            {
                string fileName = "NpcMotion_" + boneId;
                // The clips are copied by name from the NPC motion object onto the model, and that
                // object is destroyed afterwards.
                GameObject animationObject = (GameObject)Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, fileName, CacheObjectFlag.GameObject, cacheLayer, false, CacheObjectManager.CacheType.FewSeconds);

                if (animationObject == null)
                {
                    continue;
                }

                Animation animationObj = animationObject.GetComponent<Animation>();

                foreach (AnimationState animation in animationObj)
                {
                    if (animation == null)
                    {
                        continue;
                    }
                    else if (!animationData.GetClip(animation.name))
                    {
                        AnimationClip clip = animationObject.GetComponent<Animation>().GetClip(animation.name);

                        if (clip != null)
                        {
                            animationData.AddClip(clip, animation.name);
                        }
                    }
                }

                Destroy(animationObject.gameObject);
            }
        }

        model.name = gameObject.name;

        // Stored under this object's name with the Manual type and the "OnField" tag. If a model
        // for that name was cached first, it is kept and this one is destroyed 1 second later.
        if (!Singleton<ResourceManager>.Instance.ContainsCache(gameObject.name))
        {
            Singleton<ResourceManager>.Instance.AddCache(model, gameObject.name, CacheObjectFlag.Cloneable, CacheObjectManager.CacheType.Manual, "OnField");
        }
        else
        {
            Destroy(model, 1);
        }

        if (callBack != null)
        {
            // The callback receives the object that GetCacheObject returns for this name, placed
            // at this object's position and rotation, rather than model itself.
            GameObject backModel = Singleton<ResourceManager>.Instance.GetCacheObject(gameObject.name) as GameObject;
            backModel.transform.position = transform.position;
            backModel.transform.rotation = transform.rotation;
            backModel.name = gameObject.name;
            callBack(backModel);
        }

        if (isDestroyThisObject)
        {
            Destroy(gameObject, 1);
        }
    }
}
