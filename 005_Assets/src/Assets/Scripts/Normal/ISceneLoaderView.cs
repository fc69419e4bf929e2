/// <summary>
/// View contract with parameterless Show and Hide methods for a scene loader.
/// </summary>
public interface ISceneLoaderView
{
    void Show();

    void Hide();
}
