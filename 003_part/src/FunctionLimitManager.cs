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

    /// <summary>Tells the player the function is locked; closed runs when the message is done.</summary>
    public void ShowLimitedFunctionMessage(System.Action closed = null)
    {
        // To join after merge: the message popup with this system text key.
        Debug.Log("FunctionLimitMessage");
        if (closed != null)
            closed();
    }
}
