/// <summary>
/// A state of the game, run by StateManager.
/// </summary>
public interface IGameState
{
    /// <summary>
    /// Build index of the state's scene, or -1 to stay in the current one.
    /// </summary>
    int SceneId { get; }

    void OnSetup();

    void OnSceneLoaded();

    void OnExitState(IGameState newState);

    void OnUpdate(float dt);
}
