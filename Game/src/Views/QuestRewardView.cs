using UnityEngine;

/// <summary>
/// A quest reward row ("UI/Main/QuestReward"): the Icon (its BaseIcon sprite; it keeps an item's
/// id, and the row gives it its drop info click), the Name and the Num.
/// </summary>
public static class QuestRewardView
{
    public static void Register()
    {
        Resources.Register("UI/Main/QuestReward", Build);
    }

    private static GameObject Build()
    {
        GameObject row = new GameObject("QuestReward");
        UIQuestRewardList reward = row.AddComponent<UIQuestRewardList>();
        row.AddComponent<UIItemIconAddComponent>();
        GameObject icon = ViewUtil.Child(row, "Icon");
        icon.transform.localPosition = new Vector3(-200f, 0f, 0f);
        UIIcon uiIcon = icon.AddComponent<UIIcon>();
        icon.AddComponent<UIItemIconID>();
        UISprite baseIcon = ViewUtil.Child(icon, "BaseIcon").AddComponent<UISprite>();
        baseIcon.width = baseIcon.height = 80;
        ViewUtil.Set(uiIcon, "baseIcon", baseIcon);
        ViewUtil.Set(reward, "icon", uiIcon);
        ViewUtil.Set(reward, "nameLabel", ViewUtil.Child(row, "Name").AddComponent<UILabel>());
        ViewUtil.Set(reward, "numLabel", ViewUtil.Child(row, "Num").AddComponent<UILabel>());
        return row;
    }
}
