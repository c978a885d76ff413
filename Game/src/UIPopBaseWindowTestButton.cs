/*
 * Handles a popup button whose action depends on popWindowState. ChangeButtonLabel must be called
 * first: it finds the text manager, the map panel manager and the three labels in the surrounding
 * hierarchy, and sets the button text. OnClick then starts the Click coroutine. For Increase,
 * Click requests a purchase, waits in ConnectWait while inputLock blocks further clicks, and
 * rewrites the popup as an error or success screen. OK, Cancel and Error clicks remove the popup,
 * and Make opens the orb buy menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopBaseWindowTestButton : Singleton<UIPopBaseWindowTestButton>
{
	//元祖ボタンID
	public enum PopBaseWindowState
	{
		//転生ボタン
		Metempsychosis,

		//元祖を作るボタン
		Make,

		//転生を断るボタン
		Cancel,

		//元祖加算しました画面のOKボタン、自宅行先完了OKボタン
		OK,

		//元祖を増やすボタン
		Increase,

		//エラー画面ボタン
		Error,
	}

	//Buttonのラベル
	[SerializeField]
	UILabel buttonLabel;

	//PopWindowのラベル
	[SerializeField]
	UILabel messageLabel;

	//タイトルのラベル
	[SerializeField]
	UILabel titleLabel;

	//Button有効化の切り替えﾌﾗｸﾞ
	bool popUpWindowActive = false;

	//コントロール有効時間用
	float loadingTimer = 0;

	//入力ロックコントロール
	bool inputLock = false;

	//テキストマネージャー
	SystemTextManager systemManager;

	//UIのマップメインマネージャー
	UIMapMainPanelManager manager;

	//画像ロード用（アニメーション準備出来たら消す）
	private GameObject loadingObject = null;

	//PopWindowの状態
	PopBaseWindowState popWindowState = PopBaseWindowState.Metempsychosis;

	/// <summary>
	/// Set this before ChangeButtonLabel so that the matching text is chosen; Click also reassigns
	/// it after a purchase.
	/// </summary>
	public PopBaseWindowState PopWindowState
	{
		get
		{
			return popWindowState;
		}
		set
		{
			popWindowState = value;
		}
	}
	

	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// クリック判定
	/// </summary>
	void OnClick()
	{
		//押せばアニメーション開始し、ボタン無効化になり待機状態
		if (popUpWindowActive || inputLock)
		{

		}
		else
		{

			// Runs as a coroutine so the Increase branch can wait across frames for the server
			// reply.
			StartCoroutine(Click());
		}
	}

	IEnumerator Click()
	{
		//転生を作る
		if (popWindowState == PopBaseWindowState.Make)
		{
			Singleton<UIMainManager>.Instance.ChangePanelLoad(UIActiveState.OrbBuyMenu);
		}

		//元祖を増やす
		else if (popWindowState == PopBaseWindowState.Increase)
		{
			//転生商品を増やす
			Singleton<OrbManager>.Instance.ServiceBuyFavoriteWarpPoint();
			
			//待機
			yield return StartCoroutine(ConnectWait(OrbManager.ConnectFlag.ServicePriceBuy));
			
			//エラーチェック
			if (Singleton<OrbManager>.Instance.ConnectErrCheck(OrbManager.ConnectFlag.ServicePriceBuy) != 0)
			{
				//画面構築
				popWindowState = PopBaseWindowState.Error;
				// Switching to Error here, or to OK below, makes the next click take the close
				// branch.
				titleLabel.text = systemManager.Get("OrbServiceErrorTitle");
				buttonLabel.text = systemManager.Get("PopUpWindowOK");
				messageLabel.text = systemManager.Get("OrbServiceErrorText");
			}
			else
			{
				//画面構築
				popWindowState = PopBaseWindowState.OK;
				buttonLabel.text = systemManager.Get("PopUpWindowOK");
				messageLabel.text = systemManager.Get("MapPanelWindowSuccessMessage");
				messageLabel.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
				
				// Lets the map panel refresh its favorite warp points after a successful purchase.
				manager.ChangeFavoriteWarpPoint();
			}
		}

		//元祖を作る加算OKボタンを押した場合
		else if (popWindowState == PopBaseWindowState.OK || popWindowState == PopBaseWindowState.Cancel)
		{
			//画面削除
			Destroy(GameObject.Find("PopUpWindowBasePanel_test(Clone)"));
		}

		//エラー画面のOKボタン
		else if (popWindowState == PopBaseWindowState.Error)
		{
			//画面削除
			Destroy(GameObject.Find("PopUpWindowBasePanel_test(Clone)"));
		}
	}

	//データの到着を待つ
	private IEnumerator ConnectWait(OrbManager.ConnectFlag connectFlag)
	{
		// Blocks OnClick for the whole wait, so a second purchase can't start in the meantime.
		inputLock = true;

		while(Singleton<OrbManager>.Instance.CheckConnectFlag(connectFlag))
		{
			// Yields one frame between checks of the connect flag.
			yield return 0;
			
			//ローディング中の待機時間
			loadingTimer += Time.deltaTime;
			
			// Once the wait has lasted more than one second, a loading model is shown; it is
			// created once and removed after the loop.
			if (loadingTimer > 1.0f)
			{
                //画像ロード用（アニメーション準備出来たら消す）
                if (loadingObject == null)
                    loadingObject = UILoadingBar.GetLoadingModel(this.transform, true);
			}
		}
		inputLock = false;

        //画像ロード用common（アニメーション準備出来たら消す）
        if (loadingObject != null)
        {
            Destroy(loadingObject.gameObject);
            loadingObject = null;
        }
	}

	/// <summary>
	/// Clickに応じてボタンのテキストを変える
	/// </summary>
	public void ChangeButtonLabel()
	{
		// Must run before any click, because Click reads systemManager, manager and the labels
		// assigned here.
		systemManager = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);

		manager = transform.root.Find("Camera/MainPanel/MapPanel(Clone)").GetComponent<UIMapMainPanelManager>();

		buttonLabel = GetComponentInChildren<UILabel>();
	
		//WindowBasePanel_testの子供であるLabelを取得
		messageLabel = transform.parent.Find("UILabel").GetComponent<UILabel>();

		//親を辿ってPopUpWindowBasePanelTextPanelを取得
		titleLabel = transform.parent.parent.FindChild("TitleParent/UILabel").GetComponent<UILabel>();

		//転生を作る
		if (popWindowState == PopBaseWindowState.Make)
		{
			buttonLabel.text = systemManager.Get("ComboPanelBuyOrbButton");
		}

		//転生を断る
		else if (popWindowState == PopBaseWindowState.Cancel)
		{
			buttonLabel.text = systemManager.Get("Cancel");
		}

		//ok
		else if (popWindowState == PopBaseWindowState.OK)
		{
			buttonLabel.text = systemManager.Get("PopUpWindowOK");
		}

		//転生を増やす
		else if (popWindowState == PopBaseWindowState.Increase)
		{
			// Metempsychosis and Error set no label here and keep the prefab's text.
			buttonLabel.text = systemManager.Get("PopUpWindowAdd");
		}
	}
}
