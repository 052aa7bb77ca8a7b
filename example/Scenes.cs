using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The game's two scenes as its scene files would hold them, with the serialized fields, private
/// ones too, set as Unity's serializer would.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A fresh engine with build index 0 loaded, as the player starts.
    /// </summary>
    public static void Start()
    {
        Engine.Reset(Menu, Game);
        SceneManager.LoadScene(0);
    }

    static void Menu()
    {
        new GameObject("StateManager").AddComponent<StateManager>();
        new GameObject("Canvas").AddComponent<MainMenu>();
    }

    static void Game()
    {
        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.sounds = new[] { ("PlayerEngineStart", 3), ("Theme", 60), ("DangerTheme", 60), ("GameOver", 4), ("CannonOn", 1), ("CannonOff", 1) }
            .Select(s => new Sound { name = s.Item1, clip = AudioClip.Create(s.Item1, s.Item2 * 44100, 1, 44100, false), volume = 1, pitch = 1 }).ToArray();

        // Prefabs sit under an inactive holder: they take no part in the scene, their copies do.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var bullet = Make<Bullet>("Bullet", prefabs.transform, Vector3.zero, 0.3f, true);
        Set(bullet, ("speed", 60f), ("aliveTime", 2f));
        var colors = new[] { GameColor.Red, GameColor.Green, GameColor.Blue };
        var materials = colors.Select(color =>
        {
            var material = Make<ResourceMaterial>(color + "Material", prefabs.transform, Vector3.zero, 1);
            material.Color = color;
            material.Amount = 25;
            return material;
        }).ToArray();
        var spawnData = typeof(EnemySpawner).GetNestedType("EnemySpawnData", BindingFlags.NonPublic);
        var spawns = Array.CreateInstance(spawnData, 2);
        spawns.SetValue(Spawn(spawnData, Enemy<DefaultEnemy>(prefabs.transform, materials, 5f), 4f, 2f), 0);
        spawns.SetValue(Spawn(spawnData, Enemy<GlueEnemy>(prefabs.transform, materials, 4f), 7f, 5f), 1);
        Set(Make<EnemySpawner>("EnemySpawner", null, new Vector3(0, 0, 90)), ("enemySpawnData", spawns), ("spawnRadius", 8f));

        foreach (var (color, x) in colors.Zip(new[] { 0, -30, 30 }))
        {
            var station = Make<Station>(color + "Station", null, new Vector3(x, 0, 40), 4);
            station.Color = color;
            Set(station, ("health", 20f), ("maxHealth", 20f));
        }

        var intro = Make<ScrollingText>("IntroText", null, Vector3.zero);
        Set(intro, ("scrollSpeed", 50f), ("scrollLength", 500f));
        var defeat = Make<DefeatScreen>("DefeatScreen", null, Vector3.zero);
        var panel = Make<Text>("Panel", defeat.transform, Vector3.zero);
        panel.gameObject.SetActive(false);
        Set(defeat, ("panel", panel.gameObject), ("timeText", panel));

        var bars = colors.Select(color =>
        {
            var bar = Make<FillBar>(color + "Bar", null, Vector3.zero);
            var slider = Make<Slider>("Slider", bar.transform, Vector3.zero);
            Make<Image>("Fill Area", slider.transform, Vector3.zero);
            bar.Color = color.GetRGB();
            Set(bar, ("slider", slider), ("selection", Make<Image>("Selection", bar.transform, Vector3.zero)));
            return bar;
        }).ToArray();

        var ship = Make<Ship>("Ship", null, Vector3.zero, 1);
        var controller = ship.gameObject.AddComponent<ComputerController>();
        Set(controller, ("ship", ship), ("text", intro));
        var spawners = Child("BulletSpawners", ship.transform, Vector3.zero).transform;
        Child("Left", spawners, new Vector3(-1, 0, 1));
        Child("Right", spawners, new Vector3(1, 0, 1));
        var ray = Make<RepairRay>("RepairRay", ship.transform, new Vector3(0, 0, 8), 6, true);
        ray.gameObject.AddComponent<ParticleSystem>();
        Set(ray, ("ship", ship));
        Set(ship, ("controller", controller), ("defaultSpeed", 10f), ("bulletPrefab", bullet), ("sBulletSpawners", spawners),
            ("cooldownTime", 0.2f), ("shootTarget", Child("ShootTarget", ship.transform, new Vector3(0, 0, 50)).transform),
            ("repairer", ray), ("maxRepairGauge", 100f), ("repairCost", 10f), ("repairGauge", new float[3]), ("repairBars", bars));

        Set(Make<FollowTransform>("Main Camera", null, new Vector3(0, 2, -10)), ("target", ship.transform));
    }

    /// <summary>
    /// An enemy prefab on the enemies' own layer, since Enemy.Start turns off collisions within it.
    /// </summary>
    static T Enemy<T>(Transform prefabs, ResourceMaterial[] materials, float moveSpeed) where T : Enemy, new()
    {
        var enemy = Make<T>(typeof(T).Name, prefabs, Vector3.zero, 2);
        enemy.gameObject.layer = 8;
        enemy.gameObject.AddComponent<Rigidbody>();
        Set(enemy, ("health", 3f), ("maxHealth", 3f), ("materials", materials), ("moveSpeed", moveSpeed), ("damageOnStations", 2f));
        return enemy;
    }

    static object Spawn(Type spawnData, Enemy prefab, float interval, float begin)
    {
        var data = Activator.CreateInstance(spawnData);
        Set(data, ("enemyPrefab", prefab), ("spawnInterval", interval), ("spawnBegin", begin));
        return data;
    }

    static GameObject Child(string name, Transform parent, Vector3 localPosition, float radius = 0, bool trigger = false)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = localPosition;
        if (radius > 0)
        {
            var collider = gameObject.AddComponent<SphereCollider>();
            collider.radius = radius;
            collider.isTrigger = trigger;
        }
        return gameObject;
    }

    static T Make<T>(string name, Transform parent, Vector3 localPosition, float radius = 0, bool trigger = false) where T : Component, new() =>
        Child(name, parent, localPosition, radius, trigger).AddComponent<T>();

    /// <summary>
    /// Sets fields by name, private ones of base classes too, as the serializer does.
    /// </summary>
    static void Set(object target, params (string, object)[] fields)
    {
        foreach (var (name, value) in fields)
        {
            FieldInfo field = null;
            for (var type = target.GetType(); field == null; type = type.BaseType)
                field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(target, value);
        }
    }
}
