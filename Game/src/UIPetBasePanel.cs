/*
 * Abstract base for the pet screen's panels, which the main manager drives through Initialize,
 * Open, Close, Cancel and Enter. It also gives subclasses shared coroutines. PopWindow and
 * WaitPopWindow open a popup, poll its MessageCheck once per frame, and report a result code
 * through a callback. ConnectWait polls a busy check and shows a loading bar once the wait passes
 * one second. The popUpWindow flag ties these waits to outside input: clearing it, as a subclass
 * Cancel may do, ends a popup wait early with result 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Toram.Common;

public abstract class UIPetBasePanel : MonoBehaviour
{

	// ポップアップ時のタップの邪魔をしないためのフラグ
	protected bool popUpWindow;

	// ポップアップ時の時間遅延のためのフラグ
	protected bool inputLock;

	public abstract void Initialize(PlayerDataManager playerDataManager, UIPetMainManager manager);

	public abstract void Open();

	public abstract void Close();

	public abstract bool Cancel();

	public abstract bool Enter();

	protected IEnumerator PopWindow(UIPopBaseWindow popWindow, bool destroy, Action<int> result)
	{
		popWindow.Open();

		//2017-08-31 ポップアップウィンドウ表示中リストは操作できません
		popUpWindow = true;


		var message = popWindow.MessageCheck();
		while ((message == 0) && (popUpWindow == true))
		{
			message = popWindow.MessageCheck();
			yield return 0;
		}

		// A cancel from outside overrides whatever code the window reported, so callers can treat
		// 2 as "backed out" either way.
		if (popUpWindow == false)
		{
			message = 2;
		}
		
		if (destroy)
		{
			popWindow.Closed();
		}
		else
		{
			popWindow.Close();
		}
		
		if (result != null)
		{
			result(message);
		}
	}
	
	protected IEnumerator WaitPopWindow(UIPopBaseWindow popWindow, Action<int> result)
	{
		Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
		//2017-08-31 ポップアップウィンドウ表示中リストは操作できません
		popUpWindow = true;

		var message = 2;
		popWindow.Open();

		var waitMessage = popWindow.MessageCheck();
		// MessageCheck returning 1 means the window is still waiting. Window code 2 becomes result
		// 1, and any other code, or a cancel, leaves the default result of 2.
		while ((waitMessage == 1) && (popUpWindow == true))
		{
			waitMessage = popWindow.MessageCheck();
			yield return 0;
		}

		if(waitMessage == 2)
		{
			message = 1;
		}
		if (popUpWindow == false)
		{
			message = 2;
		}
		if (result != null)
		{
			result(message);
		}

		popWindow.Closed();
	}
	
	protected IEnumerator ConnectWait(Func<bool> connectionCheck, Action resultAction)
	{
		// With no check to poll, the coroutine returns at once: inputLock is left as it was and
		// resultAction is not called.
		if (connectionCheck == null)
		{
			yield break;
		}

		inputLock = true;

		var loadingTimer = 0f;
		GameObject loadingObject = null;
		while (connectionCheck())
		{
			yield return 0;
			loadingTimer += Time.deltaTime;

			// The loading bar appears only after more than one second of waiting, and only once,
			// so short waits show nothing.
			if (loadingTimer > 1 && loadingObject == null)
			{
				//ロード画面
				// アニメーションなどでこのオブジェクトが縮小して使われるので
				// UIAnchorで管理できるようにTransformは中に持たせる
				loadingObject = UILoadingBar.GetLoadingModel(transform.parent, true);
			}
		}
		if (loadingObject != null)
		{
			Destroy(loadingObject.gameObject);
			loadingObject = null;
		}
		if (resultAction != null)
		{
			resultAction();
		}

		inputLock = false;
	}
}
