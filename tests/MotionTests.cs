/*
 * Checks small motion, face and asset components, one kind per test, each timed in steps of 0.02
 * s: rotators and movers, a waypoint traveller, blend-shape faces, a walk-cycle animator
 * behaviour, eye blinks, and random clips and gradient colours. Each test sets public fields,
 * steps the scene, and compares positions, weights or materials with the values those fields
 * imply.
 */
using UnityEngine;
using Xunit;

public class MotionTests : SceneTest
{
    [Fact]
    public void RotatorTurnsAngularSpeedDegreesASecondAboutItsLocalAxis()
    {
        Rotator rotator = Add<Rotator>("Rotator", Vector3.zero);
        rotator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
        rotator.localAxis = Vector3.right;
        // 90 degrees a second for 50 steps (1 s) is a quarter turn.
        rotator.angularSpeed = 90;
        Steps(50);
        // The local x axis points up, so forward turns to the right.
        Near(new Vector3(1, 0, 0), rotator.transform.forward);
    }

    [Fact]
    public void MoversMoveSpinApproachAndCopy()
    {
        ConstantVelocity mover = Add<ConstantVelocity>("Mover", Vector3.zero);
        mover.velocity = new Vector3(1, 0, 0);
        Rigidbody pushed = Add<Rigidbody>("Pushed", new Vector3(0, 1, 0));
        pushed.useGravity = false;
        pushed.gameObject.AddComponent<ConstantRigidbodyVelocity>().velocity = new Vector3(0, 0, 2);
        ConstantAngularVelocity spinner = Add<ConstantAngularVelocity>("Spinner", new Vector3(0, 1, 0));
        spinner.rb = spinner.gameObject.AddComponent<Rigidbody>();
        spinner.rb.useGravity = false;
        spinner.angularVelocity = new Vector3(0, Mathf.PI / 2, 0);
        ConstantMoveTowardsTarget follower = Add<ConstantMoveTowardsTarget>("Follower", Vector3.zero);
        follower.target = Scene.Make("Target", new Vector3(10, 5, 0)).transform;
        follower.minDistance = 4;
        CopyRotation copy = Add<CopyRotation>("Copy", Vector3.zero);
        copy.source = spinner.transform;
        // 100 steps are 2 s: the mover goes 1 × 2 = 2 along x, the pushed body goes 2 × 2 = 4
        // along z with gravity off so y stays 1, and the spinner turns π/2 × 2 = π radians, which
        // reverses forward to -z; the copy then matches the spinner.
        Steps(100);
        Near(new Vector3(2, 0, 0), mover.transform.position);
        Near(new Vector3(0, 1, 4), pushed.transform.position);
        Near(new Vector3(0, 0, -1), spinner.transform.forward, 0.02f);
        Near(new Vector3(6, 0, 0), follower.transform.position, 0.1f);
        Near(spinner.transform.forward, copy.transform.forward, 0.05f);
    }

    [Fact]
    public void TravellerTakesItsWaypointsInTurn()
    {
        WPTravelTrigger traveller = Add<WPTravelTrigger>("Traveller", Vector3.zero);
        traveller.wps = new[] { Scene.Make("A", new Vector3(4, 0, 0)).transform, Scene.Make("B", new Vector3(4, 0, 4)).transform };
        traveller.speed = 2;
        traveller.closeEnough = 0.5f;
        // At speed 2, one second moves 2 toward A at x = 4. A is within 0.5 after 1.75 s, so by 2
        // s the index is 1; B lies 4 further on, is within 0.5 about 1.75 s later, and the index
        // wraps back to 0 by 4 s.
        Steps(50);
        Near(new Vector3(2, 0, 0), traveller.transform.position);
        Steps(50);
        Assert.Equal(1, traveller.nextIndex);
        Steps(100);
        Assert.Equal(0, traveller.nextIndex);
    }

    [Fact]
    public void FacesEaseTheirBlendShapes()
    {
        SkinnedMeshRenderer low = Face(-0.5f), high = Face(0.4f);
        RandomBlendshapeSingle single = Add<RandomBlendshapeSingle>("Single", Vector3.zero);
        SkinnedMeshRenderer singleMesh = single.gameObject.AddComponent<SkinnedMeshRenderer>();
        single.minValue = single.maxValue = 0.3f;
        single.minInterval = single.maxInterval = 0;
        single.minTimeBetweenInterval = single.maxTimeBetweenInterval = 1;
        CopyParamToBlendshape copy = Add<CopyParamToBlendshape>("Copy", Vector3.zero);
        copy.skinnedMeshRenderer = copy.gameObject.AddComponent<SkinnedMeshRenderer>();
        copy.anim = copy.gameObject.AddComponent<Animator>();
        copy.parameterName = "Smile";
        copy.anim.SetFloat(Animator.StringToHash("Smile"), 70);
        // Equal bounds and zero intervals fix each value, scaled by 100: -0.5 gives shape 0 a
        // weight of 50, 0.4 gives shape 1 a weight of 40, and 0.3 gives a weight of 30; the
        // animator's Smile float of 70 is copied as is.
        Steps(3);
        Assert.Equal((50, 0), (low.GetBlendShapeWeight(0), low.GetBlendShapeWeight(1)));
        Assert.Equal((0, 40), (high.GetBlendShapeWeight(0), high.GetBlendShapeWeight(1)));
        Assert.Equal(30, singleMesh.GetBlendShapeWeight(0), 3);
        Assert.Equal(70, copy.skinnedMeshRenderer.GetBlendShapeWeight(0));
    }

    // Negative values weight the low shape (0), others the main shape (1).
    static SkinnedMeshRenderer Face(float value)
    {
        RandomBlendshape face = Add<RandomBlendshape>("Face", Vector3.zero);
        face.minValue = face.maxValue = value;
        face.minInterval = face.maxInterval = 0;
        face.minTimeBetweenInterval = face.maxTimeBetweenInterval = 1;
        return face.gameObject.AddComponent<SkinnedMeshRenderer>();
    }

    [Fact]
    public void WalkCycleDrivesMoveBySpeed()
    {
        Animator animator = Add<Animator>("Body", Vector3.zero);
        SinusoidalSpeedBehaviour walk = ScriptableObject.CreateInstance<SinusoidalSpeedBehaviour>();
        walk.speedParameter = "Speed";
        walk.moveParameter = "Move";
        walk.timeParameter = "Time";
        animator.behaviours.Add(walk);
        animator.SetFloat(Animator.StringToHash("Speed"), 12.5f);
        Steps(1);
        // A quarter cycle: speed 12.5 for 0.02 s.
        Assert.Equal(0.25f, animator.GetFloat(Animator.StringToHash("Time")), 4);
        // Move 1 is the sine of a quarter cycle, sin(2π × 0.25).
        Assert.Equal(1, animator.GetFloat(Animator.StringToHash("Move")), 3);
    }

    [Fact]
    public void EyesCloseForTheBlinkThenOpen()
    {
        EyeBlink eyes = Add<EyeBlink>("Eyes", Vector3.zero);
        Renderer look = eyes.gameObject.AddComponent<Renderer>();
        eyes.openMaterial = new Material();
        eyes.closedMaterial = new Material();
        eyes.minIntervalBetween = eyes.maxIntervalBetween = 0.5f;
        eyes.blinkDuration = 0.2f;
        // A blink every 0.5 s lasting 0.2 s: open at 0.2 s (10 steps), closed at 0.6 s (30 steps),
        // open again at 0.8 s (40 steps).
        Steps(10);
        Assert.Equal(eyes.openMaterial, look.sharedMaterial);
        Steps(20);
        Assert.Equal(eyes.closedMaterial, look.sharedMaterial);
        Steps(10);
        Assert.Equal(eyes.openMaterial, look.sharedMaterial);
    }

    [Fact]
    public void AssetsGiveRandomClipsAndColours()
    {
        AudioSet set = ScriptableObject.CreateInstance<AudioSet>();
        set.clips = new[] { new AudioClip(), new AudioClip() };
        Assert.Contains(set.randomClip, set.clips);
        SharedGradient shared = ScriptableObject.CreateInstance<SharedGradient>();
        // Every point of a black to white gradient is grey, so r, g and b agree, while two
        // instances sampling different points get different colours.
        shared.gradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(new Color(1, 1, 1), 1) } };
        Renderer[] looks = new Renderer[2];
        for (int i = 0; i < 2; i++)
        {
            RandomInstancedColor thing = Add<RandomInstancedColor>("Thing", Vector3.zero);
            thing.gradient = shared;
            looks[i] = thing.gameObject.AddComponent<Renderer>();
        }
        Steps(1);
        MaterialPropertyBlock first = new MaterialPropertyBlock(), second = new MaterialPropertyBlock();
        looks[0].GetPropertyBlock(first);
        looks[1].GetPropertyBlock(second);
        Color colour = first.GetColor("_Color");
        Assert.NotEqual(colour, second.GetColor("_Color"));
        Assert.True(colour.r > 0 && colour.r == colour.g && colour.g == colour.b);
    }
}
