using UnityEngine;

/// <summary>
/// Shows an item's drop information in the DropInfoWindow while its icon is held, and hides it when
/// the first touch ends.
/// </summary>
public class UIItemIconClick : MonoBehaviour
{
	// 情報取得
	private ItemPropertyTextManager itemPropertyManager;
	SystemTextManager systemManager;
	ItemTextManager itemManager;

	// 関連ゲームオブジェクト
	private Transform mainView;
	
	// 駒のアニメーション
	private UIIruna2Anchor mainViewInfoMove;
	private UIIruna2AnchorSimple mainViewInfoMoveTime;

	bool isPress = false;
	private int widthWord = 20;
	
	/////////////////////
	// スクリプト開始時 //
	/////////////////////
	void Awake()
	{
		// クリスタの情報
		itemPropertyManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.ItemProperty) as ItemPropertyTextManager;
		
		// システムの文章
		systemManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System) as SystemTextManager;
		
		// アイテムの名前、ドロップ情報等の文章
		itemManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.Item) as ItemTextManager;
		
		// 駒のアニメーション
      	GameObject window = GameObject.Find("DropInfoWindow");
		// Awake expects an object named DropInfoWindow with a MainView child in the scene; without
		// them this throws.
		mainView = window.transform.FindChild("MainView");
		mainViewInfoMove = mainView.GetComponent<UIIruna2Anchor>();
		mainViewInfoMoveTime = mainView.GetComponent<UIIruna2AnchorSimple>();
	}

	// Update is called once per frame
	void Update () {

		//もし長押ししてたら
		if(isPress)
		{
			// アイテムに設定されているIDを取得
			int itemId = this.GetComponent<UIItemIconID>().GetId();
		
			// テキスト情報取得
            ItemTextManagerData itemData = itemManager.Get<ItemTextManagerData>(itemId);
            // Refreshed and restarted every frame while pressed, so the label follows whatever id
            // the icon holds now.
            mainView.FindChild ("DropInfoText").GetComponent<UILabel>().text = itemData.GetDropInfo();

			// ドロップ情報アニメーション
			mainViewInfoMoveTime.StartMove();
			
			// Only touch input ends the press; with a mouse nothing here clears isPress.
			if (Input.touchCount > 0) {
			
					// もし指がタップから離れたら
					if (Input.GetTouch(0).phase == TouchPhase.Ended) {
						// Hides the panel again and stops the per-frame refresh.
						mainViewInfoMoveTime.ReverseMove();
						isPress = false;
						
					}

			}
		}
	}

    public void OnHover(bool isHover)
    {
    }
	
	/// <summary>
	/// A press starts the drop info; the release leaves it to the end of the touch in Update.
	/// </summary>
	public void OnPress(bool isPressed)
	{
		// もし押している最中だったら
		if (isPressed)
			isPress = true;
	}
}
