/*
 * Checks the trigger components in a scene built by the Scene helper. Each test adds a trigger,
 * sets its fields, runs one frame so its start-up code runs, then sends OnTriggerEnter by message
 * with colliders made for "Player" or "Enemy". The asserts then check what happened to the target
 * and to the trigger itself.
 */
using UnityEngine;
using Xunit;

public class TriggerTests
{
    [Fact]
    public void TriggerEnter_SendsItsMessageAndEndsItself_OnlyForItsTag()
    {
        Scene.Start();
        MessageReceiver door = Scene.Object("Door").AddComponent<MessageReceiver>();
        TriggerEnter trigger = Scene.Object("Trigger").AddComponent<TriggerEnter>();
        trigger.TargetSendMessage = door.gameObject;
        trigger.Message = "OpenDoor";
        trigger.destroy = true;
        // Runs one frame before the trigger is entered.
        Scene.Frames(1);

        trigger.gameObject.SendMessage("OnTriggerEnter", Scene.Collider("Enemy"));
        Scene.Frames(1);
        // Entry by "Enemy" sends nothing and leaves the trigger alive.
        Assert.Equal(0, door.Received);
        Assert.True(trigger != null);

        trigger.gameObject.SendMessage("OnTriggerEnter", Scene.Collider("Player"));
        Scene.Frames(1);
        Assert.Equal(1, door.Received);
        // Unity's overloaded equality makes a destroyed component compare equal to null; Destroy
        // takes effect at the end of a frame, which is why a frame runs before this check.
        Assert.True(trigger == null);
    }

    [Fact]
    public void EnableTarget_HidesItsTargetUntilThePlayerEnters_Once()
    {
        Scene.Start();
        GameObject bridge = Scene.Object("Bridge");
        Trigger_EnableTarget trigger = Scene.Object("Trigger").AddComponent<Trigger_EnableTarget>();
        trigger.v_Target = bridge;
        trigger.b_TriggerOnce = true;
        Scene.Frames(1);
        // After only the first frame the target is already hidden, before anyone has entered.
        Assert.False(bridge.activeSelf);

        trigger.gameObject.SendMessage("OnTriggerEnter", Scene.Collider("Player"));
        Assert.True(bridge.activeSelf);
        // With b_TriggerOnce set, the trigger object turns itself off after showing the bridge.
        Assert.False(trigger.gameObject.activeSelf);
    }

    [Fact]
    public void RunAnimAction_PlaysItsClipsAfterItsTimer()
    {
        Scene.Start();
        Animation gate = Scene.Object("Gate").AddComponent<Animation>();
        AnimationClip open = new AnimationClip();
        Trigger_RunAnimAction trigger = Scene.Object("Trigger").AddComponent<Trigger_RunAnimAction>();
        trigger._TargetObjectAnimationComponent = new[] { gate };
        trigger._EventAnimation = new[] { open };
        trigger._StartTimer = 1f;
        trigger.b_Once = true;
        Scene.Frames(1);

        trigger.gameObject.SendMessage("OnTriggerEnter", Scene.Collider("Player"));
        // With a 1-second timer, the clip has not started 9 frames after entry but has started by
        // 11.
        Scene.Frames(9);
        Assert.False(gate.isPlaying);

        Scene.Frames(2);
        Assert.True(gate.isPlaying);
        // Assert.Same checks that the gate plays the very clip assigned to the trigger, not a
        // copy.
        Assert.Same(open, gate.clip);
        Assert.False(trigger.gameObject.activeSelf);
    }

    [Fact]
    public void TargetEnabler_SwitchesItsTargetsOnceForThePlayer_WhoeverEntersFirst()
    {
        Scene.Start();
        GameObject gate = Scene.Object("Gate");
        gate.SetActive(false);
        Trigger_TargetEnabler trigger = Scene.Object("Trigger").AddComponent<Trigger_TargetEnabler>();
        // _TargetObject is set through Scene.Set by its name rather than by plain field
        // assignment.
        Scene.Set(trigger, "_TargetObject", new[] { gate });
        trigger.b_OnEnter = true;
        trigger.b_OnEnterOnce = true;
        Scene.Frames(1);

        // Entry by "Enemy" neither shows the gate nor uses up the single switch.
        trigger.gameObject.SendMessage("OnTriggerEnter", Scene.Collider("Enemy"));
        Assert.False(gate.activeSelf);
        trigger.gameObject.SendMessage("OnTriggerEnter", Scene.Collider("Player"));
        Assert.True(gate.activeSelf);

        // The gate is turned off by hand, so a second switch by the Player would show again; it
        // stays off because the trigger fires only once.
        gate.SetActive(false);
        trigger.gameObject.SendMessage("OnTriggerEnter", Scene.Collider("Player"));
        Assert.False(gate.activeSelf);
    }
}
