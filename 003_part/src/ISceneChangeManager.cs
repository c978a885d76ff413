/// <summary>A scene manager that GameManager tells when the field is entered and left.</summary>
public interface ISceneChangeManager
{
    void OnEnter();
    void OnLeave();
}
