using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the panels of the equipment screen (UIEquipMainManager): what each panel answers, and
/// the helpers for its popups, as the pet screen's panels have them (UIPetBasePanel): a popup shown
/// until answered (2: backed out, also when popUpWindow is cleared from outside), a counting popup
/// (1: counted out, 2: stopped) and a wait for a reply with the loading marker after a second.
/// </summary>
public abstract class UIEquipBasePanel : MonoBehaviour
{
    protected bool popUpWindow;

    protected bool inputLock;

    public abstract void Initialize(PlayerDataManager playerDataManager, UIEquipMainManager manager);

    public abstract void Open();

    public abstract void Close();

    public abstract bool Cancel();

    public abstract bool Enter();

    public abstract bool InputLock();

    public abstract void SelectedEquipType(ItemDBData.EquipType equipType);

    public abstract void SelectedItem(ItemData itemData);

    protected IEnumerator PopWindow(UIPopBaseWindow popWindow, bool destroy, Action<int> result)
    {
        popWindow.Open();
        popUpWindow = true;
        var message = popWindow.MessageCheck();
        while ((message == 0) && (popUpWindow == true))
        {
            message = popWindow.MessageCheck();
            yield return 0;
        }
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
        popUpWindow = true;
        var message = 2;
        popWindow.Open();
        var waitMessage = popWindow.MessageCheck();
        while ((waitMessage == 1) && (popUpWindow == true))
        {
            waitMessage = popWindow.MessageCheck();
            yield return 0;
        }
        if (waitMessage == 2)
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
            if (loadingTimer > 1 && loadingObject == null)
            {
                loadingObject = UILoadingBar.GetLoadingModel(transform.parent, true);
            }
        }
        if (loadingObject != null)
        {
            Destroy(loadingObject);
        }
        if (resultAction != null)
        {
            resultAction();
        }
        inputLock = false;
    }
}
