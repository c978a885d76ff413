/*
 * Drives the ranking and VIP privilege screens through text commands on a started game host, and
 * reads label text by scene path to check what each button changes. Each test ends by leaving
 * through a top button, then checks the main manager's active state and that the engine logged no
 * errors.
 */
using UnityEngine;
using Xunit;

public class RankingVipTests
{
    const string Panel = "UIMainManager/Camera/MainPanel/";
    const string Ranking = Panel + "UIRanking(Clone)/";

    /// <summary>
    /// Returns the label text of the object at a full scene path. Find returns null for a missing
    /// path, so a wrong path throws here before any assertion compares text.
    /// </summary>
    static string Text(string path)
    {
        return GameHost.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void RankingBoardsFollowTheDifficultyAndTheBoardButtons()
    {
        GameHost host = FoundationTests.Start();
        host.Run("open Ranking");
        // The default board's rows, the player's rank and the best rank are only read after a step
        // has run.
        host.Run("step");
        Assert.Equal("Aster", Text(Ranking + "ScrollWindow/ScrollPanel/RankItem(Clone)/lab_name"));
        Assert.Equal("13:22", Text(Ranking + "ScrollWindow/ScrollPanel/RankItem(Clone)#1/lab_time"));
        Assert.Equal("Your rank: 2", Text(Ranking + "MyRankText"));
        Assert.Equal("Best rank: 1", Text(Ranking + "MyBestRankText"));

        // The right button moves to the Easy board. That board holds one row, so no second
        // RankItem clone is found.
        host.Run("click " + Ranking + "RightButton");
        host.Run("step");
        Assert.Equal("Easy", Text(Ranking + "RankText"));
        Assert.Equal("Brine", Text(Ranking + "ScrollWindow/ScrollPanel/RankItem(Clone)/lab_name"));
        Assert.Null(GameHost.Find(Ranking + "ScrollWindow/ScrollPanel/RankItem(Clone)#1"));
        // From Easy, two left clicks pass the starting board and land on Ultimate. The right click
        // after them goes back to the starting board before the guild view opens.
        host.Run("click " + Ranking + "LeftButton");
        host.Run("click " + Ranking + "LeftButton");
        Assert.Equal("Ultimate", Text(Ranking + "RankText"));
        host.Run("click " + Ranking + "RightButton");

        // The guild board relabels two columns and puts the member count in the row's lab_gh
        // label.
        host.Run("click " + Ranking + "GuildButton");
        host.Run("step");
        Assert.Equal("Guild", Text(Ranking + "RankLabel2"));
        Assert.Equal("Members", Text(Ranking + "RankLabel3"));
        Assert.Equal("12", Text(Ranking + "ScrollWindow/ScrollPanel/RankItem(Clone)/lab_gh"));
        Assert.Equal("Guild rank: 1", Text(Ranking + "MyRankText"));

        // From the ranking screen, the right top button leaves straight for the main game.
        host.Run("click " + Panel + "RightTopButton");
        Assert.Equal(UIActiveState.MainGame, Singleton<UIMainManager>.Instance.ActiveState);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void VipRowsHighlightTheChosenLevelAndTheTopButtonsLeave()
    {
        GameHost host = FoundationTests.Start();
        // The VIP screen is opened from the pet menu, and the left top button later returns there
        // rather than to the main game.
        host.Run("open PetMenu");
        host.Run("open VipPrivilege");
        string rows = Panel + "VipPrivilege(Clone)/ScrollWindow(Clone)/ScrollPanel/ScrollButton(Clone)";
        Assert.Equal("VIP 1", Text(Panel + "VipPrivilege(Clone)/VipDesTitle"));
        // The row for the title's level shows the flex_butt04 sprite, while the other rows, such
        // as the VIP 3 row, show their level's name.
        Assert.Contains("[flex_butt04]", host.Show(rows + "#1"));
        Assert.Contains("\"VIP 3\"", host.Show(rows + "#3"));

        // Clicking a row moves the title, the description and the flex_butt04 highlight to that
        // row, and the earlier row falls back to flex_butt01.
        host.Run("click " + rows + "#3");
        Assert.Equal("VIP 3", Text(Panel + "VipPrivilege(Clone)/VipDesTitle"));
        Assert.Equal("VIP 3: three more bag slots and two more pet slots.", Text(Panel + "VipPrivilege(Clone)/ScrollLabel(Clone)/ScrollPanel/VipDes"));
        Assert.Contains("[flex_butt04]", host.Show(rows + "#3"));
        Assert.Contains("[flex_butt01]", host.Show(rows + "#1"));

        host.Run("click " + Panel + "LeftTopButton");
        Assert.Equal(UIActiveState.PetMenu, Singleton<UIMainManager>.Instance.ActiveState);
        // The screen is reopened to check the right top button, which leaves for the main game
        // instead of the pet menu.
        host.Run("open VipPrivilege");
        host.Run("click " + Panel + "RightTopButton");
        Assert.Equal(UIActiveState.MainGame, Singleton<UIMainManager>.Instance.ActiveState);
        Assert.Empty(Engine.Errors);
    }
}
