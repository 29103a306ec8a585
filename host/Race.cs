using System.Collections.Generic;
using RacingGameKit;
using UnityEngine;

/// <summary>
/// A level scene as it holds a race, built when the game loads a level and dropped when it loads
/// another: the race manager (the "Race" prefab) with its distance points, a straight course of
/// pointsPerLap points a lap, spacing apart; the player's bike and one AI bike for each of the
/// level's aiInfos, side by side on the grid past the first point.
/// </summary>
public static class Race
{
    public const float spacing = 25f;
    public const int pointsPerLap = 24;
    static readonly List<GameObject> roots = new List<GameObject>();

    public static void Load(string scene)
    {
        foreach (GameObject root in roots)
        {
            Object.Destroy(root);
        }
        roots.Clear();
        if (scene != "EmptyScene")
        {
            Build(GameData.selectedLevel);
        }
    }

    static void Build(LevelData level)
    {
        GameObject race = (GameObject)Object.Instantiate(Resources.Load("Race"));
        race.name = "Race";
        roots.Add(race);
        GameObject points = new GameObject("DistancePoints");
        points.transform.parent = race.transform;
        for (int i = 0; i <= pointsPerLap * System.Math.Max(1, level.lapCount); i++)
        {
            GameObject point = new GameObject("DP" + i);
            point.transform.parent = points.transform;
            point.transform.position = new Vector3(0f, 0f, i * spacing);
        }
        GameStaticData.raceManager.DistanceTransformContainer = points;
        race.AddComponent<PauseController>();
        MotorInputPlayer player = Bike<MotorInputPlayer>("Player", 0);
        player.cameras = new[] { Child(player.gameObject, "BehindCamera"), Child(player.gameObject, "FrontCamera") };
        player.cameras[0].AddComponent<Camera>();
        player.cameras[1].AddComponent<Camera>().gameObject.SetActive(false);
        for (int i = 1; i <= level.aiInfos.Length && level.aiInfos[i - 1] != null; i++)
        {
            MotorInputAi ai = Bike<MotorInputAi>("AI" + i, i);
            Scene.Wire(ai.gameObject.AddComponent<MinimapTag>(), ai.gameObject, 0);
            ai.OnSpawn(i);
        }
    }

    static T Bike<T>(string name, int slot) where T : MotorInput
    {
        GameObject bike = new GameObject(name);
        roots.Add(bike);
        bike.SetActive(false);
        bike.layer = LayerMask.NameToLayer("Motor");
        bike.transform.position = new Vector3(slot % 2 * 4f - 2f, 0f, 2.5f * (9 - slot));
        bike.AddComponent<Rigidbody>();
        bike.AddComponent<Collider>();
        bike.AddComponent<Renderer>();
        T input = bike.AddComponent<T>();
        input.rr = bike.AddComponent<Racer_Register>();
        input.control = bike.AddComponent<MotorControl>();
        input.missile = (GameObject)Resources.Load("Missile");
        input.missileStartPoint = new[] { Child(bike, "Missile_Pos").transform };
        Scene.Wire(input, bike, 0);
        input.attackSetting.attackLayer = 1 << bike.layer;
        input.shieldTrigger.gameObject.SetActive(false);
        input.startSprintEffect.SetActive(false);
        input.resetSprintEffect.SetActive(false);
        bike.SetActive(true);
        return input;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        return go;
    }
}
