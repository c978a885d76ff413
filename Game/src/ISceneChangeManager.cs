/// <summary>
/// A manager that GameManager tells when the player enters a field scene and when it leaves it.
/// </summary>
public interface ISceneChangeManager
{
    void OnEnter();

    void OnLeave();
}
