/*
 * Holds a static warp point count, which UpdateWarpPointCapacity simply overwrites through the
 * WarpPointNum property.
 */
using UnityEngine;

public class UIMapServerManager
{
    //ワープポイントの個数
    private static int warpPointNum = 0;
    public static int WarpPointNum { get { return warpPointNum; } set { warpPointNum = value; } }

    //ワープポイントの個数を変更する
    public static void UpdateWarpPointCapacity(int warpPointNum)
    {
        WarpPointNum = warpPointNum;
    }
}
