/*
 * Menu button handlers; Play swaps in a fresh InGameState, whose StateManager setter loads its
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void Button_Play()
    {
        StateManager.CurrentGameState = new InGameState();
    }

    public void Button_Credits()
    {

    }

    public void Button_Quit()
    {
        Application.Quit();
    }


}
