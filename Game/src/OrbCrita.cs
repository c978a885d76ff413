/*
 * Reads crista skill and map records from binary readers and works out which triangles a set of
 * active nodes completes. The layout has a ring of nodes 1 to 6 around centre 13, plus outer nodes
 * 7 to 12 that each touch two neighbouring ring nodes. CristaUtility keeps shared static state:
 * CheckAllLevel writes each node's colour into color_indexDic, each colour's grouped triangles
 * into color_triggerDic, and, through CheckCommLevel, each node's group size into node_level,
 * which CheckLevelByNodeId and CheckColorByNodeId read afterwards. node_level is emptied only by
 * node_levelClear, so stale levels stay until it is called. CristatPet maps a pet's node list onto
 * equipment types.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Toram.Common;
using Toram.Common.Items;
using UnityEngine;
public class CristaSkillData
{
    /// <summary>
    /// Read as Int16 and widened to int.
    /// </summary>
    public int type;
    /// <summary>
    /// Fixed at ten entries; setData fills all of them, and capId[i] pairs with capVal[i].
    /// </summary>
    public Int16[] capId = new Int16[10];
    public Int16[] capVal = new Int16[10];
    // reader
    public void setData(BinaryReader reader)
    {
        // Record layout is one Int16 type followed by ten interleaved (capId, capVal) Int16 pairs,
        // 42 bytes in all, and the reader is left just past them.
        type = reader.ReadInt16();
        for (int i = 0; i < 10; i++)
        {
            capId[i] = reader.ReadInt16();
            capVal[i] = reader.ReadInt16();
        }
    }
}

public class CristaMapData
{
    public int mapID;
    public Dictionary<int, int> skillID = new Dictionary<int, int>();
    // reader
    public void setData(BinaryReader reader)
    {
        // Reads seven Int16 values under keys 1 to 7 and does not set mapID; Dictionary.Add throws
        // on a second call for the same instance because those keys already exist.
        for (int i = 1; i <= 7; i++)
        {
            skillID.Add(i, reader.ReadInt16());
        }
    }
}


/// <summary>
/// クリスタ孔のレベル情報
/// </summary>
public class CristatData
{
    /// <summary>
    /// レベル
    /// </summary>
    public int level;
    /// <summary>
    /// Ids of the map_Trigger triangles that CheckCommLevel put into one connected group; level
    /// equals their count.
    /// </summary>
    public List<int> m_Trigger = new List<int>();
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CristatData(){}
}


public class CristatPet
{
    private int petId;
    //菲儿是否已出站
    private bool isOut;

    //装备品类型-节点Id（在LV-Exp表）
    private Dictionary<int, int> equipType_NodeDic;
    /// <summary>
    /// Maps equipment types 1 to 10 to the node id placed on them, with 0 meaning none; the
    /// property hands out the dictionary itself, so edits through it change this pet's state.
    /// </summary>
    public Dictionary<int, int> EquipType_NodeDic { get { return equipType_NodeDic; } }

    //节点Id（在LV-Exp表）-装备品类型
    private Dictionary<int, int> node_EquipTypeDic;
    public Dictionary<int, int> Node_EquipTypeDic { get { return node_EquipTypeDic; } }

    //菲儿id
    public int PetId
    {
        get {return petId; }
        set { petId = value; }
    }

    //菲儿装备的节点Id列表
    public List<int> nodeList {get; set;}
    //菲儿色
    public List<int> cristaColor {get; set;}

    //菲儿是否已随访
    public bool IsOut
    {
        get { return isOut; }
        set { isOut = value; }
    }

    public CristatPet()
    {
        //初始化
        equipType_NodeDic = new Dictionary<int, int>()
        {
            {1,0},
            {2,0},
            {3,0},
            {4,0},
            {5,0},
            {6,0},
            {7,0},
            {8,0},
            {9,0},
            {10,0},
        };

        // Fixed node-to-type table: nodes 7, 8 and 9 share type 4, nodes 10 to 12 share type 7,
        // and node 13 maps to 0, which lies outside the type keys 1 to 10.
        node_EquipTypeDic = new Dictionary<int, int>()
        {
            {1,1},
            {2,6},
            {3,3},
            {4,9},
            {5,5},
            {6,8},
            {7,4},
            {8,4},
            {9,4},
            {10,7},
            {11,7},
            {12,7},
            {13,0},
        };
    }

    /// <summary>
    /// Each element used must be a key of node_EquipTypeDic (1 to 13) or the lookup throws; where
    /// nodes share a type the later one wins, so {7, 9, 2, x} sets type 4 to 7 then 9, type 6 to 2,
    /// and ignores x.
    /// </summary>
    public void initData(List<int> nodeList_)
    {
        //初始化
        for (int i = 1; i <= 10; i++)
        {
            // Clears types 1 to 10 so nodes from an earlier call do not linger; a key 0 added by
            // node 13 is overwritten on later calls but never reset here.
            equipType_NodeDic[i]=0;
        }

        // Count-1 skips the last element; an empty list gives -1, so the loop does not run.
        for (int i = 0; i < nodeList_.Count-1; i++)//最后一项需要移除
        {
            int type = node_EquipTypeDic[nodeList_[i]];
            equipType_NodeDic[type] = nodeList_[i];

        }

        // Kept as a copy, so later changes to the caller's list do not reach nodeList; cristaColor
        // is replaced with a new 1 to 6 list on every call.
        nodeList = new List<int>(nodeList_);
        List<int> colorList = new List<int>{1,2,3,4,5,6};
        cristaColor = colorList;
    }


  

}


/// <summary>
/// map_Trigger lists 12 triangles by node ids in ascending order: 1 to 6 join two neighbouring ring
/// nodes with centre 13, and 7 to 12 join two ring nodes with one outer node. map_nearPoint is the
/// symmetric adjacency list for the same layout.
/// </summary>
public static class CristaUtility
{
    //绿色基础节点 -联通
    public static Dictionary<int, List<int>> map_Trigger = new Dictionary<int, List<int>>()
    {
        { 1,new List<int>(){1,2,13}},
        { 2,new List<int>(){2,3,13}},
        { 3,new List<int>(){3,4,13}},
        { 4,new List<int>(){4,5,13}},
        { 5,new List<int>(){5,6,13}},
        { 6,new List<int>(){1,6,13}},
        { 7,new List<int>(){1,2,8}},
        { 8,new List<int>(){2,3,9}},
        { 9,new List<int>(){3,4,10}},
        { 10,new List<int>(){4,5,11}},
        { 11,new List<int>(){5,6,12}},
        { 12,new List<int>(){1,6,7}},
    };
    //绿色基础节点  -点
    public static Dictionary<int, List<int>> map_nearPoint = new Dictionary<int, List<int>>()
    {
        { 1,new List<int>(){2,6,7,8,13}},
        { 2,new List<int>(){1,3,8,9,13}},
        { 3,new List<int>(){2,4,9,10,13}},
        { 4,new List<int>(){3,5,10,11,13}},
        { 5,new List<int>(){4,6,11,12,13}},
        { 6,new List<int>(){1,5,7,12,13}},
        { 7,new List<int>(){1,6}},
        { 8,new List<int>(){1,2}},
        { 9,new List<int>(){2,3}},
        { 10,new List<int>(){3,4}},
        { 11,new List<int>(){4,5}},
        { 12,new List<int>(){5,6}},
        { 13,new List<int>(){1,2,3,4,5,6}},
    };



    private static List<int> trigger_comom = new List<int>();    //目前激活的共同三个点
    /// <summary>
    /// CheckCommLevel empties trigger before it returns, so it holds nothing between calls.
    /// </summary>
    private static List<int> trigger = new List<int>();          //目前激活的所有共同三个点 


    /// <summary>
    /// Maps each node id to the triangle count of the last group that contained it.
    /// </summary>
    private static Dictionary<int, int> node_level = new Dictionary<int, int>();//节点index 级别

    // 节点index 颜色
    public static Dictionary<int,CristaColor> color_indexDic = new Dictionary<int, CristaColor>()
    {
        { 1, CristaColor.Blue},
        { 2, CristaColor.Blue},
        { 3, CristaColor.Blue},
        { 4, CristaColor.Blue},
        { 5, CristaColor.Blue},
        { 6, CristaColor.Blue},
        { 7, CristaColor.Blue},
        { 8, CristaColor.Blue},
        { 9, CristaColor.Blue},
        { 10, CristaColor.Blue},
        { 11, CristaColor.Blue},
        { 12, CristaColor.Blue},
        { 13, CristaColor.Blue},
    };

    //颜色  激活三角形的index
    public static Dictionary<CristaColor, List<int>> color_triggerDic = new Dictionary<CristaColor, List<int>>();


    //获取级别
    public static int CheckLevelByNodeId(int index)
    {
        // Nodes in no completed triangle since the last node_levelClear report 0.
        if (node_level.ContainsKey(index))
        {
            return node_level[index];
        }
        else
        {
            return 0;
        }
    }

    //清空级别
    public static void node_levelClear()
    {
        node_level.Clear();
    }

    //获取颜色
    public static CristaColor CheckColorByNodeId(int index)
    {
        // Unknown ids fall back to Blue, which is also every node's starting colour.
        if (color_indexDic.ContainsKey(index))
        {
            return color_indexDic[index];
        }
        else
        {
            return CristaColor.Blue;
        }
    }

    //根据激活的节点 得到临级数
    private static List<CristatData> CheckCommLevel(List<int> list_crista)
    {
        // Example: {1,2,3,13} fires triangles 1 {1,2,13} and 2 {2,3,13}, which share edge 2-13, so
        // they form one group of level 2, and nodes 1, 2, 3 and 13 all get level 2.
        List<CristatData> list_return = new List<CristatData>();
        List<int> list_src = new List<int>();       //走过的点集合
        List<int> end_list = new List<int>();            //完成走过的集合
        List<int> list_trigger_ = new List<int>();     //当前级别激活trigger


        //触发的蓝色节点
        for (int i = 1; i <= 12; i++)
        {
            // A triangle fires when IsContain finds three matching entries in list_crista.
            if (IsContain(list_crista, map_Trigger[i]))
            {
                trigger.Add(i);
            }
        }
        // With no triangle, trigger is already empty and node_level is left as it was.
        if (trigger.Count == 0)
            return new List<CristatData>();

        //求最大子集
        list_src.Clear();
        list_trigger_.Clear();
        // Seeds the group with the first triangle's nodes; that triangle matches itself, so the
        // first pass after any seed joins at least one triangle.
        list_src = new List<int>(map_Trigger[trigger[0]]);
        int level = 0;
        while (trigger.Count > 0)
        {
            for (int i = 0; i < trigger.Count; i++)
            {
                List<int> list_dest = map_Trigger[trigger[i]];

                // Joins triangles that share an edge (two nodes) with the group; list_src grows
                // during the pass, so later triangles can join through earlier ones, and any that
                // are missed are retried on the next pass.
                if (IsContainPoint(list_src, list_dest))
                {
                    // Passes a copy because ListUnion trims its second argument, which would
                    // otherwise alter the static map_Trigger entry.
                    ListUnion(list_src, new List<int>(list_dest));
                    end_list.Add(trigger[i]);


                    list_trigger_.Add(trigger[i]);
                    level++;
                }
            }
            // Closes a group when a pass adds nothing or when every remaining triangle joined.
            // Example: {1,2,8,4,5,11} fires triangles 7 and 10; pass one joins 7, pass two joins
            // nothing and closes [7] at level 1, then the seed moves to 10 and pass three closes
            // [10].
            if (end_list.Count == 0 || end_list.Count == trigger.Count)
            {
                CristatData data = new CristatData();
                data.level = level;
                data.m_Trigger = new List<int>(list_trigger_);

                list_return.Add(data);
                list_trigger_.Clear();
                level = 0;
            }

            // Each pass that joins something shrinks trigger, which is what ends the loop.
            trigger.RemoveAll(x => end_list.Contains(x));
            if (trigger.Count > 0 && end_list.Count == 0)
            {
                // After a closed group, starts a new group from the next unjoined triangle.
                list_src = new List<int>(map_Trigger[trigger[0]]);
            }
            end_list.Clear();
        }

        // Every node of a grouped triangle takes that group's level; a node in two groups, such as
        // centre 13 in separate triangles 1 and 3, keeps the later group's level.
        foreach (CristatData v in list_return)
        {
            for (int i = 0; i < v.m_Trigger.Count; i++)
            {
                List<int> list = map_Trigger[v.m_Trigger[i]];
                for (int j = 0; j < list.Count; j++)
                {
                    int nodeId = list[j];

                    if (!node_level.ContainsKey(nodeId))
                    {
                        node_level.Add(nodeId, v.level);
                    }
                    else
                    {
                        node_level[nodeId] = v.level;
                    }
                }
            }
        }

        return new List<CristatData>(list_return);
    }


    /// <summary>
    /// color_triggerDic is rebuilt on each call, but color_indexDic and node_level keep earlier
    /// values for nodes absent from map.
    /// </summary>
    public static void CheckAllLevel(Dictionary<CristaColor, List<int>> map)
    {
        color_triggerDic.Clear();
        foreach (KeyValuePair<CristaColor, List<int>> data in map)
        {
            data.Value.ForEach(x =>
            {
                // Ids outside 1 to 13 get no colour but are still passed on to CheckCommLevel.
                if (color_indexDic.ContainsKey(x))
                {
                    color_indexDic[x] = data.Key;
                }
            });

            // Every colour in map gets a key, so colours with fewer than three nodes map to an
            // empty list.
            if (!color_triggerDic.ContainsKey(data.Key))
            {
                color_triggerDic.Add(data.Key, new List<int>());
            }

            if (data.Value.Count >= 3)
            {
                List<CristatData> result = CheckCommLevel(new List<int>(data.Value));
                result.ForEach(x =>
                {
                    color_triggerDic[data.Key].AddRange(x.m_Trigger);
                });


            }
        }
    }
    //激活的线索
    public static List<Pair<int, int>> CheckCommLine(List<int> list_crista)
    {
        List<Pair<int, int>> list_return = new List<Pair<int, int>>();
        // Indexed by node id minus 1, so ids must be 1 to 13; map_nearPoint also throws for any
        // other id.
        bool[][] isCount = new bool[13][];


        for (int i = 0; i < 13; i++)
        {
            isCount[i] = new bool[13];
            for (int j = 0; j < 13; j++)
            {
                isCount[i][j] = false;
            }
        }

        for (int i = 0; i < list_crista.Count; i++)
        {
           for (int j = 0; j < map_nearPoint[list_crista[i]].Count; j++)
            {

                int point = list_crista[i];
                int point_Next = map_nearPoint[list_crista[i]][j];

                if (!list_crista.Contains(point_Next))
                    continue;

                // Checking both orientations keeps each undirected edge once, oriented from the
                // node met first: {1,2,13} gives (1,2) and (1,13) from node 1, then (2,13) from
                // node 2.
                if (isCount[point - 1][point_Next - 1] == false && isCount[point_Next - 1][point - 1] == false)
                {
                    isCount[point - 1][point_Next - 1] = true;
                    Pair<int, int> pair = new Pair<int, int>(point, point_Next);
                    list_return.Add(pair);
                }

            }



        }


        return list_return;
    }

    //把连接点组成 一个在map_nearPoint 的 key的 pairint
    public static List<PairInt> CheckCommLine2(List<int> triggerlist)
    {
        // Dictionary keys gather the triangles' sides, so a side shared by two triangles appears
        // once as far as PairInt's equality matches them; since map_Trigger lists are ascending,
        // both triangles build such a side alike, e.g. (2,13) from triangles 1 and 2. The counts
        // are not returned.
        Dictionary<PairInt, int> map = new Dictionary<PairInt, int>();
        List<PairInt> map_return = new List<PairInt>();
        for (int i = 0; i < triggerlist.Count; i++)
        {
            int trigger = triggerlist[i];
            List<int> list = map_Trigger[trigger];

            PairInt pair1 = new PairInt(list[0], list[1]);
            PairInt pair2 = new PairInt(list[0], list[2]);
            PairInt pair3 = new PairInt(list[1], list[2]);
            if (!map.ContainsKey(pair1))
            {
                map.Add(pair1, 0);
            }
            else
            {
                map[pair1]++;
            }

            if (!map.ContainsKey(pair2))
            {
                map.Add(pair2, 0);
            }
            else
            {
                map[pair2]++;
            }
            if (!map.ContainsKey(pair3))
            {
                map.Add(pair3, 0);
            }
            else
            {
                map[pair3]++;
            }
        }

        foreach (KeyValuePair<PairInt, int> item in map)
        {
            map_return.Add(item.Key);
        }
        return map_return;
    }



    /// <summary>
    /// 包含两个点
    /// </summary>
    private static bool IsContainPoint(List<int> src, List<int> dir)
    {
        bool isContain = false;
        List<int> result = new List<int>();
        // Two matches mean src shares at least an edge with a triangle given as dir.
        result = src.FindAll(xx => { return dir.Contains(xx); });
        if (result.Count >= 2)
        {
            isContain = true;
        }
        else
        {
            isContain = false;
        }

        return isContain;
    }
    /// <summary>
    ///  包含三个点
    /// </summary>
    private static bool IsContain(List<int> src, List<int> dir)
    {
        bool isContain = false;
        List<int> result = new List<int>();
        // Three matches cover every node of a three-node triangle when src holds no repeated ids.
        result = src.FindAll(xx => { return dir.Contains(xx); });
        if (result.Count >= 3)
        {
            isContain = true;
        }
        else
        {
            isContain = false;
        }

        return isContain;
    }

    /// <summary>
    ///  合并集合
    /// </summary>
    private static void ListUnion(List<int> src,List<int> dir)
    {
        // Removes from dir the nodes already in src and appends the rest, so src stays free of
        // repeats if it began that way.
        dir.RemoveAll(x => src.Contains(x));
        src.AddRange(dir);
    }

    private static void ListConcat(List<int> src, List<int> dir)
    {
    }



}
