using System.Collections;
using UnityEngine;

/// <summary>
/// The intro text. Scrolls in real time while the game is paused, then unpauses it.
/// </summary>
public class ScrollingText : MonoBehaviour
{
    [SerializeField] private float scrollSpeed;

    [SerializeField] private float scrollLength;

    /// <summary>
    /// Set while the text scrolls, null once it stops.
    /// </summary>
    public Coroutine ScrollingRoutine;

    public void BeginShow()
    {
        gameObject.SetActive(true);
        ScrollingRoutine = StartCoroutine(Scroll());
    }

    public void StopShow()
    {
        ScrollingRoutine = null;
        gameObject.SetActive(false);
        (StateManager.CurrentGameState as InGameState)?.Unpause();
    }

    private IEnumerator Scroll()
    {
        // Real time, since the game is paused at timeScale 0.
        var start = transform.localPosition;
        for (float scrolled = 0; scrolled < scrollLength; scrolled += scrollSpeed * Time.unscaledDeltaTime)
        {
            transform.localPosition = start + Vector3.up * scrolled;
            yield return null;
        }

        StopShow();
    }
}
