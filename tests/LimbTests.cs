/*
 * Builds limbs from Scene.LimbPrefab and checks how they take key pairs, swing their hinges, join
 * or leave a creature, show labels, and lose hp to an axe until respawned. Limb mimics a pickup by
 * detaching the root and enabling every part, and the timed checks read each step as 0.02 s of
 * game time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LimbTests : SceneTest
{
    readonly KeyCodePairs pairs = Scene.KeyPairs();

    GameObject LimbPrefab(AppendageLabel labelPrefab = null)
    {
        GameObject gob = new GameObject("Gob");
        gob.SetActive(false);
        return Scene.LimbPrefab(pairs, labelPrefab, gob.transform);
    }

    // A limb whose holder is gone and whose parts are enabled, as a pickup leaves it.
    Appendage Limb(Vector3 position = default, AppendageLabel labelPrefab = null)
    {
        // The true argument also returns inactive children. parts[0] is the root; it is detached
        // before the holder is destroyed so that it survives, and then every part is enabled.
        GameObject holder = Object.Instantiate(LimbPrefab(labelPrefab), position, Quaternion.identity);
        Appendage[] parts = holder.GetComponentsInChildren<Appendage>(true);
        parts[0].transform.SetParent(null);
        Object.Destroy(holder);
        foreach (Appendage part in parts)
        {
            part.enabled = true;
        }
        return parts[0];
    }

    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    [Fact]
    public void EachLimbTakesTheNextKeyPairWrappingAndTheFirstEnabledRestarts()
    {
        // Starting the index at 2 still gives the first limb Q, so the first enable resets it; the
        // fourth limb wraps back to Q after Alpha1.
        pairs.nextKeyCodePairIndex = 2;
        Appendage[] limbs = { Limb(), Limb(), Limb(), Limb() };
        Steps(1);
        Assert.Equal(new[] { KeyCode.Q, KeyCode.E, KeyCode.Alpha1, KeyCode.Q }, limbs.Select(l => l.downKey));
        Assert.Equal(KeyCode.W, limbs[3].childAppendages[1].upKey);
    }

    [Fact]
    public void HoldingAKeySwingsTheHingeTargetWithAStrongerSpring()
    {
        HingeJoint hinge = Limb().GetComponent<HingeJoint>();
        Steps(1);
        // Reaching -43.2 in two steps is 1080 degrees a second if both steps count; at that rate
        // ten steps of W would pass 90, so the exact check at 90 shows the target stops there.
        Steps(2, KeyCode.Q);
        Assert.Equal(-43.2f, hinge.spring.targetPosition, 3);
        Assert.Equal(10000, hinge.spring.spring);
        Steps(5);
        Assert.Equal(-43.2f, hinge.spring.targetPosition, 3);
        Assert.Equal(100, hinge.spring.spring);
        Steps(10, KeyCode.W);
        Assert.Equal(90, hinge.spring.targetPosition);
    }

    [Fact]
    public void RootLayersAndUnparentsItsPartsWhichCreepTowardTheirAnchors()
    {
        Appendage limb = Limb();
        GameObject point = Scene.Make("Point", Vector3.zero, limb.transform);
        point.AddComponent<AttachmentJoint>();
        Renderer skin = limb.gameObject.AddComponent<Renderer>();
        Steps(1);
        Appendage hand = limb.childAppendages[1];
        Assert.Equal(Layers.ATTACHED, hand.gameObject.layer);
        Assert.Equal(Layers.ATTACHMENT_JOINT, point.layer);
        Assert.Null(hand.transform.parent);
        // Set 4 out along z, the hand is within 0.05 of z = 3 after 50 steps (1 s), so it creeps
        // part way rather than snapping back.
        hand.transform.position = new Vector3(0, 0, 4);
        Steps(50);
        Near(new Vector3(0, 0, 3), hand.transform.position, 0.05f);
        limb.HideRenderers();
        Assert.False(skin.enabled);
    }

    [Fact]
    public void PartsGoWithTheirRootOrWithoutAJoint()
    {
        Appendage first = Limb(), second = Limb();
        Appendage jointless = Add<Appendage>("Jointless", Vector3.zero);
        jointless.keyCodePairs = pairs;
        Steps(1);
        // Compared with == null, the engine's test for a destroyed object, because the variable
        // still holds its reference; a part with no joint is gone after one step.
        Assert.True(jointless == null);
        Appendage firstHand = first.childAppendages[1];
        // No step runs between Destroy and the checks, so removing a root takes its hand at once,
        // and removing a hand takes its root.
        Object.Destroy(first.gameObject);
        Assert.True(firstHand == null);
        Object.Destroy(second.childAppendages[1].gameObject);
        Assert.True(second == null);
    }

    [Fact]
    public void LabelNamesTheKeysLightsWhilePressedAndStaysInsideTheMargins()
    {
        Add<Camera>("Camera", new Vector3(0, 0, -10));
        new GameObject("LabelCanvas").AddComponent<Cached>();
        // Pair 0 becomes Equals and Alpha0, which the label shows as "+" and "0".
        pairs.keyCodePairs[0] = new KeyCodePair { downKeyCode = KeyCode.Equals, upKeyCode = KeyCode.Alpha0 };
        // At x = 20 with the camera at z = -10, the limb is outside the view to the right, so the
        // label is pushed against the right margin.
        Limb(new Vector3(20, 0, 0), Scene.LabelPrefab());
        Steps(3, KeyCode.Equals);
        AppendageLabel label = Object.FindObjectsOfType<AppendageLabel>().Single();
        Assert.Equal(Cached.FindTransform("LabelCanvas"), label.transform.parent);
        Assert.Equal("+ 0", label.textDown.text + " " + label.textUp.text);
        Assert.Equal(Color.black, label.textDown.color);
        Assert.Equal(Color.yellow, label.imageDown.color);
        Assert.NotEqual(Color.black, label.textUp.color);
        // Far to the right of the view: held at the right margin, level with the limb.
        Near(new Vector3(0.9f * 1920, 540, 0.1f), label.rectTransform.position);
    }

    [Fact]
    public void LooseLimbTouchingTheCreatureJoinsItsNearestAttachmentPoint()
    {
        GameObject creature = Scene.Creature();
        Add<Camera>("Camera", Vector3.zero);
        // The copy starts 1.5 from the creature's centre; after two steps the copy is destroyed,
        // its root hangs on the creature's body, and the join point sits at (0.5, 0, 0).
        GameObject limb = Object.Instantiate(LimbPrefab(), new Vector3(1.5f, 0, 0), Quaternion.identity);
        Steps(2);
        Assert.True(limb == null);
        Appendage root = Object.FindObjectsOfType<Appendage>().Single(a => a.isAppendageRoot);
        Assert.True(root.enabled);
        Assert.Equal(creature.GetComponent<Rigidbody>(), root.GetComponent<HingeJoint>().connectedBody);
        Near(new Vector3(0.5f, 0, 0), root.attachmentJointCollider.transform.position);
        Assert.InRange(Count("Gob"), 4, 6);
        Assert.Equal(1, CreatureMover.additionalBumps);
    }

    [Fact]
    public void WithNoAttachmentPointNearALooseLimbWaits()
    {
        Rigidbody body = Add<Rigidbody>("Body", Vector3.zero, Layers.ATTACHED);
        Scene.Sphere(body.gameObject, 0.5f);
        // The body has a collider on layer ATTACHED but no attachment-joint point, so the limb
        // stays loose; adding a point with a collider gets it joined on the next step.
        GameObject limb = Object.Instantiate(LimbPrefab(), new Vector3(1.5f, 0, 0), Quaternion.identity);
        Steps(3);
        Assert.False(limb.GetComponent<Attachable>().attached);
        Scene.Make("Point", Vector3.zero, body.transform, Layers.ATTACHMENT_JOINT).AddComponent<SphereCollider>();
        Steps(1);
        Assert.True(limb == null);
    }

    [Fact]
    public void LevelSpawns24LimbsAndRespawnsOne()
    {
        GameObject prefab = new GameObject("Spawned");
        prefab.SetActive(false);
        LevelController level = Add<LevelController>("Level", Vector3.zero);
        level.limbPrefabs = new[] { prefab };
        Steps(1);
        Transform[] spawned = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Spawned").ToArray();
        Assert.Equal(24, spawned.Length);
        // Each of the 24 copies must lie in the 60 by 60 square around the origin, at height 5.
        Assert.All(spawned, t => Assert.True(t.position.x >= -30 && t.position.x <= 30 && t.position.z >= -30 && t.position.z <= 30 && t.position.y == 5));
        LevelController.instance.RespawnLimb();
        Assert.Equal(25, Count("Spawned"));
    }

    [Fact]
    public void ScientistWalksToTheNearestVictimAndSwingsEveryTwoSeconds()
    {
        Scientist scientist = Scene.Scientist(Vector3.zero);
        Add<SphereCollider>("Far", new Vector3(-8, 0, 0), Layers.ATTACHED);
        Add<SphereCollider>("Near", new Vector3(6, 0, 0), Layers.ATTACHED);
        // 50 steps are one second: the scientist heads for Near at x = 6 rather than Far at x =
        // -8, and ends facing +x.
        Steps(50);
        Assert.True(scientist.transform.position.x > 0.9f);
        Near(Vector3.right, scientist.transform.forward, 0.1f);
        while (!scientist.anim.GetBool("attack") && Time.time < 10)
        {
            Steps(1);
        }
        // A swing keeps the axe live for one second. 99 more steps (1.98 s) bring no new swing;
        // two more pass 2 s, and the next swing pushes the end past attackTime + 2.9.
        float attackTime = Time.time;
        Assert.Equal(attackTime + 1, scientist.axe.axeEffectiveUntil);
        Steps(99);
        Assert.Equal(attackTime + 1, scientist.axe.axeEffectiveUntil);
        Steps(2);
        Assert.True(scientist.axe.axeEffectiveUntil > attackTime + 2.9f);
    }

    [Fact]
    public void LiveAxeDrainsALimbUntilItGoesAndIsRespawned()
    {
        GameObject spawned = new GameObject("Spawned");
        spawned.SetActive(false);
        Add<LevelController>("Level", Vector3.zero).limbPrefabs = new[] { spawned };
        Appendage limb = Limb();
        Axe axe = Add<Axe>("Axe", new Vector3(0, 0, 1.9f));
        // A trigger sphere of radius 0.5 at z = 1.9; the point at z = 2.5 with radius 0.2 lies 0.6
        // away, inside 0.5 + 0.2, so the two overlap.
        Scene.Sphere(axe.gameObject, 0.5f, true);
        axe.splat = axe.gameObject.AddComponent<ParticleSystem>();
        GameObject point = Scene.Make("Point", new Vector3(0, 0, 2.5f), null, Layers.ATTACHMENT_JOINT);
        Scene.Sphere(point, 0.2f);
        float bumps = CreatureMover.additionalBumps;
        Steps(5);
        Assert.Equal(3, limb.hp);
        Assert.False(point == null);
        // Live for 0.1 s, touching the hand: its root loses 5 a second.
        axe.axeEffectiveUntil = Time.time + 0.1f;
        // Ten steps cover the 0.1 s, so at 5 a second hp falls from 3 to about 2.5, and the
        // touched point is removed.
        Steps(10);
        Assert.InRange(limb.hp, 2.45f, 2.65f);
        Assert.True(point == null);
        axe.axeEffectiveUntil = 100;
        // Live until time 100, the remaining 2.5 hp lasts 0.5 s (25 steps), so 30 steps finish the
        // limb: particles burst, a bump is lost and Spawned reaches 25, the level's 24 plus one
        // respawn.
        Steps(30);
        Assert.True(limb == null);
        Assert.True(axe.splat.particleCount >= 200);
        Assert.Equal(bumps - 1, CreatureMover.additionalBumps);
        Assert.Equal(25, Count("Spawned"));
    }
}
