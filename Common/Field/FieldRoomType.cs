namespace Toram.Common.Field
{
    /// <summary>The kind of room a field is: an open field, a duel court or a room of one's own.</summary>
    public enum FieldRoomType
    {
        Normal,
        DuelCourtRoom,
        IndividualRoom,
    }
}
