/// <summary>
/// The two top buttons of the main panel. The open panel sets what each one does; the button
/// shows it, and its click reaches the panel through UIMainManager.
/// </summary>
public static class UITopButtonBase
{
    public enum ActionSystemType
    {
        Close,
        Retrun,
    }
}
