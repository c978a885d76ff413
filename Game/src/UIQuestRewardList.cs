using UnityEngine;

/// <summary>
/// One row of a quest's rewards: its icon, the reward's name and amount. times is how often the
/// reward is given (the quest handed in that often); an item's icon keeps the item id, so that a
/// press on it shows the item's drop info.
/// </summary>
public class UIQuestRewardList : MonoBehaviour
{
    [SerializeField]
    private UIIcon icon;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel numLabel;

    private SystemTextManager Text { get { return (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System); } }

    public void RewardGold(int gold, int times)
    {
        Show("reward_spina", Text.Get("Spina"), (gold * times).ToString());
    }

    public void RewardItem(int itemId, int num, int times)
    {
        ItemTextManager items = (ItemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.Item);
        Show(null, items.Get<ItemTextManagerData>(itemId).GetName(), string.Format(Text.Get("Nums"), num * times));
        icon.ItemIcon(itemId);
        icon.GetComponent<UIItemIconID>().SetId(itemId);
    }

    public void RewardExp(int exp, int times)
    {
        Show("reward_exp", Text.Get("Exp"), (exp * times).ToString());
    }

    public void RewardExpBonus(int exp)
    {
        Show("reward_exp", Text.Get("BonusExp"), exp.ToString());
    }

    public void RewardOrbShard(int num)
    {
        Show("reward_orbshard", Text.Get("OrbShard"), string.Format(Text.Get("Nums"), num));
    }

    private void Show(string iconName, string rewardName, string amount)
    {
        if (iconName != null)
            icon.SetIcon(iconName);
        nameLabel.text = rewardName;
        numLabel.text = amount;
    }
}
