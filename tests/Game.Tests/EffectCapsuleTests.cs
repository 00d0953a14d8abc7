/*
 * Drives EffectCapsuleManager with real objects and checks results through
 * EffectCapsuleTestReceiver, which records user events and cancellations. Each test builds a
 * manager on a fresh TestWorld, queues command groups on capsules (a lower group index runs first,
 * and commands in the same group run together), then advances EngineLoop time and checks
 * positions, event times and which capsules were canceled.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Receives the capsules' events the way weapons and zombies do.
public class EffectCapsuleTestReceiver : MonoBehaviour
{
    /// <summary>
    /// Identifiers in the order the events arrived; eventTime and bulletPositionAtEvent keep only
    /// the values from the last event.
    /// </summary>
    public List<int> eventIdentifiers = new List<int>();
    public float eventTime;
    public Vector3 bulletPositionAtEvent;
    public List<EffectCapsule> canceled = new List<EffectCapsule>();
    public List<GameObject> returned = new List<GameObject>();

    public void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray)
    {
        eventIdentifiers.Add(eventIdentifier);
        eventTime = Time.time;
        // The first test passes the bullet as the event's data, and the second test passes none,
        // hence the length check.
        if (dataArray.Length > 0) bulletPositionAtEvent = ((GameObject)dataArray[0]).transform.position;
    }

    public void EffectCapsuleSystemEventHandler(EffectCapsule sender, EffectCapsule.SystemEvent eventType, params object[] valueArray)
    {
        // Only cancellation events are recorded; every other system event is ignored.
        if (eventType != EffectCapsule.SystemEvent.OnCommandCanceledBecauseOneOfRelatedObjectDestroyed) return;
        canceled.Add(sender);
        // Collects the sender's related objects tagged HeroWeaponEffect, which here are the hit
        // effects that the canceled capsule gives back.
        returned.AddRange(sender.CommandRelatedObjectListWithTag("HeroWeaponEffect"));
    }
}

public class EffectCapsuleTests
{
    static EffectCapsuleManager NewManager()
    {
        TestWorld.Begin();
        BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid(true);
        EffectCapsuleManager manager = new GameObject("ScenePlayManager").AddComponent<EffectCapsuleManager>();
        // The first test calls Generate through this static, so it must point at the new manager
        // before any capsule is made.
        EffectCapsuleManager.CurrentActiveEffectCapsuleManager = manager;
        return manager;
    }

    [Fact]
    public void CommandGroupsRunInOrder_WaitThenMoveToAMovingTargetThenEvent()
    {
        EffectCapsuleManager manager = NewManager();
        EffectCapsuleTestReceiver receiver = new GameObject("weapon").AddComponent<EffectCapsuleTestReceiver>();
        GameObject bullet = new GameObject("bullet");
        GameObject zombie = new GameObject("zombie");
        zombie.transform.position = new Vector3(0f, 3f, 0f);

        EffectCapsule capsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(receiver.EffectCapsuleSystemEventHandler);
        capsule.CommandGenerator_Add<EffectCapsuleActionWait>(0).Initialize(0.2f, bullet);
        EffectCapsuleActionMoveToTransform move = capsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>(1);
        move.Initialize(10f, bullet.transform, zombie.transform, new Vector2(0f, 1f));
        capsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(2).Initialize(receiver, receiver.EffectCapsuleEventHandler, 7, bullet);
        // The expected 0.4 s matches the 4 units from the bullet at the origin to the zombie at
        // (0, 3) plus the (0, 1) offset, covered at 10 units a second.
        Assert.Equal(0.4f, move.CommandPlayTime(), 3);

        EngineLoop.RunSeconds(0.15f);
        // At 0.15 s the group 0 wait of 0.2 s is not over, so the bullet has not moved.
        Assert.Equal(0f, bullet.transform.position.y);

        // Halfway through the flight the zombie steps aside; the bullet still lands on it when the time is up.
        EngineLoop.RunSeconds(0.25f);
        // At 0.4 s the bullet is 0.2 s into its 0.4 s flight, about y 2; the range leaves room for
        // the frame step.
        Assert.InRange(bullet.transform.position.y, 1.6f, 2.4f);
        zombie.transform.position = new Vector3(2f, 3f, 0f);
        Assert.Empty(receiver.eventIdentifiers);

        // The event is due at 0.2 + 0.4 = 0.6 s, and the bullet should end at the zombie's new (2,
        // 3) plus the offset, which is (2, 4).
        EngineLoop.RunSeconds(0.4f);
        Assert.Equal(new[] { 7 }, receiver.eventIdentifiers.ToArray());
        Assert.InRange(receiver.eventTime, 0.58f, 0.64f);
        Assert.Equal(2f, receiver.bulletPositionAtEvent.x, 3);
        Assert.Equal(4f, receiver.bulletPositionAtEvent.y, 3);
        Assert.Empty(receiver.canceled);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void CapsuleIsCanceledWhenOneOfItsObjectsIsDestroyedOrGoesBackToThePool()
    {
        EffectCapsuleManager manager = NewManager();
        EffectCapsuleTestReceiver receiver = new GameObject("weapon").AddComponent<EffectCapsuleTestReceiver>();
        var zombies = new GameObject[2];
        var hitEffects = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            zombies[i] = new GameObject("zombie" + i);
            hitEffects[i] = new GameObject("hit" + i);
            hitEffects[i].tag = "HeroWeaponEffect";
            EffectCapsule capsule = manager.Generate(receiver.EffectCapsuleSystemEventHandler);
            // The attach and the 1 s wait share group 0, so the effect follows its zombie for that
            // second before group 1 fires event 1 + i.
            capsule.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>(0).Initialize(hitEffects[i].transform, zombies[i].transform, new Vector2(0f, 0.5f));
            capsule.CommandGenerator_Add<EffectCapsuleActionWait>(0).Initialize(1f);
            capsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(receiver, receiver.EffectCapsuleEventHandler, 1 + i);
        }
        EffectCapsule unrelated = manager.Generate(receiver.EffectCapsuleSystemEventHandler);
        unrelated.CommandGenerator_Add<EffectCapsuleActionWait>(0).Initialize(1f);
        unrelated.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(receiver, receiver.EffectCapsuleEventHandler, 3);

        EngineLoop.RunSeconds(0.2f);
        // Zombie 0 is still at the origin, so its effect sits at the 0.5 offset.
        Assert.Equal(0.5f, hitEffects[0].transform.position.y, 3);

        // Zombie 0 dies and goes back to its pool: its capsule is canceled at once and hands back its tagged effect.
        manager.WillBeDestroyed(zombies[0].transform);
        // Checked right after the call with no frame run, so the cancellation happens inside
        // WillBeDestroyed.
        Assert.Single(receiver.canceled);
        Assert.Equal(new[] { hitEffects[0] }, receiver.returned.ToArray());

        // Zombie 1 is destroyed outright; the capsule notices on the next frame.
        zombies[0].transform.position = new Vector3(5f, 0f, 0f);
        Object.Destroy(zombies[1]);
        EngineLoop.RunSeconds(1.2f);

        Assert.Equal(2, receiver.canceled.Count);
        Assert.Equal(new[] { hitEffects[0], hitEffects[1] }, receiver.returned.ToArray());
        Assert.Equal(0f, hitEffects[0].transform.position.x);
        // Only the unrelated capsule fires its event 3; events 1 and 2 never fire because both
        // capsules were canceled first.
        Assert.Equal(new[] { 3 }, receiver.eventIdentifiers.ToArray());
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
