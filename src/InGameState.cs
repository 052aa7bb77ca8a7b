/*
 * Game-running state. When its scene loads it records every station, subscribes to station
 * destruction, pauses time and starts the intro text and audio. Once the last recorded station is
 * gone it pauses, swaps to the game-over sound and shows the defeat screen with the elapsed time.
 * OnSetup stores the start time that ElapsedTime depends on.
 */
using System.Collections.Generic;
using UnityEngine;

public class InGameState : IGameState
{
    /// <summary>
    /// Time.time stops advancing while timeScale is 0, so paused time is not counted.
    /// </summary>
    public float ElapsedTime => Time.time - timeOnStart;

    List<Station> allStations = new List<Station>(); 

    float timeOnStart;

    public int SceneId => 1; // hardcoded

    public void OnStationDeath(Station s)
    {
        allStations.Remove(s);
        if (allStations.Count <= 0)
        {
                Defeat();
        }
    }

    public void Defeat()
    {
        Pause();
        AudioManager.Instance.Stop("Theme");
        AudioManager.Instance.Stop("DangerTheme");
        AudioManager.Instance.Play("GameOver");
        UnityEngine.Object.FindObjectOfType<DefeatScreen>().Show(ElapsedTime);
    }

    public void Pause()
    {
        Time.timeScale = 0;
    }

    public void Unpause()
    {
        Time.timeScale = 1;
    }

    public void OnSetup()
    {
        timeOnStart = Time.time;
        Time.timeScale = 1;
    }

    public void OnExitState(IGameState newState)
    {
        // A later game's stations are not this state's.
        Station.OnStationDestruction -= OnStationDeath;
    }

    public void OnUpdate(float dt)
    {
    }

    public void OnSceneLoaded()
    {
        allStations.AddRange(Object.FindObjectsOfType<Station>());
        Station.OnStationDestruction += OnStationDeath;
        // Play resumes only once Unpause sets the time scale back to 1.
        Pause();
        Object.FindObjectOfType<ScrollingText>().BeginShow();
        AudioManager.Instance.StartAudio();
    }
}
