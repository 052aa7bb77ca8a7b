/// <summary>
/// The menu state, on scene 0, with no setup, load, exit or per-frame work.
/// </summary>
public class MainMenuState : IGameState
{
    public int SceneId => 0;

    public void OnSetup()
    {
    }

    public void OnSceneLoaded()
    {
    }

    public void OnExitState(IGameState newState)
    {
    }

    public void OnUpdate(float dt)
    {
    }
}
