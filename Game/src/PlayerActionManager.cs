using UnityEngine;

/// <summary>The player's actions; a battle holds some menus back.</summary>
public class PlayerActionManager : MonoBehaviour
{
    private readonly BattleManager battleManager = new BattleManager();

    public BattleManager BattleManager { get { return battleManager; } }

    public bool IsBattleActive { get { return battleManager.IsBattleActive; } }
}
