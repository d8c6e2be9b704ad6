using System;
using System.Collections.Generic;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Mission;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.AreaTrigger;
using Mivezo.Game.Units.Slugs;
using Mivezo.Scene.Game;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PlayerTests
{
    private static GameObject Child(Component parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        return child;
    }

    // A story mission with Eli as his prefab holds him: his view of the enemies, his pick-up area,
    // the light on his target, his shot point and his path finder.
    private static EliController Eli(Vector3 position)
    {
        AppController.Instance.Load();
        AppController.Instance.Model.MissionSetting.Mission = typeof(QuietLawn_2_3);
        new GameObject("GameController").AddComponent<GameController>();
        return CombatScene.Unit<EliController>("Eli", position, "AllyLayer", eli =>
        {
            eli.gameObject.tag = "Player";
            eli.gameObject.AddComponent<UnitPathFinder>();
            Scene.Set(Child(eli, "ViewArea").AddComponent<ViewAreaTrigger>(), "_targetLayers", new[] { "EnemyLayer" });
            Scene.Set(eli, "_pickUpArea", Child(eli, "PickUpArea").AddComponent<PickUpAreaTrigger>());
            GameObject light = Child(eli, "AttackPointLight");
            light.SetActive(false);
            Scene.Set(eli, "_attackPointLight", light.transform);
            Scene.Set(eli, "_shotPoint", Child(eli, "ShotPoint").transform);
            Scene.Set(eli, "_useAutoattack", true);
        });
    }

    // The fired slug's prefab, as the game's resources hold it.
    private static void SlugPrefab(SlugType type, Action<GameObject> abilities = null)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Game/Slugs/" + type);
        prefab.SetActive(true);
        prefab.AddComponent<SphereCollider>();
        prefab.AddComponent<SlugController>();
        if (abilities != null)
        {
            abilities(prefab);
        }
    }

    private static int FramesUntil(Func<bool> condition, int max)
    {
        int frames = 0;
        while (!condition() && frames < max)
        {
            Scene.Frames(1);
            frames++;
        }
        Assert.True(condition());
        return frames;
    }

    private static void HitWhenNear(SlugController slug, Raider enemy)
    {
        FramesUntil(() => (slug.transform.position - enemy.transform.position).magnitude <= 0.7f, 30);
        CombatScene.Touch(slug, enemy);
        Scene.Frames(1);
    }

    private static SlugController Fired(EliController eli, SlugType type)
    {
        return eli.RealisedSlugs.Find(s => s != null && s.Model.Type == type);
    }

    [Fact]
    public void Eli_LoadsThenFiresAtTheEnemyInSight_TheSlugHurtsIt_AndASpecialSlugLaysItsEffect()
    {
        Scene.Start();
        EliController eli = Eli(Vector3.zero);
        SlugPrefab(SlugType.Flopper);
        SlugPrefab(SlugType.Infurnus, go =>
        {
            DetonateAbility detonate = go.AddComponent<DetonateAbility>();
            Scene.Set(detonate, "_maxTargets", new List<int> { 1, 1, 1, 1, 1 });
            Scene.Set(detonate, "_damage", CombatScene.PerLevel(30f));
            Scene.Set(detonate, "_delay", CombatScene.PerLevel(1f));
            Scene.Set(detonate, "_hittingArea", CombatScene.PerLevel(2f));
        });
        Humanoid model = (Humanoid)eli.Model;
        model.AddSlug(new Slug(SlugType.Infurnus, 0));
        Raider enemy = CombatScene.Enemy("Raider", new Vector3(0f, 0f, 8f));
        Scene.Frames(1);

        CombatScene.Touch(eli.ViewArea, enemy);
        Assert.Same(enemy.transform, eli.AttackTarget);
        Scene.Frames(1);

        // The empty blaster loads first, for the blaster's 2 s, and Eli stands while it loads.
        Assert.True(eli.IsReloadSlug);
        Assert.Equal(0f, model.CurrentSpeed);
        int loading = FramesUntil(() => eli.FireCommand != null, 30);
        Assert.InRange(loading, 19, 21);
        Assert.Equal(model.RunSpeed, model.CurrentSpeed);

        // The fire command waits 0.2 s for the animation, then the Flopper leaves.
        Assert.Empty(eli.RealisedSlugs);
        Scene.Frames(2);
        Assert.NotNull(eli.FireCommand);
        Scene.Frames(1);
        Assert.Null(eli.FireCommand);
        SlugController flopper = Fired(eli, SlugType.Flopper);
        Assert.NotNull(flopper);
        Assert.Equal(2, eli.ShootCounter);
        Assert.Single(MonoSingleton<MissionStatisticsController>.Instance.EliFiresAll);

        HitWhenNear(flopper, enemy);
        Assert.Equal(94f, enemy.Model.Health);

        // A slug button loads its slug at once while the blaster holds shots.
        eli.OnUseSlug(SlugType.Infurnus);
        Assert.Equal(SlugType.Infurnus, eli.NextSlug.Type);
        FramesUntil(() => Fired(eli, SlugType.Infurnus) != null, 10);
        HitWhenNear(Fired(eli, SlugType.Infurnus), enemy);
        Assert.Equal(84f, enemy.Model.Health);
        Assert.NotNull(enemy.GetComponent<DetonateEffect>());
        Assert.Equal(1, eli.ShootCounter);

        // Fired, the special slug cools down before it may be loaded again.
        Slug infurnus = model.GetSlug(SlugType.Infurnus);
        Assert.False(infurnus.Available);
        eli.OnUseSlug(SlugType.Infurnus);
        Assert.NotEqual(SlugType.Infurnus, eli.NextSlug == null ? SlugType.None : eli.NextSlug.Type);
        Scene.Frames(11);
        Assert.True(infurnus.Available);
    }
}
