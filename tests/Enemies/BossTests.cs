/*
 * Checks boss Kord and enemy setup inside a mission. One test covers the slug kinds the boss takes
 * from the mission's foes and which one it fires, and one covers how a saved slug level and an
 * enemy's armour and blaster reach their figures. A third covers how MoveTo either changes a
 * state-machine enemy's state or leaves a move order in a new-AI enemy's behaviour data.
 * MissionLevel.Load runs the unit setup inside a level loaded from a save directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Units.Enemy;
using Mivezo.Game.Units.Slugs;
using Mivezo.Scene.Game;
using Tests.Missions;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BossTests
{
    [Fact]
    public void BossKord_TakesItsFiguresAndSlugsFromTheFoes_FightsWithASpecialSlugWhenOneIsReady_AndStaysWhenKilled()
    {
        EnemyScene.Start();
        // A boss is met in a level: the app's model gives the level and the player's slugs.
        AppController.Instance.Load();
        AppController.Instance.Model.MissionSetting.Mission = typeof(QuietLawn_2_3);
        // Each special kind's prefab gets a collider and SlugController and is switched on, as
        // EnemyScene.Start does for Flopper, so all three kinds can be fired.
        foreach (string slug in new[] { "Thresher", "Geoshard" })
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/Game/Slugs/" + slug);
            prefab.AddComponent<SphereCollider>();
            prefab.AddComponent<SlugController>();
            prefab.SetActive(true);
        }
        BossKordController kord = EnemyScene.Enemy<BossKordController>(Vector3.zero, k => Scene.Set(k, "_moveToWarPointChance", 0f));
        Hero eli = EnemyScene.Hero(new Vector3(0f, 0f, 8f));
        Scene.Frames(1);
        // Before it sees the hero, the boss has 150 health, both special kinds in this order, and
        // no attack target.
        Assert.Equal(150f, kord.Model.Health);
        Assert.Equal(new List<SlugType> { SlugType.Thresher, SlugType.Geoshard }, kord.AvailableSlugs);
        Assert.Null(kord.AttackTarget);

        EnemyScene.See(kord, eli);
        // The kinds of slug it fires, in the order it first fires each.
        List<SlugType> fired = new List<SlugType>();
        // Each of forty frames scans the boss's live shots and notes a kind only the first time it
        // appears, so the list ends in first-use order.
        for (int frame = 0; frame < 40; frame++)
        {
            Scene.Frames(1);
            foreach (SlugController shot in EnemyScene.ShotsOf(kord))
            {
                if (!fired.Contains(shot.Model.Type))
                {
                    fired.Add(shot.Model.Type);
                }
            }
        }
        Assert.IsType<ChaseState>(kord.StateMachine.CurrentState);
        Assert.Equal(new[] { SlugType.Thresher, SlugType.Geoshard, SlugType.Flopper }, fired);

        // 1000 damage is far past 150 health. Ten frames later the boss object must still exist,
        // sit in DeathState and carry no DestroyUnitCommand.
        kord.OnDamage(1000f);
        Scene.Frames(10);
        Assert.True(kord != null);
        Assert.IsType<DeathState>(kord.StateMachine.CurrentState);
        Assert.Empty(kord.GetComponents<Mivezo.Game.Units.DestroyUnitCommand>());
    }

    [Fact]
    public void InALevel_BossKordTakesTheFoesFiguresAtThePlayersSlugLevel_AndAnEnemyItsPrefabsArmourAndBlaster()
    {
        // The player's save: his attack slug upgraded to level 2.
        string data = Path.Combine(Path.GetTempPath(), "boss-test-" + Guid.NewGuid().ToString("N"));
        // A new GUID names the temp directory, so each run writes and reads its own AppModel.cfg.
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "AppModel.cfg"), "{ \"ShopModel\": { \"AttackSlugs\": [ { \"Type\": \"Infurnus\", \"Level\": 2, \"IsBought\": true } ] } }");
        BossKordController kord = null;
        LockController enemy = null;
        MissionLevel.Load<QuietLawn_2_3>(data, l =>
        {
            kord = EnemyScene.Enemy<BossKordController>(Vector3.zero);
            enemy = EnemyScene.Enemy<LockController>(new Vector3(5f, 0f, 0f), e =>
            {
                Scene.Set(e, "_armorType", ArmorType.Light);
                Scene.Set(e, "_blasterLevel", 2);
            });
        });

        // With the saved Infurnus at level 2, the boss's health goes from 150 to 190 and its
        // Thresher reaches level 2.
        Assert.Equal(190f, kord.MaxHealth);
        Assert.Equal(190f, kord.Model.Health);
        Assert.Equal(2, ((Humanoid)kord.Model).GetSlug(SlugType.Thresher).Level);
        // The Lock's own figures are its kind's, its armour (light: 1.1 times as fast) and blaster (level
        // 2: 9 a shot) its prefab's, and the blaster sits on its shot point.
        Humanoid model = (Humanoid)enemy.Model;
        Assert.Equal(40f, model.MaxHealth);
        // Read to three decimals, 2.2 together with light armour's 1.1 factor means a base speed
        // of 2.
        Assert.Equal(2.2f, model.CurrentSpeed, 3);
        Assert.Equal(9f, model.Blaster.Damage);
        Assert.Equal(1, enemy.ShotPoint.childCount);
    }

    [Fact]
    public void MoveTo_SendsAStateMachineEnemyThere_AndGivesAnEnemyOnTheNewAIAMoveOrder()
    {
        EnemyScene.Start();
        ScrapHeapController scrapHeap = EnemyScene.Enemy<ScrapHeapController>(Vector3.zero, e => Scene.Set(e, "_patrolPath", EnemyScene.PatrolPath(Vector3.zero)));
        SentinelController sentinel = EnemyScene.Enemy<SentinelController>(new Vector3(5f, 0f, 0f), e =>
        {
            Scene.Set(e, "_newVersionAI", true);
            e.gameObject.AddComponent<BehaviorDataHolder>();
        });
        Scene.Frames(1);
        Transform point = EnemyScene.Points(new Vector3(0f, 0f, 7f))[0];

        // The same call splits by AI. ScrapHeap enters MoveState with its path finder at speed 7,
        // while the new-AI Sentinel only records the order, the point and speed 3 in its behaviour
        // data and leaves its state machine empty.
        scrapHeap.MoveTo(point, 7f);
        sentinel.MoveTo(point, 3f);
        Assert.IsType<MoveState>(scrapHeap.StateMachine.CurrentState);
        Assert.Equal(7f, scrapHeap.PathFinder.speed);
        BehaviorDataHolder data = sentinel.MyBehavior;
        Assert.True(data.Me.Movement.IsMoveOrderRecieved);
        Assert.Equal(point.position, data.Me.Movement.MovePoint.position);
        Assert.Equal(3f, data.Me.Movement.Speed);
        Assert.Null(sentinel.StateMachine.CurrentState);

        // Up to twenty frames are allowed for leaving MoveState. The point lies at z 7, so
        // reaching it puts z at 6 or more before patrol resumes.
        for (int frame = 0; frame < 20 && scrapHeap.StateMachine.CurrentState is MoveState; frame++)
        {
            Scene.Frames(1);
        }
        Assert.IsType<PatrolState>(scrapHeap.StateMachine.CurrentState);
        Assert.True(scrapHeap.transform.position.z >= 6f);
    }
}
