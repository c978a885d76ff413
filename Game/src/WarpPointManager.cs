/*
 * Holds static warp point settings: a count and a flag for whether favorites can be set, with
 * UpdateWarpPointNum simply overwriting the count.
 */
using UnityEngine;

public class WarpPointManager
{
    //ワープポイントの個数
    private static int warpPointNum = 0;
    public static int WarpPointNum { get { return warpPointNum; } set { warpPointNum = value; } }

    //ワープポイントにお気に入りを登録できるかイベントごとの変更をチェック
    private static bool canSetFavorite;
    public static bool CanSetFavorite { get { return canSetFavorite; } set { canSetFavorite = value; } }

    //ワープポイント変更時に行う処置
    public static void UpdateWarpPointNum(int warpPointNum)
    {
        WarpPointNum = warpPointNum;
    }
}
