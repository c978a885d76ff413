/*
 * Displays a ranking panel that switches between personal and guild rankings and among difficulty
 * levels. Start sets up the main UI buttons and requests personal ranks for difficulty -1. Rank
 * data is fed in from outside: refreshRankData empties ranklist, addList appends rows,
 * refreshMyRankData stores the player's ranks, and refresh rebuilds the scroll rows and rank
 * lines. OnSelect, OnPersonRanking and OnGhRanking change difficult or isGuildRanking and send a
 * new request; setMyRank reads isGuildRanking when the list is refreshed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIRanking : UIBaseMenuPanel {
    [SerializeField]
    protected UIScrollWindow scrollWindow;
    [SerializeField]
    private GameObject itemObject;


    [SerializeField]
    private UILabel rankLabel;

    [SerializeField]
    private UILabel rankLabel2;
    [SerializeField]
    private UILabel rankLabel3;

    [SerializeField]
    private UILabel rankText;

    [SerializeField]
    private UILabel myRankText;
    [SerializeField]
    private UILabel myBestRankText;

    /// <summary>
    /// Stored by refreshMyRankData, but shown only when refreshList next calls setMyRank.
    /// </summary>
    private int nMyRank;
    private int nMyBestRank;

    [SerializeField]
    protected float scrollHeight = 50.0f;
    /// <summary>
    /// Difficulty sent with every rank request; OnSelect keeps it within -1..4.
    /// </summary>
    private int difficult = -1;

    List<RankBaseItem> ranklist = new List<RankBaseItem>();
    private bool isGuildRanking =false;

    private void Awake()
    {
    }

    private void Start()
    {  
        Singleton<UIMainManager>.Instance.ElicitMainUI(UIMainManager.UIElicitFlag.InputFadeOut, 5);
        Singleton<UIMainManager>.Instance.SetRightTopButtonType(UITopButtonBase.ActionSystemType.Close);
        Singleton<UIMainManager>.Instance.SetLeftTopButtonType(UITopButtonBase.ActionSystemType.Retrun);
        
        Singleton<GameManager>.Instance.send_GetPersonalRank(-1);
        systemTextManager = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
    }

    private void Update()
    {
    }

    public void refresh()
    {
        refreshList();
    }

    private void refreshList()
    {
        // Removes earlier rows so repeated refreshes don't stack copies.
        scrollWindow.AllClear();

        // The template is enabled so clones start active, then disabled after the loop so it never
        // shows as a row.
        itemObject.SetActive(true);

        for (int i = 0; i < ranklist.Count; i++)
        {
            GameObject newitem = Instantiate(itemObject) as GameObject;
            newitem.transform.position = Vector3.zero;
            // Rows stack downward one scrollHeight apart, offset half a row: with 50, row 0 sits
            // at y = -25 and row 2 at y = -125.
            newitem.transform.localPosition = Vector3.down * scrollHeight * i + Vector3.down * scrollHeight * 0.5f + Vector3.right * 1.0f;
            newitem.GetComponent<UIRankItem>().SetLabel(ranklist[i].strLabel1, ranklist[i].strLabel2, ranklist[i].strLabel3, ranklist[i].strLabel4);
            scrollWindow.AddButton(newitem);
        }

        // Scroll height is rows times scrollHeight, e.g. 10 rows give 500; an empty list gives
        // zero.
        scrollWindow.ScrollArea(Vector3.one, Vector2.up * (ranklist.Count) * scrollHeight);

        itemObject.SetActive(false);
        setMyRank();
    }

    private void OnSelect(int index)
    {
        // Cycles difficult through -1..4, wrapping both ways; from -1 with index -1 this gives
        // choice = 5, so difficult becomes 4.
        var choice = (6 + difficult + index + 1) % 6;
        difficult = choice - 1;


        // The text key uses choice, which is difficult + 1, so keys run DungeonChoose0..5.
        rankText.text = systemTextManager.Get("DungeonChoose"+(choice));

        // isGuildRanking selects which ranking is re-requested: guild when true, personal when false.
        if (isGuildRanking)
        {
            Singleton<GameManager>.Instance.send_GetGhRank(difficult);
        }
        else
        {
            Singleton<GameManager>.Instance.send_GetPersonalRank(difficult);
        }
        
    }

    /// <summary>
    /// Nothing is displayed until refresh, and entries pile up until refreshRankData clears them.
    /// </summary>
    public void addList(RankBaseItem item)
    {
        ranklist.Add(item);
    }

    public void refreshMyRankData(int myRank,int myBestRank)
    {
        nMyRank = myRank;
        nMyBestRank = myBestRank;

    }
    public void refreshRankData()
    {
        ranklist.Clear();
    }
    //个人排行榜
    private void OnPersonRanking()
    {
        isGuildRanking = false;
        Singleton<GameManager>.Instance.send_GetPersonalRank(difficult);

        
        
        // Personal mode labels the columns as player nickname and guild.
        rankLabel2.GetComponent<LocalizeText>().setKey("PlayNick");

        rankLabel3.GetComponent<LocalizeText>().setKey("GuildName");

    }

    private void OnGhRanking()
    {
        isGuildRanking = true;
        Singleton<GameManager>.Instance.send_GetGhRank(difficult);

        rankLabel2.GetComponent<LocalizeText>().setKey("GuildName");

        rankLabel3.GetComponent<LocalizeText>().setKey("GuildMember");
    }

    private void setMyRank()
    {
        // Only the text prefix differs between modes; ranks are appended as plain integers.
        if (isGuildRanking)
        {
            myRankText.text = systemTextManager.Get("MyGuildRank")+ nMyRank;
            myBestRankText.text = systemTextManager.Get("BestRank") + nMyBestRank;
        }
        else
        {
            myRankText.text = systemTextManager.Get("MyPersonalRank")  + nMyRank;

            myBestRankText.text = systemTextManager.Get("BestRank") + nMyBestRank;
        }
    }
}
