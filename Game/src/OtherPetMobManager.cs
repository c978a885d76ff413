/*
 * Keeps another player's pet with its owner and decides when the pet is shown. Start registers the
 * manager for scene changes, takes the shared status manager and starts a fade-in. Update does
 * nothing until SetTarget has supplied an owner. After that, each frame it picks the follow or
 * wandering AI by distance to the owner. It fades the pet out onto the clipping layer while the
 * owner is clipped, pet rendering is turned off, or the owner is fading, and fades it back in
 * after ten frames in which none of these hold. destroy removes the pet after a fade-out.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using System;
/*
* @file			OtherPetMobManager.cs
* @brief		他プレイヤーのペットモブ管理
* @date			2014.12
*/
//TargetableListManagerの氣SceneChangeManagerとして
public class OtherPetMobManager : MonoBehaviour, ISceneChangeManager
{


	//! 　他プレイヤーのペットのAI出力ヘルパー
	private OtherPetMobActionManager o_PetActionManager;
	/// <summary>
	/// Pet id set by SetTarget and used to look up move speed.
	/// </summary>
	private int o_CurrentPetId;
	/// <summary>
	/// Countdown that, once started, reports true on the single frame it reaches zero; Reset stops
	/// it and reloads the time.
	/// </summary>
	class ActiveTimer
	{
		// 滞在時間
		public float	ActiveTime		{ get; private set; }
		public bool		IsStart			{ get; private set; }

		public bool Update()
		{
			if (!IsStart)
			{
				return false;
			}


			ActiveTime -= Time.deltaTime;
			if (ActiveTime <= 0.0f)
			{
				ActiveTime = 0.0f;
				IsStart = false;
				return true;
			}

			return false;
		}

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
	//! 時間経過で自動削除用
	private ActiveTimer				o_ActiveTimer = new ActiveTimer();
	/// <summary>
	/// This default instance is replaced in Start by the one PetMobManager shares.
	/// </summary>
	private PetMobStatusManager		o_PetMobStatusManager = new PetMobStatusManager();

	//! 主人オブジェクト
	private OtherPlayer				targetPlayer;
	//! フェードイン・フェードアウトクラス
	private FadeAnimationManager	fadeAnimationManager;
	//! フォローAIのアンチリグレッション
	private bool					o_IsFollowState;
    //! 描画用のカウント
    private short renderCountTimer;

    public MobModelCacheManager ModelCacheManager { get; private set; }



    #region ISceneChangeの実装
    /// <summary>
    /// シーン開始時の呼び出し
    /// </summary>
    public void OnEnter()
	{
		
	}
	/// <summary>
	/// シーン終了時の呼び出し
	/// </summary>
	public void OnLeave()
	{
		
	}
    #endregion

    /// <summary>
    /// Returns the owner's world position, or the origin while no owner is set.
    /// </summary>
    public Vector3 OtherPetMasterPosition
    {
        get
        {
            if (targetPlayer != null)
            {
                return targetPlayer.transform.position;
            }
            return Vector3.zero;
        }
    }
    /// <summary>
    /// 初期化処理
    /// </summary>
    void Start()
	{
        Singleton<GameManager>.Instance.AddSceneChangeManager(this);

        o_PetActionManager = GetComponent<OtherPetMobActionManager>();

        o_PetMobStatusManager = TargetableListManagerBase<PetMobManager>.Instance.PetStatusManager;

        fadeAnimationManager = this.gameObject.AddComponent<FadeAnimationManager>();
        fadeAnimationManager.StartFadeAnimation(FadeAnimationManager.FadeMode.In);
        // Loads 10 seconds into the timer; it stays stopped until its Start is called.
        o_ActiveTimer.Reset(10.0f);
    }




	/// <summary>
	/// 毎フレーム更新
	/// </summary>
	void Update()
	{
		
		if (o_PetActionManager == null)
		{
			return;
		}

		if (targetPlayer == null)
		{
			return;
		}


		// AI処理開始
		if ((targetPlayer.transform.position - transform.position).sqrMagnitude >= 65.0f)
		{
		
			// A squared distance of 65 is about 8.06 units; an owner 9 units away gives 81 and
			// switches to the follow AI. The flag makes SetPetAI run only when the state changes.
			if (!o_IsFollowState)
			{
				
				o_PetActionManager.SetPetAI<OtherPetMobFollowAI>();
				o_IsFollowState = true;
			}
			

		}
		else
		{
			
			if (o_IsFollowState)
			{
				// Once the owner is back within range, the wandering AI takes over again.
				o_PetActionManager.SetPetAI<OtherPetMobSymbolAI>();
				o_IsFollowState = false;

			}
		}
		// レンダリングの検問機能
		// プレイヤーがクリッピングしていたら

        if (
			    targetPlayer.gameObject.layer == LayerMask.NameToLayer("ClippingLayer") ||
			// またはユーザー設定の表示弁拇指される場合
			    TargetableListManagerBase<PetMobManager>.Instance.otherPlayerPetRenderEnabled == false ||
			// またはプレイヤーがフェード
				
				targetPlayer.GetComponent<OtherPlayer>().OtherPlayerIsFade
			)
		{

            // The counter goes back to 10 on every frame the pet should be hidden, so showing it
            // again needs 10 frames in a row without any hide condition.
            renderCountTimer = 10;

            // The fade-out is started only once, and not at all if the pet is already fully
            // transparent.
            if (fadeAnimationManager.Mode != FadeAnimationManager.FadeMode.Out && fadeAnimationManager.CurrentAlpha > 0f)
			{
				fadeAnimationManager.StartFadeAnimation(FadeAnimationManager.FadeMode.Out);
			}
			// 透明になった時点でクリッピングレイヤー 非表示用になる プレイヤーとのレイヤー判定用
			if (fadeAnimationManager.CurrentAlpha <= 0)
			{
				LayerChecker.SetLayer(gameObject, "ClippingLayer");
			}
		}
		else
		{

            //含まれない場合 移行

            if (renderCountTimer == 0)
            {
                // Runs each frame while the counter is 0. A fade-in is started only once no fade
                // is active; the counter then drops to -1, and neither branch runs again until the
                // pet is hidden once more.
                LayerChecker.SetLayer(gameObject, "OtherPlayer");

                if (fadeAnimationManager.Mode == FadeAnimationManager.FadeMode.None)
                {
                    fadeAnimationManager.StartFadeAnimation(FadeAnimationManager.FadeMode.In);
                    renderCountTimer--;
                }

            }
            else if (renderCountTimer > 0)
            {
                renderCountTimer--;
            }
        }

		
	}
	//! 主人となるプレイヤーを設定する
	public void SetTarget(OtherPlayer targetPlayer, int otherPlayerPetId)
	{
		// ペットの値を移動させて主人の足元に出現させる機能
		this.targetPlayer = targetPlayer;

		// Moves the owner to the position in its archetype data before the pet is placed relative
		// to it.
		this.targetPlayer.transform.position = MathUtil.FloatArrayToVector3(targetPlayer.Archetype.Position);

		// Puts the pet 2 units in front of the way the owner faces.
		transform.position = this.targetPlayer.transform.position + this.targetPlayer.transform.forward * 2.0f;
		o_CurrentPetId = otherPlayerPetId;
	}

	public float GetCurrentPetMoveSpeed()
	{
		return o_PetMobStatusManager.GetMoveSpeed(o_CurrentPetId);
	}

	public void destroy()
	{
		// The object is destroyed once the fade-out finishes; before Start has made the fade
		// component nothing is shown yet, so it goes at once.
		if (fadeAnimationManager == null) { DestroyPet(); return; }
		// DestroyPet is handed to the fade as a callback, so the object stays in place while it
		// fades out.
		fadeAnimationManager.StartFadeAnimation(FadeAnimationManager.FadeMode.Out, DestroyPet);
	}
	private void DestroyPet()
	{
		Destroy(gameObject);
	}
}
