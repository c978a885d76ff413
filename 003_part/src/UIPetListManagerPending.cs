using Toram.Common.Trophies;

/// <summary>
/// Holds the place of the pet list screen (UIPetListManager.cs, issue 7) while that file does not
/// compile: PetMobManager.OnPetRemoved hands it the reply to a pet's removal, which goes nowhere
/// yet. Issue 7 deletes this file when it drops UIPetListManager.cs's Compile Remove line.
/// </summary>
public class UIPetListManager : Singleton<UIPetListManager>
{
    public void OnPetDelItemResponse(RewardResponseData rewardResponseDat, int petIndex)
    {
    }
}
