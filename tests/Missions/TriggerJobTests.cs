/*
 * Checks trigger components that act when the player enters or leaves: stopping or braking a team
 * moving along its path, braking a wagon, playing animations after a delay, and a rock destroyed
 * by slugs of listed kinds. Triggers the game keeps internal are added by full type name, and
 * their fields are set through Scene.Set while inactive. Collisions are delivered with SendMessage
 * of OnTriggerEnter or OnTriggerExit, using colliders tagged and layered as each case needs.
 * Frames are stepped at the default 0.1 seconds.
 */
using System.Collections.Generic;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Triggers;
using Mivezo.Game.Units.Slugs;
using Mivezo.Game.Units.Mechanisms;
using Mivezo.Game.Units.Mechanisms.Spline;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    [Collection("Engine")]
    public class TriggerJobTests
    {
        [Fact]
        public void StopTeamTrigger_HaltsTheTeamWhenThePlayerEntersIt()
        {
            MissionWorld.Start();
            // A team at the origin heading 100 units along z, set moving before the trigger is
            // wired.
            TeamController team = MissionWorld.Team(new Vector3(0, 0, 100));
            team.SetSpeed(10f, 10f, 5f);
            team.OnMove();
            Component trigger = MissionWorld.Inactive("Mivezo.Game.Triggers.TriggerStopTeam", "Stop");
            Scene.Set(trigger, "_controller", team);
            Scene.Set(trigger, "_layers", new List<string> { "PlayerLayer" });
            trigger.gameObject.SetActive(true);
            MissionWorld.Frames(10);
            Assert.True(team.Speed > 0f);

            // An enemy on another layer is ignored, so the team keeps moving.
            trigger.gameObject.SendMessage("OnTriggerEnter", MissionWorld.Collider("Enemy", "EnemyLayer"));
            MissionWorld.Frames(1);
            Assert.True(team.IsMoving);

            // The player on the listed layer halts the team at once; ten more frames leave its
            // speed at 0 and its z where it stopped.
            trigger.gameObject.SendMessage("OnTriggerEnter", MissionWorld.Collider("Player", "PlayerLayer"));
            float stoppedAt = team.transform.position.z;
            MissionWorld.Frames(10);
            Assert.False(team.IsMoving);
            Assert.Equal(0f, team.Speed);
            Assert.Equal(stoppedAt, team.transform.position.z);
        }

        [Fact]
        public void BrakeTeamTrigger_SlowsTheTeamWhileThePlayerIsInside()
        {
            MissionWorld.Start();
            // Made before the team, the brake acts in the frame before the team moves, as the
            // physics step does.
            Component trigger = MissionWorld.Inactive("Mivezo.Game.Triggers.TriggerBrakeTeam", "Brake");
            TeamController team = MissionWorld.Team(new Vector3(0, 0, 100));
            team.SetSpeed(10f, 20f, 5f);
            team.OnMove();
            Scene.Set(trigger, "_controller", team);
            Scene.Set(trigger, "_layers", new List<string> { "PlayerLayer" });
            trigger.gameObject.SetActive(true);
            MissionWorld.Frames(10);
            // Before the player enters, ten frames settle the team's speed at 5.
            Assert.Equal(5f, team.Speed, 3);

            Collider player = MissionWorld.Collider("Player", "PlayerLayer");
            trigger.gameObject.SendMessage("OnTriggerEnter", player);
            MissionWorld.Frames(2);
            // While the player is inside, the brake holds the speed at 1; one frame after the exit
            // it is 2.
            Assert.Equal(1f, team.Speed, 3);

            trigger.gameObject.SendMessage("OnTriggerExit", player);
            MissionWorld.Frames(1);
            Assert.Equal(2f, team.Speed, 3);
        }

        [Fact]
        public void BrakeWagonTrigger_RidesWithTheWagonAndBrakesIt()
        {
            MissionWorld.Start();
            WagonController wagon = MissionWorld.Inactive<WagonController>("Wagon");
            Scene.Set(wagon, "_speed", 4f);
            Scene.Set(wagon, "_deceleration", 10f);
            wagon.gameObject.SetActive(true);
            Component trigger = MissionWorld.Inactive("Mivezo.Game.Triggers.TriggerBrakeWagon", "WagonBrake");
            Scene.Set(trigger, "_controller", wagon);
            Scene.Set(trigger, "_layers", new List<string> { "PlayerLayer" });
            trigger.gameObject.SetActive(true);
            MissionWorld.Frames(5);
            // The wagon moves forward at its own speed, and the trigger stands where the wagon
            // does.
            Assert.True(wagon.transform.position.z > 1.5f);
            Assert.Equal(wagon.transform.position, trigger.transform.position);
            Assert.Equal(4f, wagon.CurrentSpeed);

            trigger.gameObject.SendMessage("OnTriggerEnter", MissionWorld.Collider("Player", "PlayerLayer"));
            MissionWorld.Frames(1);
            // With deceleration 10 and a 0.1 second frame, one braked frame takes the speed from 4
            // down to 3.
            Assert.Equal(3f, wagon.CurrentSpeed, 3);
        }

        [Fact]
        public void RunAnimationsTrigger_PlaysEachClipOnItsAnimationAfterTheDelay()
        {
            MissionWorld.Start();
            Animation crane = MissionWorld.Object("Crane").AddComponent<Animation>();
            Animation barrel = MissionWorld.Object("Barrel").AddComponent<Animation>();
            AnimationClip lower = new AnimationClip();
            AnimationClip roll = new AnimationClip();
            TriggerRunAnimations trigger = MissionWorld.Inactive<TriggerRunAnimations>("Animations");
            Scene.Set(trigger, "_animations", new[]
            {
                new TriggerRunAnimations.AnimationSettings { animation = crane, clip = lower },
                new TriggerRunAnimations.AnimationSettings { animation = barrel, clip = roll }
            });
            Scene.Set(trigger, "_layers", new List<string> { "PlayerLayer" });
            // With a 0.5 second delay, nothing plays two frames (0.2 s) after entry. By seven
            // frames (0.7 s), each clip plays on its own animation.
            Scene.Set(trigger, "_delay", 0.5f);
            trigger.gameObject.SetActive(true);
            MissionWorld.Frames(1);

            trigger.gameObject.SendMessage("OnTriggerEnter", MissionWorld.Collider("Player", "PlayerLayer"));
            MissionWorld.Frames(2);
            Assert.False(crane.isPlaying);

            MissionWorld.Frames(5);
            Assert.True(crane.isPlaying);
            Assert.Same(lower, crane.clip);
            Assert.Same(roll, barrel.clip);
        }
    
        [Fact]
        public void SlugDestroyTrigger_GoesWithItsEffectWhenASlugOfItsKindHitsIt_NotAFlopper()
        {
            MissionWorld.Start();
            GameObject fx = MissionWorld.Object("Sparks");
            fx.SetActive(false);
            Component rock = MissionWorld.Inactive("Mivezo.Game.Missions.SlugDestroyTrigger", "Rock");
            // Only Infurnus slugs count for this rock; activating it adds a hit marker to it.
            Scene.Set(rock, "_types", new List<SlugType> { SlugType.Infurnus });
            Scene.Set(rock, "DestroyAllSlugs", true);
            Scene.Set(rock, "_fxObject", fx);
            rock.gameObject.SetActive(true);
            MissionWorld.Frames(1);
            Assert.NotNull(rock.GetComponent<Mivezo.Game.Units.HitMarker>());

            // A Flopper hitting the rock leaves it in place.
            rock.gameObject.SendMessage("OnTriggerEnter", Slug(SlugType.Flopper));
            MissionWorld.Frames(1);
            Assert.True(rock != null);

            rock.gameObject.SendMessage("OnTriggerEnter", Slug(SlugType.Infurnus));
            MissionWorld.Frames(1);
            // An Infurnus slug destroys the rock, so Unity's overloaded equality now compares it
            // equal to null. An active copy of the effect named after Sparks appears, separate
            // from the inactive original.
            Assert.True(rock == null);
            Assert.Contains(Object.FindObjectsOfType<GameObject>(), g => g != fx && g.name.StartsWith("Sparks") && g.activeSelf);
        }

        /// <summary>
        /// A collider on an object whose slug controller is set to a slug of the given type.
        /// </summary>
        private static Collider Slug(SlugType type)
        {
            SlugController slug = MissionWorld.Object("Slug").AddComponent<SlugController>();
            slug.SetSlug(new Slug(type, 1));
            return slug.gameObject.AddComponent<Collider>();
        }
    }
}
