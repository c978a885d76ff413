namespace Toram.Common
{
    /// <summary>What kind of model an NPC part is: a mob, an avatar piece or an NPC model.</summary>
    public enum ModelType
    {
        Mob,
        AvatarBody,
        AvatarChangeBodyTop,
        AvatarChangeBodyBottom,
        AvatarCostume,
        AvatarOption,
        AvatarWeapom,
        AvatarAcce,
        NPC,
    }
}
