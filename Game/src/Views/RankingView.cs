using UnityEngine;

/// <summary>
/// The ranking screen (state Ranking): UIRanking with its scroll window, the row template (a
/// UIRankItem with its four labels), the column captions, the difficulty and "my rank" lines, and
/// the buttons: difficulty left/right (OnSelect -1/+1), personal and guild board.
/// </summary>
public static class RankingView
{
    public static void Register()
    {
        Resources.Register(UIMainManager.PanelPath + UIActiveState.Ranking, Build);
    }

    private static GameObject Build()
    {
        GameObject root = new GameObject("UIRanking");
        UIRanking ranking = root.AddComponent<UIRanking>();
        ViewUtil.Set(ranking, "scrollWindow", ScrollWindowView.Build(ViewUtil.Child(root, "ScrollWindow")));

        GameObject item = ViewUtil.Child(root, "RankItem");
        UIRankItem rankItem = item.AddComponent<UIRankItem>();
        foreach (string field in new[] { "lab_index", "lab_name", "lab_gh", "lab_time" })
            ViewUtil.Set(rankItem, field, Label(item, field, null));
        item.SetActive(false);
        ViewUtil.Set(ranking, "itemObject", item);

        ViewUtil.Set(ranking, "rankLabel", Label(root, "RankLabel", null));
        ViewUtil.Set(ranking, "rankLabel2", Label(root, "RankLabel2", "PlayNick"));
        ViewUtil.Set(ranking, "rankLabel3", Label(root, "RankLabel3", "GuildName"));
        ViewUtil.Set(ranking, "rankText", Label(root, "RankText", "DungeonChoose0"));
        ViewUtil.Set(ranking, "myRankText", Label(root, "MyRankText", null));
        ViewUtil.Set(ranking, "myBestRankText", Label(root, "MyBestRankText", null));

        SelectButton(root, "LeftButton", -1);
        SelectButton(root, "RightButton", 1);
        ViewUtil.Button(root, "PersonalButton", root, "OnPersonRanking");
        ViewUtil.Button(root, "GuildButton", root, "OnGhRanking");
        return root;
    }

    /// <summary>A label; with a key it shows that System text (LocalizeText).</summary>
    public static UILabel Label(GameObject parent, string name, string key)
    {
        GameObject go = ViewUtil.Child(parent, name);
        UILabel label = go.AddComponent<UILabel>();
        if (key != null)
            ViewUtil.Set(go.AddComponent<LocalizeText>(), "key", key);
        return label;
    }

    private static void SelectButton(GameObject root, string name, int step)
    {
        GameObject button = ViewUtil.Child(root, name);
        button.AddComponent<BoxCollider>();
        UIButtonSendMessage message = button.AddComponent<UIButtonSendMessage>();
        message.target = root;
        message.functionName = "OnSelect";
        message.SendParam = step;
    }
}
