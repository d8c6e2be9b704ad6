/*
 * Walks a scorpion along a three-point path and checks that it advances point by point, leaves its
 * path state at the end and then stays still. The game controller and the progress bar prefab are
 * put in place before the unit is created.
 */
using System.Collections.Generic;
using CytaVan.UI;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Animals;
using Mivezo.Game.Units.Animals.SlugScorpion;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AnimalTests
{
    [Fact]
    public void SlugScorpion_WalksItsPathPointByPoint_AndStopsAtTheLast()
    {
        Scene.Start();
        new GameObject("Game").AddComponent<GameController>();
        Resources.Load<GameObject>("Prefabs/UI/LineProgressBar").AddComponent<ProgressBarController>();
        List<Transform> points = new List<Transform>();
        // The path runs (0,0,5), then (5,0,5), then (5,0,10). x grows only on the leg to the
        // second point, which the x > 0.5 check after twenty frames relies on.
        foreach (Vector3 position in new[] { new Vector3(0f, 0f, 5f), new Vector3(5f, 0f, 5f), new Vector3(5f, 0f, 10f) })
        {
            Transform point = new GameObject("Point").transform;
            point.position = position;
            points.Add(point);
        }
        MovePath path = new GameObject("Path").AddComponent<MovePath>();
        Scene.Set(path, "_points", points);
        SlugScorpionController scorpion = CombatScene.Unit<SlugScorpionController>("Scorpion", Vector3.zero, "EnemyLayer", s =>
        {
            s.gameObject.AddComponent<UnitPathFinder>();
            Scene.Set(s, "_useDefaultConfig", false);
            Scene.Set(s, "_movePath", path);
            // An empty drop list, so the animal carries no items.
            s.Drops.dropsItem = new AnimalController.dropsSetup.items[0];
        });
        Scene.Frames(1);
        Assert.IsType<MovePathState>(scorpion.StateMachine.CurrentState);

        Scene.Frames(20);
        Assert.Equal(1, scorpion.MovePathIndex);
        Assert.True(scorpion.transform.position.x > 0.5f);

        Scene.Frames(60);
        Assert.Equal(2, scorpion.MovePathIndex);
        // At the last point the index stays at 2 and the state machine holds no state. The
        // position must not change after that.
        Assert.Null(scorpion.StateMachine.CurrentState);
        Assert.True((scorpion.transform.position - points[2].position).magnitude <= 0.4f);
        Vector3 stopped = scorpion.transform.position;
        Scene.Frames(10);
        Assert.Equal(stopped, scorpion.transform.position);
    }
}
