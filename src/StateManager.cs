/*
 * Keeps one persistent manager object and a static current game state. Assigning CurrentGameState
 * calls the old state's exit hook, announces the change, runs the new state's setup, and loads its
 * scene unless SceneId is -1. The sceneLoaded hook then calls the new state's OnSceneLoaded.
 * Update forwards frame time to the state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StateManager : MonoBehaviour
{
    static IGameState currentGameState;
    static StateManager instance;
    public static IGameState CurrentGameState
    {
        get => currentGameState;
        set
        {
            currentGameState?.OnExitState(value);
            currentGameState = value;
            // Listeners also hear a change to null, before the early return.
            OnStateChange?.Invoke(currentGameState);

            if (value == null)
                return;
            
            value.OnSetup();
            
            if (value.SceneId != -1)
                SceneManager.LoadScene(value.SceneId);
        }
    }

    public static event System.Action<IGameState> OnStateChange;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject); // there can only ever be one state manager alive at any time
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        if (CurrentGameState is null)
        {
            // The menu state is set through the field, which skips the setter's scene load, and
            // its load hook is called directly for the scene already open.
            SceneManager.sceneLoaded += (a, lsm) => CurrentGameState.OnSceneLoaded();
            currentGameState = new MainMenuState();
            currentGameState.OnSetup();
            currentGameState.OnSceneLoaded();
        }
    }

    void Start()
    {
    }

    void Update()
    {
        CurrentGameState?.OnUpdate(Time.deltaTime);
    }
}
