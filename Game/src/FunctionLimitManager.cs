using System.Collections;
using Toram.Common.Systems;
using UnityEngine;

/// <summary>The game functions locked for this account, as the login gives them.</summary>
public class FunctionLimitManager : Singleton<FunctionLimitManager>
{
    private GameSystemFlag limits;

    public void SetLimits(GameSystemFlag flags)
    {
        limits = flags;
    }

    public bool IsLimited(GameSystemFlag flag)
    {
        return (limits & flag) != 0;
    }

    /// <summary>Tells the player the function is locked, in a message popup; closed runs once it is answered.</summary>
    public void ShowLimitedFunctionMessage(System.Action closed = null)
    {
        SystemTextManager text = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
        UIPopBaseWindow popUp = UIPopBaseWindow.CreatePopUpWindow(Singleton<UIMainManager>.Instance.transform);
        popUp.Initialize(new PopUpMessageWindow(text.Get("FunctionLimitTitle"), text.Get("FunctionLimitMessage"), 1f));
        popUp.Open();
        StartCoroutine(WaitAnswer(popUp, closed));
    }

    private IEnumerator WaitAnswer(UIPopBaseWindow popUp, System.Action closed)
    {
        while (popUp.MessageCheck() == 0)
            yield return null;
        popUp.Closed();
        if (closed != null)
            closed();
    }
}
