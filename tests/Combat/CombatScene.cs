using System;
using System.Collections.Generic;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally.Assistant;
using Mivezo.Game.Units.AreaTrigger;
using Mivezo.Game.Units.Enemy;
using Mivezo.Game.Units.Slugs;
using Mivezo.UI.Game;
using UnityEngine;

// An enemy kind as the enemies' scripts declare one.
public class Raider : EnemyController
{
}

// Puts units, slugs and objects in a mission the way its scene would hold them.
internal static class CombatScene
{
    public static int Layer(string name)
    {
        return LayerMask.NameToLayer(name);
    }

    // A unit's object: on its layer, with a collider that shots and areas reach, and its hit marker.
    public static T Unit<T>(string name, Vector3 position, string layer, Action<T> setup = null) where T : UnitController
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.layer = Layer(layer);
        go.transform.position = position;
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<HitMarker>();
        T unit = go.AddComponent<T>();
        if (setup != null)
        {
            setup(unit);
        }
        go.SetActive(true);
        return unit;
    }

    public static Raider Enemy(string name, Vector3 position, float health = 100f)
    {
        return Unit<Raider>(name, position, "EnemyLayer", e => Raider(e, health));
    }

    // A Raider's prefab in a mission: its kind has no configuration, so it gives its own health, and
    // its blaster sits on its shot point; the mission's game controller is in the scene.
    public static void Raider(Raider raider, float health = 100f)
    {
        if (UnityEngine.Object.FindObjectOfType<GameController>() == null)
        {
            new GameObject("Game").AddComponent<GameController>();
        }
        Scene.Set(raider, "_useDefaultConfig", false);
        Scene.Set(raider, "_maxHealth", health);
        Transform shotPoint = new GameObject("ShotPoint").transform;
        shotPoint.parent = raider.transform;
        Scene.Set(raider, "_shotPoint", shotPoint);
    }

    // An ally of the given kind (its figures come from the allies' configuration), able to walk.
    public static T Ally<T>(string name, Vector3 position, AllyType type) where T : FollowerController
    {
        return Unit<T>(name, position, "AllyLayer", a =>
        {
            Scene.Set(a, "_type", type);
            a.gameObject.AddComponent<UnitPathFinder>();
        });
    }

    // A slug as its prefab holds it, with its abilities set up by the caller.
    public static SlugController Slug(Vector3 position, Action<GameObject> abilities = null, bool isSplash = false)
    {
        GameObject go = new GameObject("Slug");
        go.SetActive(false);
        go.layer = Layer("AllySlugLayer");
        go.transform.position = position;
        go.AddComponent<SphereCollider>();
        SlugController slug = go.AddComponent<SlugController>();
        Scene.Set(slug, "_isSplash", isSplash);
        if (abilities != null)
        {
            abilities(go);
        }
        go.SetActive(true);
        return slug;
    }

    // What the fire command does with a new slug: it aims it, gives it its slug and its way of
    // hitting the enemies, and its shooter.
    public static void Fire(SlugController slug, UnitController shooter, Transform target, SlugType type, int level = 0)
    {
        slug.SetVelocity((target.position - slug.transform.position).normalized);
        slug.SetSlug(new Slug(type, level));
        slug.SetStrategy(new AllySlugStrategy(slug, new int[] { Layer("EnemyLayer"), Layer("NeutralLayer"), Layer("PassiveLayer") }));
        slug.Parent = shooter;
        slug.Target = target;
    }

    // The engine's trigger message when the slug's collider touches the unit's.
    public static void Touch(Component trigger, Component other)
    {
        trigger.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    public static List<float> PerLevel(float value)
    {
        return new List<float> { value, value, value, value, value };
    }
}
