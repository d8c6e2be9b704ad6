using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Controller;
using Mivezo.Game.Units;
using Mivezo.Game.Units.AreaTrigger;
using Mivezo.Game.Units.Enemy;
using Mivezo.Game.Units.Slugs;
using Mivezo.UI.Game;
using UnityEngine;

// The player as the enemies meet him: a unit on the allies' layer.
public class Hero : UnitController
{
    private readonly Unit _model = new Unit(100f);

    public override Unit Model
    {
        get { return _model; }
    }
}

// An enemy of the Glasses kind that its behaviour tree drives.
public class Trooper : EnemyController
{
    public override EnemyType mEnemyType
    {
        get { return EnemyType.Glasses; }
    }
}

// Puts enemies, the player, paths and cover in a mission as its scene would hold them.
internal static class EnemyScene
{
    public static GameController Start()
    {
        Scene.Start();
        GameObject flopper = Resources.Load<GameObject>("Prefabs/Game/Slugs/Flopper");
        flopper.AddComponent<SphereCollider>();
        flopper.AddComponent<SlugController>();
        flopper.SetActive(true);
        return new GameObject("Game").AddComponent<GameController>();
    }

    public static Hero Hero(Vector3 position)
    {
        return CombatScene.Unit<Hero>("Eli", position, "AllyLayer");
    }

    // An enemy with its path finder, its view of the allies' layer, its shot point, at level 0 of its kind.
    public static T Enemy<T>(Vector3 position, Action<T> setup = null) where T : EnemyController
    {
        return CombatScene.Unit<T>(typeof(T).Name, position, "EnemyLayer", e =>
        {
            e.gameObject.AddComponent<UnitPathFinder>();
            ViewAreaTrigger view = e.gameObject.AddComponent<ViewAreaTrigger>();
            Scene.Set(view, "_targetLayers", new[] { "AllyLayer" });
            Transform shotPoint = new GameObject("ShotPoint").transform;
            shotPoint.parent = e.transform;
            shotPoint.localPosition = new Vector3(0f, 1f, 0.5f);
            Scene.Set(e, "_shotPoint", shotPoint);
            if (setup != null)
            {
                setup(e);
            }
        });
    }

    // An enemy on the new AI: its behaviour data and a tree of the tasks, in order.
    public static Trooper Trooper(Vector3 position, params Task[] tasks)
    {
        return Trooper(position, null, tasks);
    }

    public static Trooper Trooper(Vector3 position, Action<Trooper> setup, params Task[] tasks)
    {
        return Enemy<Trooper>(position, e =>
        {
            if (setup != null)
            {
                setup(e);
            }
            Scene.Set(e, "_newVersionAI", true);
            BehaviorTree tree = e.gameObject.AddComponent<BehaviorTree>();
            foreach (Task task in tasks)
            {
                tree.AddTask(task);
            }
            e.gameObject.AddComponent<BehaviorDataHolder>();
        });
    }

    public static BehaviorDataHolder Data(UnitController unit)
    {
        return unit.GetComponent<BehaviorDataHolder>();
    }

    // The engine's trigger messages when a unit comes into or goes out of the enemy's view.
    public static void See(UnitController enemy, UnitController unit)
    {
        enemy.gameObject.SendMessage("OnTriggerEnter", unit.GetComponent<Collider>());
    }

    public static void Lose(UnitController enemy, UnitController unit)
    {
        enemy.gameObject.SendMessage("OnTriggerExit", unit.GetComponent<Collider>());
    }

    public static List<Transform> Points(params Vector3[] positions)
    {
        List<Transform> points = new List<Transform>();
        foreach (Vector3 position in positions)
        {
            Transform point = new GameObject("Point").transform;
            point.position = position;
            points.Add(point);
        }
        return points;
    }

    public static PatrolPath PatrolPath(params Vector3[] positions)
    {
        PatrolPath path = new GameObject("PatrolPath").AddComponent<PatrolPath>();
        Scene.Set(path, "_points", Points(positions));
        return path;
    }

    public static CoverNode Cover(Vector3 position, params Vector3[] spots)
    {
        CoverNode cover = new GameObject("Cover").AddComponent<CoverNode>();
        cover.transform.position = position;
        Scene.Set(cover, "_hidePoints", Points(spots));
        return cover;
    }

    public static List<SlugController> ShotsOf(UnitController shooter)
    {
        return new List<SlugController>(Array.FindAll(UnityEngine.Object.FindObjectsOfType<SlugController>(), s => s.Parent == shooter));
    }

    public static float Ground(Vector3 a, Vector3 b)
    {
        a.y = 0f;
        b.y = 0f;
        return Vector3.Distance(a, b);
    }
}
