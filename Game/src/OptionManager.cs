/// <summary>
/// The player's options, by group; each group keeps its values in PlayerPrefs.
/// </summary>
public class OptionManager : Singleton<OptionManager>
{
    public OptionsSystem OptionsSystem { get; private set; } = new OptionsSystem();

    public OptionsGraphics OptionsGraphics { get; private set; } = new OptionsGraphics();

    public OptionChat OptionChat { get; private set; } = new OptionChat();
}
