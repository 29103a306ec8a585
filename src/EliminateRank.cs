/*
 * Each frame of a started, unpaused knockout race adds to a timer. Once per eliminateInterval it
 * eliminates the remaining racer that MotorInput.Compare sorts last, and it tells PlayExeMessage
 * how many were still in.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knockout races: every eliminateInterval seconds of a started race the last racer still in is
/// eliminated, until one is left.
/// </summary>
public class EliminateRank : MonoBehaviour
{
    public float eliminateInterval = 30f;

    private static EliminateRank ins;
    private List<MotorInput> racers = new List<MotorInput>();
    private float raceTime;

    public static EliminateRank Instance()
    {
        if (ins == null)
        {
            ins = new GameObject("EliminateRank").AddComponent<EliminateRank>();
        }
        return ins;
    }

    public void AddRacer(MotorInput racer)
    {
        // Drops racers whose objects were destroyed before adding, so racers from earlier races do
        // not stay in the list.
        racers.RemoveAll(r => r == null);
        if (!racers.Contains(racer))
        {
            racers.Add(racer);
        }
        // Each added racer restarts the clock, so the first elimination comes eliminateInterval
        // seconds after the last racer joined.
        raceTime = 0;
    }

    void Update()
    {
        if (GameData.selectedLevel == null || GameStaticData.myRaceManager == null)
        {
            return;
        }
        LevelType type = GameData.selectedLevel.levelType;
        if ((type != LevelType.Knockout && type != LevelType.MultiplayerKnockout) || GameStaticData.myRaceManager.raceState != RaceState.Started
            || GameStaticData.pauseController != null && GameStaticData.pauseController.activatePause)
        {
            return;
        }
        raceTime += Time.deltaTime;
        if (raceTime < eliminateInterval)
        {
            return;
        }
        // Time past the interval is dropped: with an interval of 30, a frame reaching 30.02
        // eliminates one racer and restarts the count at 0.
        raceTime = 0;
        List<MotorInput> inRace = racers.FindAll(r => r != null && !r.isEliminated);
        // With one racer or none left, nobody is eliminated, but the timer has still been reset.
        if (inRace.Count <= 1)
        {
            return;
        }
        inRace.Sort(MotorInput.Compare);
        MotorInput last = inRace[inRace.Count - 1];
        last.Eliminate();
        // The count passed still includes the racer just eliminated: with 4 racers in, it passes
        // 4.
        PlayExeMessage.instance.EliminatePlayer(inRace.Count, last.isPlayer);
    }
}
