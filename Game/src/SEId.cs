/// <summary>
/// The sound effects the screens play (SoundManager.PlaySE).
/// </summary>
public enum SEId
{
    Enter,
    BackPage,
    NextPage,
    MenuClose,
    Error,
    Warring,
}
