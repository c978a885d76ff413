/*
 * Manages three kinds of pet: the local player's own pet, a single preview pet for the UI, and the
 * pets of other players. Start finds the player, registers for scene changes, and begins loading
 * the pet master data; IsPetInitialized turns true once that load has finished. Each kind of pet
 * is made the same way. LoadPetResources caches a model template, a clone is taken from the cache
 * and placed, and then an action manager, floor light map, shadow and material tints are added.
 * Every frame, Update re-reads the graphics options and switches the own pet between follow and
 * symbol AI by distance. Other players are kept in otherPlayerDataList, and their pet objects in
 * otherPetList, both keyed by the same player id.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Toram.Common.Field;
using Toram.Common.Operations.Main.Pet;
using Toram.Common.Pets;
using Toram.Common;
using Toram.Common.Operations.Main;

// ペットMob管理クラス
public class PetMobManager : TargetableListManagerBase<PetMobManager>, ISceneChangeManager
{
	/// <summary>
	/// A countdown timer. It runs only between Start and the frame it reaches zero.
	/// </summary>
	private class ActiveTimer
	{
    	public ActiveTimer()
		{
		}

		public float ActiveTime { get; private set; }

		public bool IsStart { get; private set; }

		/// <summary>
		/// Subtracts the frame time while running. It returns true on exactly one frame, when the
		/// time reaches zero, then clamps the time to 0 and stops. For example, after Reset(10f)
		/// and Start, it returns true once about 10 seconds later and false after that until Start
		/// is called again.
		/// </summary>
		public bool Update()
		{
			if(!IsStart) return false;

			ActiveTime -= Time.deltaTime;

			if(ActiveTime <= 0f)
			{
				ActiveTime = 0f;
				IsStart = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reset also stops the timer, so Start must be called after it for the countdown to run.
		/// </summary>
		public void Reset(float time)
		{
			IsStart = false;
			ActiveTime = time;
		}

		public void Start()
		{
			IsStart = true;
		}
	}

	private ActiveTimer m_ActiveTimer = new ActiveTimer();
	private Transform m_PlayerTransform;
	private PetMobStatusManager m_PetMobStatusManager = new PetMobStatusManager();
	/// <summary>
	/// Keyed by OtherPlayerId. SetOtherPlayer adds entries and RemoveOtherPlayer removes them. The
	/// other-pet methods look up players here by PetData.AvatarUuid, so those two ids must match.
	/// </summary>
	public System.Collections.Generic.Dictionary<int, OtherPlayer> otherPlayerDataList = new Dictionary<int, OtherPlayer>();
	private PlayerDataManager m_PlayerDataManager;
	private PetMobActionManager m_PetActionManager;
	/// <summary>
	/// 0 means no pet is out. ShowPet sets the id before its model loads, and SetPetObject checks
	/// it again after the load.
	/// </summary>
	private int m_CurrentPetId = 0;
	private bool m_IsPetInitialized = false;
	/// <summary>
	/// While true, Update returns before changing the AI or the layer of the own pet.
	/// </summary>
	private bool m_IsActionLock	= false;
	/// <summary>
	/// Remembers which AI was last set, so SetPetAI is called only when the distance check changes
	/// sides.
	/// </summary>
	private bool m_IsFollowState = false;
	private GameObject m_PetObject;
	
	private PetMobActionManager m_PreviewPetActionManager;
	private GameObject m_PreviewPetObject;
	/// <summary>
	/// Holds the model id (petMobId), not the pet id, and ShowPetPreview compares against that.
	/// </summary>
	private int m_PreviewPetId = 0;
	
	public MobModelCacheManager ModelCacheManager{ get; private set; }
	private OptionsGraphics optionsGraphics;
	/// <summary>
	/// Both render flags are rewritten every frame by checkOtherPlayerPetRender from the graphics
	/// options.
	/// </summary>
	public bool otherPlayerPetRenderEnabled;
	public bool playerPetRenderEnabled;

	#region Property
	public PetMobStatusManager PetStatusManager
	{
		get { return m_PetMobStatusManager; }
	}
	
	// 現在のペットマスターの位置を取得
	public Vector3 PetMasterPosition
	{
		// Returns the origin when no player transform has been found.
		get	{ return m_PlayerTransform != null ? m_PlayerTransform.position : Vector3.zero; }
	}

	public int CurrentPetId
	{
		get{ return m_CurrentPetId; }
	}

	public bool IsPetInitialized
	{
		get{ return m_IsPetInitialized; }
	}
	#endregion



	private void Start()
	{
		m_PetObject = null;
		Singleton<GameManager>.Instance.AddSceneChangeManager(this);

		var player = PlayerDataManager.FindPlayer();
		m_PlayerTransform = player.transform;
		m_PlayerDataManager = player.GetComponent<PlayerDataManager>();
		ModelCacheManager = new MobModelCacheManager(Singleton<ResourceManager>.Instance);

		// The coroutine runs until its first yield and then continues over later frames, so the
		// pet data is not ready when Start returns.
		StartCoroutine (Initialize ());

		m_ActiveTimer.Reset(10f);

		// 共有化
		o_PetMobStatusManager = m_PetMobStatusManager;

		// optionsGraphics must be assigned before checkOtherPlayerPetRender runs, because that
		// method reads it. Unity runs Start before the first Update, which also calls it.
		optionsGraphics = Singleton<OptionManager>.Instance.OptionsGraphics;
		checkOtherPlayerPetRender();
	}

	private void Update()
	{
		// The flags are refreshed before the early returns, so they stay current even outside a
		// field or with no pet out.
		checkOtherPlayerPetRender();

		if(!Singleton<GameManager>.Instance.IsFieldEntered) return;
		if(m_PetObject == null) return;
		if(m_IsActionLock) return;

		// This compares squared distance, so 65 is about 8.06 units. A pet 9 units away gives 81,
		// which switches to follow AI. At 8 units it gives 64, which switches back to symbol AI.
		var distance = (PetMasterPosition - m_PetObject.transform.position).sqrMagnitude;
		if(distance >= 65f)
		{
			if(!m_IsFollowState)
			{
				m_PetActionManager.SetPetAI<PetMobFollowAI>();
				m_IsFollowState = true;
			}
		}
		else
		{
			if(m_IsFollowState)
			{
				m_PetActionManager.SetPetAI<PetMobSymbolAI>();
				m_IsFollowState = false;
			}
		}
		// The layer is set every frame, so a change to the own-pet option takes effect at once.
		// ClippingLayer is used to hide the pet.
		if(playerPetRenderEnabled)
		{
			LayerChecker.SetLayer(m_PetObject, "Player");
		}
		else
		{
			LayerChecker.SetLayer(m_PetObject, "ClippingLayer");
		}
	}

	/// <summary>
	/// Loads the model, clones it from the cache, and places it behind the player. It stops if
	/// another ShowPet or DestroyPet has changed m_CurrentPetId in the meantime.
	/// </summary>
	private IEnumerator SetPetObject(PetData petData)
	{
		bool isSuccess = false;
		yield return StartCoroutine(LoadPetResources(petData.Model, (x) => isSuccess = x));
		// A pet dismissed or replaced while its model loaded is not placed.
		if(m_CurrentPetId != petData.Id) yield break;

		if(playerPetRenderEnabled)
		{
			m_PetObject = Singleton<ResourceManager>.Instance.GetCacheObject("mob_" + petData.Model, LayerMask.NameToLayer("Player")) as GameObject;
		}
		else
		{
			m_PetObject = Singleton<ResourceManager>.Instance.GetCacheObject("mob_" + petData.Model, LayerMask.NameToLayer("ClippingLayer")) as GameObject;
		}
		if(m_PetObject == null)
		{
			DebugLog.LogError("=== Pet object is not existed. ===");
			yield break;
		}

		m_PetObject.SetActive(true);
		
		m_PetObject.name = "Pet_" + petData.Id;
		// Places the pet 2 units behind the player, facing the same way.
		m_PetObject.transform.localPosition = m_PlayerTransform.localPosition - m_PlayerTransform.forward * 2f;
		m_PetObject.transform.localRotation = m_PlayerTransform.localRotation;
		// The stored scale is a percentage. For example, 150 gives a uniform scale of 1.5.
		m_PetObject.transform.localScale = Vector3.one * (float)m_PetMobStatusManager.GetScale(petData.Id) / 100;
		
		InitializePetStatus(petData.Id);
	}
	
	
	/// <summary>
	/// Adds the runtime components to the own pet and applies its tints. It starts with symbol AI,
	/// and Update switches the AI afterwards.
	/// </summary>
	private void InitializePetStatus(int petId)
	{
		if(m_PetObject == null) return;

		m_PetActionManager = m_PetObject.AddComponent<PetMobActionManager>();
		m_PetActionManager.SetPetAI<PetMobSymbolAI>();

		var floorLightMap = m_PetObject.AddComponent<FloorLightMap>();
		var move = m_PetObject.GetComponent<CharacterMove>();
		
		// The FloorLightMap is always added, but it is only initialized when the model has a
		// CharacterMove to give it a field ray.
		if(move != null)
		{
			var renderList = new List<SkinnedMeshRenderer>(m_PetObject.GetComponentsInChildren<SkinnedMeshRenderer>());
			floorLightMap.Initialize(move.FieldRay, renderList);
		}

		// The shadow child is found by name, and FieldCharacterShadow is added only if it is not
		// there already, so the component never ends up duplicated.
		var shadow = m_PetObject.GetComponentsInChildren<Transform>().FirstOrDefault(x => x.name == "Shadow");
		if(shadow != null)
		{
			if(shadow.GetComponent<FieldCharacterShadow>() == null)
			{
				// PCプレイヤーは距離に応じて表示を消す
				shadow.gameObject.AddComponent<FieldCharacterShadow>();
			}
		}


		// 色を反映
		int color1 = m_PetMobStatusManager.GetColor1(petId);
		int color2 = m_PetMobStatusManager.GetColor2(petId);
		int color3 = m_PetMobStatusManager.GetColor3(petId);

		// A colour value of 0 keeps the material's own colour. Only non-zero channels are written.
		// For example, color1 = 0 and color2 = 0xFF0000 set only _GColor.
		if(color1 != 0 || color2 != 0 || color3 != 0)
		{
			Color32 red = Color.white;
			Color32 blue = Color.white;
			Color32 green = Color.white;
		
			if(color1 != 0) red = MathUtil.Int32RGBToColor32(color1);
			if(color2 != 0) green = MathUtil.Int32RGBToColor32(color2);
			if(color3 != 0) blue = MathUtil.Int32RGBToColor32(color3);
		
			var skins = m_PetObject.GetComponentsInChildren<SkinnedMeshRenderer>();

			if(skins != null)
			{
				foreach(var skin in skins)
				{
					if(skin == null) continue;

					// In Unity, reading renderer.materials gives that renderer its own material
					// instances, so the tint does not change the shared materials.
					foreach(var mobMaterial in skin.materials)
					{
						if(mobMaterial == null) continue;

						if(color1 != 0) mobMaterial.SetColor("_RColor", red);
						if(color2 != 0) mobMaterial.SetColor("_GColor", green);
						if(color3 != 0) mobMaterial.SetColor("_BColor", blue);
					}
				}
			}
		}
	}


	/// <summary>
	/// Shows a loading model under loadParent while the model loads, then puts the preview clone
	/// under parent on the UI3DCamera layer.
	/// </summary>
	private IEnumerator SetPreviewPetObject(int petId, int petMobId, Vector3 position, Quaternion rotation, Transform parent, Transform loadParent)
	{
		bool isSuccess = false;
		var loadObject = UILoadingBar.GetLoadingModel(loadParent, true);
		yield return StartCoroutine(LoadPetResources(petMobId, (x) => isSuccess = x));
		
		// The loading indicator is removed whether or not the load succeeded.
		if(loadObject != null)
		{
			Destroy(loadObject.gameObject);
		}
		
		m_PreviewPetObject = Singleton<ResourceManager>.Instance.GetCacheObject("mob_" + petMobId, LayerMask.NameToLayer("UI3DCamera")) as GameObject;

		if(m_PreviewPetObject == null)
		{
			DebugLog.LogError("=== Pet object is not existed. ===");
			yield break;
		}
		// The id is recorded only after a clone is found. After a failure it keeps its old value,
		// so asking again for the same model retries.
		m_PreviewPetId = petMobId;
		m_PreviewPetObject.SetActive(true);
		
		// The name uses integer division, so petId 1234 gives "Pet_Preview_12".
		m_PreviewPetObject.name = "Pet_Preview_" + petId / 100;
		m_PreviewPetObject.transform.parent = parent;

		var newPos = position;
		// The height is forced to 0 in the parent's space. The rotation is applied in world space,
		// not local space.
		newPos.y = 0.0f;
		m_PreviewPetObject.transform.localPosition = newPos;
		m_PreviewPetObject.transform.rotation = rotation;
		// The model comes from petMobId, but scale and colours are looked up by petId.
		m_PreviewPetObject.transform.localScale = Vector3.one * (float)m_PetMobStatusManager.GetScale(petId) / 100;
		
		var shadow = m_PreviewPetObject.GetComponentsInChildren<Transform>().FirstOrDefault(x => x.name == "Shadow");
		if(shadow != null)
		{
			if(shadow.GetComponent<MobPetPreviewShadow>() == null)
			{
				shadow.gameObject.AddComponent<MobPetPreviewShadow>();
			}
		}
		
		m_PreviewPetActionManager = m_PreviewPetObject.AddComponent<PetMobActionManager>();
		m_PreviewPetActionManager.SetPetAI<PetMobPreviewSymbolAI>();


		int color1 = m_PetMobStatusManager.GetColor1(petId);
		int color2 = m_PetMobStatusManager.GetColor2(petId);
		int color3 = m_PetMobStatusManager.GetColor3(petId);

		if(color1 != 0 || color2 != 0 || color3 != 0)
		{
			Color32 red = Color.white;
			Color32 blue = Color.white;
			Color32 green = Color.white;
		
			if(color1 != 0) red = MathUtil.Int32RGBToColor32(color1);
			if(color2 != 0) green = MathUtil.Int32RGBToColor32(color2);
			if(color3 != 0) blue = MathUtil.Int32RGBToColor32(color3);
		
			var skins = m_PreviewPetObject.GetComponentsInChildren<SkinnedMeshRenderer>();

			if(skins != null)
			{
				foreach(var skin in skins)
				{
					if(skin == null) continue;

					foreach(var mobMaterial in skin.materials)
					{
						if(mobMaterial == null) continue;

						if(color1 != 0) mobMaterial.SetColor("_RColor", red);
						if(color2 != 0) mobMaterial.SetColor("_GColor", green);
						if(color3 != 0) mobMaterial.SetColor("_BColor", blue);
					}
				}
			}
		}
	}

	/// <summary>
	/// Loads a mob model bundle and its motion bundle, copies the motion clips into the model's
	/// Animation, and caches the hidden model as a cloneable template under "mob_&lt;modelId&gt;".
	/// Callers then clone it with GetCacheObject. The result callback is called exactly once on
	/// each path.
	/// </summary>
	private IEnumerator LoadPetResources(int modelId, Action<bool> result)
	{
		GameObject petModel = null;
		string assetPath = "Mob/MobModel/Mob_" + modelId.ToString();
		string filePath = "mob_" + modelId.ToString();

		bool success = true;
		// A cached model is not loaded again, and it reports success.
		if(!Singleton<ResourceManager>.Instance.ContainsCache(filePath))
		{
			yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(
				assetPath,
				AssetBundleManager.AssetReleaseType.FewSeconds, (x) => success = x));

			if(!success)
			{
				DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした");
				result(false);
				yield break;
			}

			petModel = Singleton<ResourceManager>.Instance.GetAssetObject(
				assetPath,
				filePath,
				CacheObjectFlag.Cloneable,
				false,
				CacheObjectManager.CacheType.FewSeconds) as GameObject;


			// Motion bundles are shared per hundred model ids. For example, model 12345 uses
			// MobMotion_123.
			assetPath = "Mob/MobMotion/MobMotion_" + modelId / 100;
			yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(
				assetPath,
				AssetBundleManager.AssetReleaseType.FewSeconds, (x) => success = x));

			if(!success)
			{
				DebugLog.LogWarning("[DownLoad]" + assetPath + "を取得できませんでした　");
				result(false);
				yield break;
			}

			var motion = Singleton<ResourceManager>.Instance.GetAssetObject(
				assetPath,
				"MobMotion_" + modelId / 100,
				CacheObjectFlag.None,
				false,
				CacheObjectManager.CacheType.FewSeconds) as GameObject;

			var animation = motion.GetComponent<Animation>();
			
			// If the motion object has no Animation, no clips are added and the model is still
			// cached.
			if(animation != null)
			{
				var petAnimation = petModel.GetComponent<Animation>();
				foreach (AnimationState state in animation)
				{
					petAnimation.AddClip(state.clip, state.name);
				}
			}
			// The template stays inactive, and callers activate their clones with SetActive(true).
			petModel.SetActive(false);

			// Cached with the Manual type, so the template stays until it is released explicitly
			// rather than after a few seconds.
			ModelCacheManager.AddCache(petModel, filePath, CacheObjectFlag.Destroyable | CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, CacheObjectManager.CacheType.Manual, "Pet");
		}

		result(success);
	}

	/// <summary>
	/// IsPetInitialized becomes true after the load finishes, even if the bundle or its text assets
	/// failed to load.
	/// </summary>
	public IEnumerator Initialize()
	{
		yield return StartCoroutine(InitializePetLocalizeData());

		m_IsPetInitialized = true;

		yield break;
	}


	// ペットの管理データを初期化する
	// アセットバンドルからロードする部分が入ってるので、ローカライズ言語が入ってから
	public IEnumerator InitializePetLocalizeData()
	{
		string localizeCode = Singleton<LocalizeManager>.Instance.GetLocalizeCode();

		bool success = false;

		// Both the status master (PetInfo) and the map data (PetMapInfo) are read from the one
		// bundle "Pet/PetInfo".
		string assetPath = "Pet/PetInfo";
		string filePath = "PetInfo";
		string strPetMapFilePath = "PetMapInfo";
		yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(
			assetPath,
			AssetBundleManager.AssetReleaseType.FewSeconds, (x) => success = x));
	
		// If the bundle fails to load, neither table is built and nothing is logged.
		if(success)
		{
			var textAsset = Singleton<ResourceManager>.Instance.GetAssetObject(
				assetPath,
				filePath,
				CacheObjectFlag.Destroyable,
				false,
				CacheObjectManager.CacheType.FewSeconds) as TextAsset;

			if(textAsset != null)
			{
				m_PetMobStatusManager.CreateStatusMaster(textAsset.bytes);
			}
			else
			{
				DebugLog.Log("Pet data get failure!!!");
			}

			var textAssetMap = Singleton<ResourceManager>.Instance.GetAssetObject(
				assetPath,
				strPetMapFilePath,
				CacheObjectFlag.Destroyable,
				false,
				CacheObjectManager.CacheType.FewSeconds) as TextAsset;

			// The map data is built independently of the master, so one can load while the other
			// fails.
			if(textAssetMap != null)
			{
				m_PetMobStatusManager.CreateStatusMapData(textAssetMap.bytes);
			}
			else
			{
				DebugLog.Log("Pet data get failure!!!");
			}
		}
	}


	// ペットのモデルを読み込む
	public IEnumerator InitializePetModel(List<int> petIdList)
	{
		bool isSuccess = false;
		foreach(var id in petIdList)
		{
			yield return StartCoroutine(LoadPetResources(id, (x) => isSuccess = x));

			if(!isSuccess)break;
		}
		yield break;
	}
	
	// ペットを動かしたい時に
	public void ShowPet(PetData petData)
	{
		// Showing the same pet twice does nothing. DestroyPet resets the id to 0 so the same pet
		// can be shown again.
		if(m_CurrentPetId == petData.Id) return;
		m_CurrentPetId = petData.Id;
		// The load runs over later frames, and m_PetObject keeps its old value until SetPetObject
		// assigns the new clone.
		StartCoroutine(SetPetObject(petData));
	}

	// ペットを消したい時に
	public void DestroyPet()
	{
		// Resetting the id to 0 also makes an in-progress SetPetObject for the old pet stop after
		// its load.
		if(m_PetObject != null)
		{
            Destroy(m_PetObject);
			m_PetObject = null;
		}
		m_CurrentPetId = 0;
	}

	// ペットのプレビューを表示したい時に
	public void ShowPetPreview(int petId, int petMobId, Vector3 position, Quaternion rotation, Transform parent, Transform loadParent)
	{
		// The check uses the model id only. The same model with a different petId (and so
		// different colours) is not rebuilt until DestroyPetPreview has run.
		if(m_PreviewPetId == petMobId) return;
		StartCoroutine(SetPreviewPetObject(petId, petMobId, position, rotation, parent, loadParent));
	}

	/// <summary>
	/// Same as ShowPetPreview, but the caller can yield on it to wait until the preview is placed.
	/// </summary>
	public IEnumerator ShowPetPreviewIEnumerator(int petId, int petMobId, Vector3 position, Quaternion rotation, Transform parent, Transform loadParent)
	{
		if(m_PreviewPetId == petMobId) yield break;
		yield return StartCoroutine(SetPreviewPetObject(petId, petMobId, position, rotation, parent, loadParent));
	}

	// ペットのプレビューを消したい時に
	public void DestroyPetPreview()
	{
		if(m_PreviewPetObject != null)
		{
            Destroy(m_PreviewPetObject);
			m_PreviewPetObject = null;
			m_PreviewPetActionManager = null;
		}
		// Clearing the id lets the same model be previewed again.
		m_PreviewPetId = 0;
	}

	// 現在出ているペットの基本タイプを調べる
	public int GetCurrentPetBaseType()
	{
		return m_PetMobStatusManager.GetBaseType(m_CurrentPetId);
	}

	// 現在出ているペットのクリスタマップタイプを調べる
	public List<int> GetCurrentPetCristamap()
	{
		// The crista map list is keyed by the pet's base type, not by its id.
		int baseType = GetCurrentPetBaseType();
		return m_PetMobStatusManager.GetPetCristaMapList(baseType);
	}

	// 現在出ているペットの移動速度を調べる
	public float GetCurrentPetMoveSpeed()
	{
		return m_PetMobStatusManager.GetMoveSpeed(m_CurrentPetId);
	}

	public void OnPetRemoved(RemovePetResponse responseObject)
    {
        Singleton<UIPetListManager>.Instance.OnPetDelItemResponse(responseObject.RewardData, responseObject.PetIndex);
    }

	/// <summary>
	/// Only the first registration of an id takes effect. A repeated id is ignored, so its pet
	/// setup runs once. The pet is set up here only if the player has a non-zero PetId and already
	/// carries an OtherPet, with its model read from the status master.
	/// </summary>
	public void SetOtherPlayer(OtherPlayer otherPlayer)
	{
		if(!otherPlayerDataList.ContainsKey(otherPlayer.OtherPlayerId))
		{
			DebugLog.Log("otherPlayer.transform.name=="+otherPlayer.transform.name);
			otherPlayerDataList.Add(otherPlayer.OtherPlayerId, otherPlayer);

			if(otherPlayer.PetId != 0 && otherPlayer.transform.GetComponent<OtherPet>() != null)
			{
				var otherPet = otherPlayer.transform.GetComponent<OtherPet>();
				otherPet.Initialize(otherPlayer.PetId, TargetableListManagerBase<PetMobManager>.Instance.PetStatusManager.GetModel(otherPlayer.PetId), otherPlayer);
				otherPet.SetOtherPlayerPetMob();
			}
		}
	}

	/// <summary>
	/// Removes the player and destroys that player's pet object through its OtherPetMobManager.
	/// Pets of unregistered ids are left alone.
	/// </summary>
	public void RemoveOtherPlayer(int otherPlayerId)
	{
		if(otherPlayerDataList.ContainsKey(otherPlayerId))
		{
			otherPlayerDataList.Remove(otherPlayerId);
			if(otherPetList.ContainsKey(otherPlayerId)){
				otherPetList[otherPlayerId].GetComponent<OtherPetMobManager>().destroy();
				otherPetList.Remove(otherPlayerId);
			}
		}
	}

	/// <summary>
	/// Replaces the pet of a registered player. Any earlier pet is destroyed and unlisted first, so
	/// the later otherPetList.Add does not hit a duplicate key. OtherPet is added if it is missing,
	/// and unregistered players are ignored.
	/// </summary>
	public void addOtherPlayerPet(PetData petData)
	{
		if(otherPlayerDataList.ContainsKey(petData.AvatarUuid))
		{
			if(otherPetList.ContainsKey(petData.AvatarUuid)){
				otherPetList[petData.AvatarUuid].GetComponent<OtherPetMobManager>().destroy();
				otherPetList.Remove(petData.AvatarUuid);
			}
			if(otherPlayerDataList[petData.AvatarUuid].transform.GetComponent<OtherPet>() == null)
			{
				otherPlayerDataList[petData.AvatarUuid].transform.gameObject.AddComponent<OtherPet>();
			}
			OtherPet otherPet = otherPlayerDataList[petData.AvatarUuid].transform.GetComponent<OtherPet>();
			otherPet.Initialize(petData.Id, petData.Model, otherPlayerDataList[petData.AvatarUuid]);
			otherPet.SetOtherPlayerPetMob();
		}

	}

	/// <summary>
	/// Destroys the listed pet of a registered player but keeps the player entry.
	/// </summary>
	public void removeOtherPlayerPet(PetData petData)
	{
		if(otherPlayerDataList.ContainsKey(petData.AvatarUuid))
		{
			if(otherPetList.ContainsKey(petData.AvatarUuid)){
				otherPetList[petData.AvatarUuid].GetComponent<OtherPetMobManager>().destroy();
				otherPetList.Remove(petData.AvatarUuid);
			}
		}
	}




    /// <summary>
    /// These fields are shared by all other players' pets. Each SetOtherPlayerPetObject call
    /// overwrites o_PlayerTransform and o_PetActionManager, so they hold the most recent pet's
    /// values.
    /// </summary>
    private Transform		o_PlayerTransform;
	private PetMobStatusManager o_PetMobStatusManager = new PetMobStatusManager();
	private OtherPetMobActionManager o_PetActionManager;
	private ActiveTimer o_ActiveTimer = new ActiveTimer();

	/// <summary>
	/// Keyed by OtherPlayerId and filled at the end of InitializeOtherPlayerPetStatus.
	/// </summary>
	public Dictionary<int, GameObject> otherPetList = new Dictionary<int, GameObject>();


	/// <summary>
	/// Reads the view level as bit flags: Pet controls other players' pets and Mypet controls the
	/// own pet. For example, a level with Pet set but not Mypet gives true and false.
	/// </summary>
	public void checkOtherPlayerPetRender(){
		OptionsGraphics.OtherPlayerViewFlag rule = optionsGraphics.OtherPlayerViewLevel;
		if((rule & OptionsGraphics.OtherPlayerViewFlag.Pet) != 0)
		{
			otherPlayerPetRenderEnabled = true;
		}
		else
		{
			otherPlayerPetRenderEnabled = false;
		}
		if((rule & OptionsGraphics.OtherPlayerViewFlag.Mypet) != 0)
		{
			playerPetRenderEnabled = true;
		}
		else
		{
			playerPetRenderEnabled = false;
		}
	}







	/// <summary>
	/// Loads and places another player's pet behind that player. In a DuelCourtRoom the pet goes on
	/// ClippingLayer, and elsewhere on the OtherPlayer layer.
	/// </summary>
	public IEnumerator SetOtherPlayerPetObject(int otherPlayerPetId, int otherPlayerPetMobId, OtherPlayer target)
	{
		GameObject o_PetObject = null;
		bool isSuccess = false;
		yield return StartCoroutine(LoadPetResources(otherPlayerPetMobId, (x) => isSuccess = x));
		if(Singleton<FieldManager>.Instance.RoomType == FieldRoomType.DuelCourtRoom){
			o_PetObject = Singleton<ResourceManager>.Instance.GetCacheObject("mob_" + otherPlayerPetMobId, LayerMask.NameToLayer("ClippingLayer")) as GameObject;
		}else{
			o_PetObject = Singleton<ResourceManager>.Instance.GetCacheObject("mob_" + otherPlayerPetMobId, LayerMask.NameToLayer("OtherPlayer")) as GameObject;
		}

		// The target transform is stored only after the load, so positioning uses where the player
		// is at that point.
		o_PlayerTransform = target.transform;


		if(o_PetObject == null)
		{
			DebugLog.LogError("=== Pet object is not existed. ===");
			yield break;
		}

		o_PetObject.SetActive(true);
		
		o_PetObject.name = "OtherPet_" + otherPlayerPetId;
		o_PetObject.transform.localPosition = o_PlayerTransform.localPosition - o_PlayerTransform.forward * 2f;
		o_PetObject.transform.localRotation = o_PlayerTransform.localRotation;
		// The scale is read from o_PetMobStatusManager, which Start points at the same manager as
		// m_PetMobStatusManager.
		o_PetObject.transform.localScale = Vector3.one * (float)o_PetMobStatusManager.GetScale(otherPlayerPetId) / 100;
		
		InitializeOtherPlayerPetStatus(otherPlayerPetMobId, otherPlayerPetId, target, o_PetObject);
		
	}
	
	/// <summary>
	/// Does the same as InitializePetStatus, but with OtherPetMobActionManager. It also adds an
	/// OtherPetMobManager aimed at the target. target.OtherPlayerId must not already be in
	/// otherPetList, because Dictionary.Add throws on a duplicate key.
	/// </summary>
	private void InitializeOtherPlayerPetStatus(int otherPlayerPetMobId, int otherPlayerPetId, OtherPlayer target, GameObject o_PetObject)
	{
		if(o_PetObject == null) return;

		o_PetActionManager = o_PetObject.AddComponent<OtherPetMobActionManager>();
		o_PetActionManager.SetPetAI<OtherPetMobSymbolAI>();

		var floorLightMap = o_PetObject.AddComponent<FloorLightMap>();
		var move = o_PetObject.GetComponent<CharacterMove>();
		
		if(move != null)
		{
			var renderList = new List<SkinnedMeshRenderer>(o_PetObject.GetComponentsInChildren<SkinnedMeshRenderer>());
			floorLightMap.Initialize(move.FieldRay, renderList);
		}


		var shadow = o_PetObject.GetComponentsInChildren<Transform>().FirstOrDefault(x => x.name == "Shadow");
		if(shadow != null)
		{
			if(shadow.GetComponent<FieldCharacterShadow>() == null)
			{
				// PCプレイヤーは距離に応じて表示を消す
				shadow.gameObject.AddComponent<FieldCharacterShadow>();
			}
		}




		// 色を反映
		int color1 = o_PetMobStatusManager.GetColor1(otherPlayerPetId);
		int color2 = o_PetMobStatusManager.GetColor2(otherPlayerPetId);
		int color3 = o_PetMobStatusManager.GetColor3(otherPlayerPetId);

		if(color1 != 0 || color2 != 0 || color3 != 0)
		{
			Color32 red = Color.white;
			Color32 blue = Color.white;
			Color32 green = Color.white;
		
			if(color1 != 0) red = MathUtil.Int32RGBToColor32(color1);
			if(color2 != 0) green = MathUtil.Int32RGBToColor32(color2);
			if(color3 != 0) blue = MathUtil.Int32RGBToColor32(color3);
		
			var skins = o_PetObject.GetComponentsInChildren<SkinnedMeshRenderer>();

			if(skins != null)
			{
				foreach(var skin in skins)
				{
					if(skin == null) continue;

					foreach(var mobMaterial in skin.materials)
					{
						if(mobMaterial == null) continue;

						if(color1 != 0) mobMaterial.SetColor("_RColor", red);
						if(color2 != 0) mobMaterial.SetColor("_GColor", green);
						if(color3 != 0) mobMaterial.SetColor("_BColor", blue);
					}
				}
			}
		}
		// The OtherPetMobManager added here is what RemoveOtherPlayer and the other-pet methods
		// call destroy on.
		var otherPetMobManager = o_PetObject.AddComponent<OtherPetMobManager>();
		
		otherPetMobManager.SetTarget(target, otherPlayerPetId);
		otherPetList.Add(target.OtherPlayerId, o_PetObject);

	}




	/// <summary>
	/// On entering a scene, moves an existing own pet back behind the player with the player's
	/// rotation.
	/// </summary>
	public void OnEnter()
	{
		if(m_PetObject != null)
		{
			m_PetObject.transform.localPosition = m_PlayerTransform.localPosition - m_PlayerTransform.forward * 2f;
			m_PetObject.transform.localRotation = m_PlayerTransform.localRotation;
        }
    }

    /// <summary>
    /// Nothing is done on leaving a scene, so the pet objects stay as they are.
    /// </summary>
    public void OnLeave()
	{
        
    }
}
