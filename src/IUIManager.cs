/// <summary>
/// Declares Init, Show and Hide, each void and taking no arguments.
/// </summary>
public interface IUIManager
{
    void Init();
    void Show();
    void Hide();
}
