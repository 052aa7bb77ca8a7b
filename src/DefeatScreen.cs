using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the time survived when every station is lost. Stays on an active object so that
/// InGameState finds it; the panel starts hidden.
/// </summary>
public class DefeatScreen : MonoBehaviour
{
    [SerializeField] private GameObject panel;

    [SerializeField] private Text timeText;

    public void Show(float time)
    {
        panel.SetActive(true);
        timeText.text = $"You survived {time:0.0} seconds";
    }
}
