/*
 * Stores recycle rewards per item id and tracks whether a recycle response has arrived since the
 * last check. A success replaces earlier rewards for that id, while a failure only flips the
 * flags; unknown ids return null.
 */
using System.Collections.Generic;
using Toram.Common;
using Toram.Common.Items;
using Toram.Common.Trophies;

public class OrbMagicCristaItemManager
{
    bool receiveSuccess = false;
    bool receiveFailure = false;

    Dictionary<int, RewardData[]> orbMagicCristaRecycleRewardDataList = new Dictionary<int, RewardData[]>();

    public bool ReceiveFailure { get { return receiveFailure; } }

    public void ReceiveRecycleItem(int itemId, RewardResponseData rewardData)
    {
        if (orbMagicCristaRecycleRewardDataList.ContainsKey(itemId)) orbMagicCristaRecycleRewardDataList[itemId] = rewardData.RewardItem;
        else orbMagicCristaRecycleRewardDataList.Add(itemId, rewardData.RewardItem);

        receiveSuccess = true;
        receiveFailure = false;
    }

    public RewardData[] GetReceiverRecycleItem(int itemId)
    {
        if (!orbMagicCristaRecycleRewardDataList.ContainsKey(itemId)) return null;

        return orbMagicCristaRecycleRewardDataList[itemId];
    }
    
    public void ReceiveRecycleItemFailure()
    {
        receiveSuccess = false;
        receiveFailure = true;
    }

    public bool CheckPetRecycle()
    {
        // Returns true until a response is recorded; the next call clears both flags and returns
        // false.
        if (receiveFailure || receiveSuccess)
        {
            receiveFailure = false;
            receiveSuccess = false;

            return false;
        }

        return true;
    }
}
