/*
 * Shows quest rewards in a scrolling popup, adding one reward row at a time from Update and then
 * an OK button. Initialize loads the title, the scroll window and the row prefab, and computes the
 * y of the first row. Each AddButton call places a row at y and moves y down by 100, while
 * delayTimer spaces the additions out. After the last row a longer delay runs before AddOkButton,
 * and the scroll area is resized after every step. The caller learns of the OK press by polling
 * MessageCheck.
 */
using UnityEngine;
using Toram.Common.Items;

/// <summary>
/// イベントクエスト報酬受け取り時用のポップアップクラス
/// </summary>
public class EventQuestRewardPopWindow : PopBaseWindow
{
    //メッセージ返す時使用するEnum
	public enum Message
	{
		Non,
		OK,
	}

	private System.Collections.Generic.List<RewardData> rewardDataList;
	/// <summary>
	/// Stays Non until MessageAction receives OK; MessageCheck returns it unchanged.
	/// </summary>
	private int messageAction = (int)Message.Non;
    private GameObject rewardObject;
    /// <summary>
    /// Vertical position of the next row or button, shared by AddButton, AddOkButton and the scroll
    /// sizing in Update.
    /// </summary>
    private float y;
    /// <summary>
    /// Gives a 0.25 s wait before the first row; AddButton resets it to 1.0 s, and Update sets 1.4
    /// s after the last row.
    /// </summary>
    private float delayTimer = 0.25f;
    /// <summary>
    /// Counts the rewards already shown; it ends one past rewardNum once the OK button is added,
    /// which stops further additions.
    /// </summary>
    private int rewardIndex = 0;
	private UIScrollWindow window;
    private int rewardNum;

	public EventQuestRewardPopWindow(System.Collections.Generic.List<RewardData> rewardData)
	{
        rewardDataList = rewardData;
    }

	protected override void Initialize()
	{
        GameObject originaltitle = Resources.Load("UI/UILabel") as GameObject;
        UILabel title = SettingObject(originaltitle, new Vector2(0, -25), 1.0f, uiPopBaseWindow.TitleParent).GetComponent<UILabel>();
        title.text = systemTextManager.Get("PopUpQuestReward");
        title.depth = 85;

		GameObject originalWindow = Resources.Load("UI/PopWindow/PopUpScroll") as GameObject;
		window = SettingObject(originalWindow, new Vector2(0, 0), 1.0f, uiPopBaseWindow.MessageParent).GetComponent<UIScrollWindow>();
		window.AllClear();
		window.ScrollArea(Vector3.zero, new Vector2(0f, 0f));
		UIImageButton[] list = window.GetComponentsInChildren<UIImageButton>();
		foreach(UIImageButton target in list)
		{
			// Hides the scroll prefab's own OK and hand-in buttons, because this popup adds its
			// own OK button later.
			if (target.name.CompareTo("ButtonOK") == 0 || target.name.CompareTo("ButtonHandInAgain") == 0)
			{
				target.gameObject.SetActive(false);
			}
		}

        rewardNum = rewardDataList.Count;
        // The start height centres up to four rows. With 3 rewards y is 3%2*50 + 3/2*100 = 150, so
        // the rows land at 150, 50 and -50. With 5 or more rewards y is fixed at 200 and the
        // camera scrolls instead.
        y = rewardNum < 5 ? rewardNum % 2 * 50 + rewardNum / 2 * 100 : 200;
        rewardObject = Resources.Load("UI/Main/QuestReward") as GameObject;
    }

	/// <summary>
	/// 閉じるボタンを追加する
	/// </summary>
	void AddOkButton()
	{
		GameObject originalQuestButton = Resources.Load("UI/PopWindow/UIButton") as GameObject;
		GameObject questButton = (GameObject)Object.Instantiate(originalQuestButton);
        // The button sits at -200 or lower. With 3 rewards y is -150 after the rows, so it is
        // clamped to -200 and then becomes -260.
        if (y > -200)
        {
            y = -200;
        }
		questButton.transform.position = new Vector3(0f, y, 0f);
        y -= 60;
		LayerChecker.SetLayer(questButton, "UIScroll");
		SettingActionMessage(questButton, (int)Message.OK);
		UISprite sprite = questButton.GetComponentInChildren<UISprite>();
		if (sprite != null)
		{
			sprite.depth = 82 + 10 * 1;
		}
		UILabel label = questButton.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.depth = 115;
		}

		window.AddButton(questButton, false);
	}

    void AddButton(RewardData rewardData)
    {
        Vector3 pos = new Vector3(0f, y, 0f);
        // For long lists the scroll camera follows each new row, except the last one.
        if (rewardNum >= 5 && rewardNum - rewardIndex >= 2)
        {
            TweenPosition.Begin(window.ScrollCamera.gameObject, 0.1f, pos);
        }

        GameObject rewardRow = (GameObject)Object.Instantiate(rewardObject);
        rewardRow.transform.position = pos;

        UIQuestRewardList rewardList = rewardRow.GetComponent<UIQuestRewardList>();
        switch (rewardData.Type)
        {
            //Gold
            case 0:
                rewardList.RewardGold(rewardData.Value, 1);
                break;

            //item
            case 1:
                rewardList.RewardItem(rewardData.Value, rewardData.Num, 1);
                break;

            //exp
            case 2:
                rewardList.RewardExp(rewardData.Value, 1);
                break;

            //bonus-exp
            case 7:
                rewardList.RewardExpBonus(rewardData.Value);
                break;

            //元薬
            case 11:
                rewardList.RewardOrbShard(rewardData.Value);
                break;

            // Unknown types add no row and leave y and delayTimer unchanged, so Update moves on to
            // the next reward in the next frame.
            default:
                return;
        }

        window.AddButton(rewardRow, false,  false);

        y -= 100;
        delayTimer = 1.0f;
    }

	public override void Update()
	{
        delayTimer -= Time.deltaTime;
        if (delayTimer <= 0)
        {
            if (rewardIndex < rewardNum)
            {
                AddButton(rewardDataList[rewardIndex]);
                ++rewardIndex;
                if (rewardIndex == rewardNum)
                {
                    delayTimer = 1.4f;
                }
            }
            else if (rewardIndex == rewardNum)
            {
                AddOkButton();
                ++rewardIndex;
            }
            // The content height grows as y falls. In the 3-reward case, after the button y is
            // -260, giving 460.
            window.ScrollArea(Vector3.zero, new Vector2(0f, -y + 200));
        }
	}

	public override void MessageAction(int id)
	{
		if (id == (int)Message.OK)
		{
			messageAction = (int)Message.OK;
			return;
		}
	}

	//判定したい内容をだす
	public override int MessageCheck()
	{
		return messageAction;
	}

    public override void Close()
    {

    }
}
