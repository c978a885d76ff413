/*
 * Loads another player's pet model and spawns it next to its owner, then fits it out with AI,
 * lighting, a shadow, custom colors and a manager. Initialize stores the pet id, the mob id and
 * the owner, and it must run before SetOtherPlayerPetMob, which reads those fields when it starts
 * the spawn coroutine. SetOtherPlayerPetObject first waits for LoadPetResources to put the model
 * and its motions into the cache. It then takes an instance of the model, places and scales it
 * next to the owner, and passes it to InitializeOtherPlayerPetStatus for the remaining setup.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
/*
* @file			OtherPet.cs
* @brief		他プレイヤーペットの動作
* @date			2016.7
*/

public class OtherPet : MonoBehaviour
{
    /// <summary>
    /// Set by Initialize; the mob id picks the "mob_" cache key and the model and motion asset
    /// paths.
    /// </summary>
    private int otherPetId;
    private int otherPetMobId;

    private OtherPlayer otherPlayer;

	//! 　他プレイヤーのペットのAI出力ヘルパー
	private OtherPetMobActionManager o_PetActionManager;
	//! ペットオブジェクト
	private GameObject o_PetObject;
	//! 主人オブジェトのポジション
	private Transform o_PlayerTransform;
    //! クローンモブモデルキャッシュマネージャ
    public MobModelCacheManager ModelCacheManager { get; private set; }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(int petId, int petMobId, OtherPlayer otherPlayer)
    {
        otherPetId = petId;
        otherPetMobId = petMobId;
        this.otherPlayer = otherPlayer;
    }
    
	void Start() {
	}

    public void SetOtherPlayerPetMob()
    {
        // The cache manager has to exist before the coroutine starts, because LoadPetResources
        // adds the loaded model to it.
        ModelCacheManager = new MobModelCacheManager(Singleton<ResourceManager>.Instance);
        StartCoroutine(SetOtherPlayerPetObject(otherPetId, otherPetMobId, otherPlayer));
    }

	public IEnumerator SetOtherPlayerPetObject(int otherPlayerPetId, int otherPlayerPetMobId, OtherPlayer target)
	{
		
		

		bool		isSuccess = false;
		// Resumes only after LoadPetResources has finished both bundle loads or returned early.
		yield return StartCoroutine(LoadPetResources(otherPlayerPetMobId, (x) => isSuccess = x));

        // モデルの設置を行う
        if (Singleton<FieldManager>.Instance.RoomType == Toram.Common.Field.FieldRoomType.IndividualRoom)
        {
            // In an individual room the instance goes on the clipping layer, otherwise on the
            // other-player layer; the "mob_" key is the one LoadPetResources checks.
            o_PetObject = Singleton<ResourceManager>.Instance.GetCacheObject("mob_" + otherPlayerPetMobId,
               LayerMask.NameToLayer("ClippingLayer")) as GameObject;
        }
        else
        {
            o_PetObject = Singleton<ResourceManager>.Instance.GetCacheObject("mob_" + otherPlayerPetMobId,
                   LayerMask.NameToLayer("OtherPlayer")) as GameObject;
        }




        // The owner transform is read before the null check because the placement below depends on
        // it.
        o_PlayerTransform = target.transform;

        // With no instance, no AI, manager or registration is set up, and nothing else tracks the
        // pet.
        if (o_PetObject == null)
		{
			DebugLog.LogError("=== Pet object is not existed. ===");
			yield break;
		}

		o_PetObject.SetActive(true);
		o_PetObject.name = "OtherPet_" + otherPlayerPetId;
		// Places the pet 2 units behind the way the owner faces, with the same rotation; an owner
		// at the origin facing +z puts the pet at (0,0,-2).
		o_PetObject.transform.localPosition = o_PlayerTransform.localPosition - (o_PlayerTransform.forward * 2.0f);
		o_PetObject.transform.localRotation = o_PlayerTransform.localRotation;
        // The stored scale is a percentage: a value of 150 scales the pet uniformly to 1.5.
        o_PetObject.transform.localScale = Vector3.one * TargetableListManagerBase<PetMobManager>.Instance.PetStatusManager.GetScale(otherPlayerPetId) / 100f;

        InitializeOtherPlayerPetStatus(otherPlayerPetMobId, otherPlayerPetId, target, o_PetObject);

	}

	/// <summary>
	/// Adds the components that make the instance behave as a pet, and registers it with
	/// PetMobManager only if the owner is still listed.
	/// </summary>
	private void InitializeOtherPlayerPetStatus(int otherPlayerPetMobId, int otherPlayerPetId, OtherPlayer target, GameObject o_PetObject)
	{
		// Action用ヘルパークラスの生成
		if (o_PetObject == null)
		{
			return;
		}
		// RequireComponent on OtherPetMobActionManager makes Unity add a PetMobAnimation if the
		// model has none, before the AI looks one up.
		o_PetActionManager = o_PetObject.AddComponent<OtherPetMobActionManager>();

			// The pet starts with the wandering AI; OtherPetMobManager switches it to the follow
			// AI when the owner gets far away.
			o_PetActionManager.SetPetAI<OtherPetMobSymbolAI>();
	

		// 環境光をそわせる処理
		FloorLightMap lightMap = o_PetObject.AddComponent<FloorLightMap>();
		// Floor lighting is initialised only when the model carries a CharacterMove, because it
		// needs that component's field ray.
		CharacterMove characterMove = o_PetObject.GetComponent<CharacterMove>();
		if (characterMove != null)
		{
			List<SkinnedMeshRenderer> meshRendererList = new List<SkinnedMeshRenderer>(o_PetObject.GetComponentsInChildren<SkinnedMeshRenderer>());
			lightMap.Initialize(characterMove.FieldRay, meshRendererList);
		}


		// 影を付ける処理
		Transform objectShadow = o_PetObject.GetComponentsInChildren<Transform>().FirstOrDefault(x => x.name == "Shadow");
		// Adds a shadow component only to a child named exactly "Shadow", and only when that child
		// does not already have one.
		if (objectShadow != null && objectShadow.GetComponent<FieldCharacterShadow>() == null)
		{
			objectShadow.gameObject.AddComponent<FieldCharacterShadow>();
		}

		//カスタマイズを変更する処理
		int RChannel = TargetableListManagerBase<PetMobManager>.Instance.PetStatusManager.GetColor1(otherPlayerPetId);
		int GChannel = TargetableListManagerBase<PetMobManager>.Instance.PetStatusManager.GetColor2(otherPlayerPetId);
		int BChannel = TargetableListManagerBase<PetMobManager>.Instance.PetStatusManager.GetColor3(otherPlayerPetId);

		// When all three channels are 0, the model keeps its original materials untouched.
		if (RChannel != 0 || GChannel != 0 || BChannel != 0)
		{
			
			Color32 RChannelColor = Color.white;
			Color32 GChannelColor = Color.white;
			Color32 BChannelColor = Color.white;

			if (RChannel != 0)
			{
				RChannelColor = MathUtil.Int32RGBToColor32(RChannel);
			}

			if (GChannel != 0)
			{
				 GChannelColor = MathUtil.Int32RGBToColor32(GChannel);
			}
		
			if (BChannel != 0)
			{
				BChannelColor = MathUtil.Int32RGBToColor32(BChannel);
			}
			

			SkinnedMeshRenderer[] skinnedMeshRenderer = o_PetObject.GetComponentsInChildren<SkinnedMeshRenderer>();

			if (skinnedMeshRenderer != null)
			{
				foreach (SkinnedMeshRenderer mesh in skinnedMeshRenderer)
				{
					if (mesh == null)
					{
						continue;
					}
					// Renderer.materials returns this renderer's own material instances, so the
					// colors change this pet without touching shared materials.
					foreach (Material renderMaterial in mesh.materials)
					{
						if (renderMaterial == null)
						{
							continue;
						}

						// Only nonzero channels are written, so shader colors for unset channels
						// keep their material values.
						if (RChannel != 0)
						{
							renderMaterial.SetColor("_RColor", RChannelColor);
						}
						if (GChannel != 0)
						{
							renderMaterial.SetColor("_GColor", GChannelColor);
						}
						if (BChannel != 0)
						{
							renderMaterial.SetColor("_BColor", BChannelColor);
						}
					}
				}
			}
		}

		// ペットマスコットコントローラ追加
		OtherPetMobManager petMobManager = o_PetObject.AddComponent<OtherPetMobManager>();
        // The pet is registered only while the owner is still in otherPlayerDataList; otherwise it
        // destroys itself.
        if (TargetableListManagerBase<PetMobManager>.Instance.otherPlayerDataList.ContainsKey(target.OtherPlayerId))
        {
            TargetableListManagerBase<PetMobManager>.Instance.otherPetList.Add(target.OtherPlayerId, o_PetObject);
            petMobManager.SetTarget(target, otherPlayerPetId);
        }
        else
        {
            // The manager was added a moment ago and its Start has not run yet, so the pet is
            // destroyed at once without a fade.
            petMobManager.destroy();
        }
     
		
	}

	//! @brief	MobData取得(なければダウンロード、残り少なければ期限設定)
    private IEnumerator LoadPetResources(int modelId, Action<bool> result)
    {
        GameObject petModel = null;
        string assetPath = "Mob/MobModel/Mob_" + modelId;
        string filePath = "mob_" + modelId;
        bool success = false;

        // When the key is already cached, neither bundle is loaded.
        if (!Singleton<ResourceManager>.Instance.ContainsCache(filePath))
        {
            // モデルを取得
            yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => success = x));
            if (!success)
            {
                DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした");
                result(false);
                yield break;
            }
            petModel = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, filePath, CacheObjectFlag.Cloneable, false, CacheObjectManager.CacheType.FewSeconds) as GameObject;

            // モーションを取得
            assetPath = "Mob/MobMotion/MobMotion_" + (modelId / 100);
            yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(assetPath, AssetBundleManager.AssetReleaseType.FewSeconds, (x) => success = x));
            if (!success)
            {
                DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
                result(false);
                yield break;
            }
            GameObject motion = Singleton<ResourceManager>.Instance.GetAssetObject(assetPath, "MobMotion_" + (modelId / 100), CacheObjectFlag.None, false, CacheObjectManager.CacheType.FewSeconds) as GameObject;
            Animation animation = motion.GetComponent<Animation>();
            if (animation != null)
            {
                Animation petAnimation = petModel.GetComponent<Animation>();

                // Copies each clip from the motion asset onto the model's Animation under the same
                // name, so the model can play it by name.
                foreach (AnimationState state in animation)
                {
                    petAnimation.AddClip(state.clip, state.name);
                }
            }

            // The cached model stays inactive; SetOtherPlayerPetObject activates the instance it
            // takes out.
            petModel.SetActive(false);
            ModelCacheManager.AddCache(petModel, filePath, CacheObjectFlag.GameObject | CacheObjectFlag.Destroyable | CacheObjectFlag.Cloneable, CacheObjectManager.CacheType.Manual, "Pet");
        }
        result(success);
    }

}
