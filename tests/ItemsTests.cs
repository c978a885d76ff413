using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ItemsTests
{
    private const string PopUp = "UIMainManager/PopUpWindowBasePanel(Clone)";

    private static UIPopBaseWindow OpenPopUp(PopBaseWindow contents)
    {
        UIPopBaseWindow popUp = UIPopBaseWindow.CreatePopUpWindow(Singleton<UIMainManager>.Instance.transform);
        popUp.Initialize(contents);
        popUp.Open();
        return popUp;
    }

    [Fact]
    public void MessagePopUpShowsItsTextsAndAnswersWithItsButton()
    {
        GameHost host = FoundationTests.Start();
        List<int> told = new List<int>();
        UIPopBaseWindow popUp = OpenPopUp(new PopUpMessageWindow("Release pet", new[] { "Release Little Fox?", "It cannot be undone." }, 1f, told.Add, "Release"));
        host.Run("step 2");
        Assert.Equal(Vector3.one, popUp.transform.Find("Window").localScale);
        Assert.Equal("PopUpWindowBasePanel(Clone)\n  Window\n    Background [popup_window]\n    TitleParent\n      UILabel(Clone) \"Release pet\"\n"
            + "    MessageParent\n      UILabel(Clone) \"Release Little Fox?\\nIt cannot be undone.\"\n      UIButton(Clone)\n        Background [flex_butt01]\n        Label \"Release\"\n", host.Run("show " + PopUp));
        Assert.Equal(0, popUp.MessageCheck());
        host.Run("click " + PopUp + "/Window/MessageParent/UIButton(Clone)");
        Assert.Equal(1, popUp.MessageCheck());
        Assert.Equal(new[] { 1 }, told);

        // A window reused for new contents shows only those; a button that may not be pushed only closes (2).
        popUp.Initialize(new PopUpMessageWindow("Add a bag slot", "Close", false, new PopUpMessageWindow.MessageData(Vector2.zero, 1f, "The bag is full.", UIWidget.Pivot.Top)));
        host.Run("step");
        Assert.DoesNotContain("Release", host.Run("show " + PopUp));
        host.Run("click " + PopUp + "/Window/MessageParent/UIButton(Clone)");
        Assert.Equal(2, popUp.MessageCheck());
        popUp.Close();
        host.Run("step 2");
        Assert.Equal(Vector3.zero, popUp.transform.Find("Window").localScale);
        popUp.Closed();
        host.Run("step");
        Assert.Null(GameHost.Find(PopUp));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WaitPopUpCountsDownUnlessCancelled()
    {
        GameHost host = FoundationTests.Start();
        UIPopBaseWindow popUp = OpenPopUp(new PopUpLoadingWaitWindow("Recycle", "Recycling...", 1f));
        Assert.Equal(1, popUp.MessageCheck());
        host.Run("step 8");
        Assert.Contains("\"1\"", host.Run("show " + PopUp));
        Assert.Equal(1, popUp.MessageCheck());
        host.Run("step 8");
        Assert.Equal(2, popUp.MessageCheck());
        Assert.Contains("\"0\"", host.Run("show " + PopUp));

        popUp.Initialize(new PopUpLoadingWaitWindow("Recycle", "Recycling...", 4f));
        host.Run("step");
        popUp.MessageAction(3);
        host.Run("step 80");
        Assert.Equal(3, popUp.MessageCheck());
    }

    [Fact]
    public void CheckBoxPopUpReportsTheTickedBitsOnOk()
    {
        GameHost host = FoundationTests.Start();
        GameObject checkBox = Engine.BuildAsset(() =>
        {
            GameObject box = new GameObject("CheckBox");
            box.AddComponent<BoxCollider>();
            box.AddComponent<UILabel>();
            new GameObject("Check").transform.SetParent(box.transform, false);
            return box;
        });
        int reported = -1;
        UIPopBaseWindow popUp = OpenPopUp(new PopUpBitCheckBoxWindow("Sort", "Choose the bags to sort.", 3, bits => reported = bits,
            new[] { "A", "B", "C" }, new[] { new Vector2(-150f, -250f), new Vector2(0f, -250f), new Vector2(150f, -250f) }, checkBox));
        host.Run("step");
        string boxes = PopUp + "/Window/MessageParent/";
        Assert.Contains("CheckBox(Clone) \"A\"\n        Check\n", host.Run("show " + PopUp));
        host.Run("click " + boxes + "CheckBox(Clone)");
        Assert.Null(GameHost.Find(boxes + "CheckBox(Clone)/Check"));
        popUp.MessageParent.GetChild(4).GetComponent<UIEventListener>().onClick(null);
        Assert.Equal(-1, reported);
        host.Run("click " + boxes + "UIButton(Clone)");
        Assert.Equal(6, reported);
        Assert.Equal(1, popUp.MessageCheck());
    }

    [Fact]
    public void LimitedFunctionMessageWaitsForItsAnswer()
    {
        GameHost host = FoundationTests.Start();
        bool closed = false;
        Singleton<FunctionLimitManager>.Instance.ShowLimitedFunctionMessage(() => closed = true);
        host.Run("step 2");
        Assert.Contains("\"This function is locked for now.\"", host.Run("show " + PopUp));
        Assert.False(closed);
        host.Run("click " + PopUp + "/Window/MessageParent/UIButton(Clone)");
        host.Run("step");
        Assert.True(closed);
        Assert.Null(GameHost.Find(PopUp));
    }
}
