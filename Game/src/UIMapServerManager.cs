using UnityEngine;

/// <summary>
/// Static holder for a warp point count, shared across all callers.
/// </summary>
public class UIMapServerManager
{
    //ワープポイントの個数
    private static int warpPintNum = 0;
    public static int WarpPintNum { get { return warpPintNum; } set { warpPintNum = value; } }

    //ワープポイントの個数を変更する
    public static void UpdateWarpPointCapacity(int warpPointNum)
    {
        WarpPintNum = warpPointNum;
    }
}
