using Toram.Common.Field;

/// <summary>
/// The field the player is in: the kind of room it is. The field layer that loads fields is not in
/// this project; it sets RoomType when a field is entered.
/// </summary>
public class FieldManager : Singleton<FieldManager>
{
    public FieldRoomType RoomType { get; set; }
}
