/*
 * These tests drive screen and camera components through the SceneTest helpers and check what each
 * one visibly does after a set number of 0.02-second steps. They cover key and click events, a
 * trigger zone's enter and exit lists, the follow camera's placement by speed, the see-through
 * camera's material swap and lookup by name. The SceneTest constructor resets the scene, so each
 * test builds its own objects.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class ScreenTests : SceneTest
{
    [Fact]
    public void TitleFiresOnTheFirstKeyOnly()
    {
        AnyKeyAction title = Add<AnyKeyAction>("Title", Vector3.zero);
        int fired = 0;
        title.anyKeyPressedEvent = new UnityEvent();
        title.anyKeyPressedEvent.AddListener(() => fired++);
        // Two steps with nothing held must not fire.
        Steps(2);
        Assert.Equal(0, fired);
        Steps(1, KeyCode.Q);
        Steps(1);
        Steps(1, KeyCode.Space);
        Steps(1, KeyCode.Mouse0);
        // Q, a free step, then Space and Mouse0 together add up to a single firing.
        Assert.Equal(1, fired);
    }

    [Fact]
    public void EachClickFiresItsEvent()
    {
        AnyClickEvent clicks = Add<AnyClickEvent>("Clicks", Vector3.zero);
        int fired = 0;
        clicks.clickEvent = new UnityEvent();
        clicks.clickEvent.AddListener(() => fired++);
        // Mouse0 is held through all three steps, yet the final count of two shows a held button
        // fires only once until it is released and pressed again.
        Steps(3, KeyCode.Mouse0);
        Steps(1);
        Steps(1, KeyCode.Mouse0);
        Assert.Equal(2, fired);
    }

    [Fact]
    public void TriggerZoneSwitchesItsListsOnEnterAndExit()
    {
        GameObject on = new GameObject("On"), off = new GameObject("Off");
        on.SetActive(false);
        ActivatorTrigger zone = Add<ActivatorTrigger>("Zone", Vector3.zero);
        Scene.Sphere(zone.gameObject, 2, true);
        // The null entry checks that a gap in the list is tolerated.
        zone.activationsOnEnter = new[] { on, null };
        zone.deactivationsOnEnter = new[] { off };
        zone.activationsOnExit = new[] { off };
        zone.deactivationsOnExit = new[] { on };
        int entered = 0;
        zone.eventsOnEnter = new UnityEvent();
        zone.eventsOnEnter.AddListener(() => entered++);
        ConstantVelocity walker = Add<ConstantVelocity>("Walker", new Vector3(-3, 0, 0));
        Scene.Sphere(walker.gameObject, 0.5f);
        walker.velocity = new Vector3(5, 0, 0);
        // The walker starts at x -3 and moves 5 per second, so ten 0.02 steps bring it to x -2,
        // where its 0.5 radius lies inside the zone's radius of 2.
        Steps(10);
        Assert.True(on.activeSelf && !off.activeSelf);
        Assert.Equal(1, entered);
        // Fifty more steps move it 5 units to x 3, past the 2.5 where the spheres stop touching,
        // so the exit lists apply.
        Steps(50);
        Assert.True(off.activeSelf && !on.activeSelf);
    }

    [Fact]
    public void FollowCamPlacesItselfBetweenItsPresetsBySpeedAndZoomsOutNearGeometry()
    {
        ConstantVelocity target = Add<ConstantVelocity>("Target", Vector3.zero);
        target.velocity = new Vector3(0, 0, 1);
        FollowCam cam = Add<FollowCam>("Camera", Vector3.zero);
        cam.SetTarget(target.transform);
        cam.zoomInOffset = new Vector3(0, 2, -4);
        cam.zoomOutOffset = new Vector3(0, 6, -12);
        cam.zoomOutAngle = new Vector3(40, 0, 0);
        cam.velocityFactor = new Vector3(0, 0, 2);
        cam.speedLerpRate = cam.velocityLerpRate = cam.camPosLerp = 50;
        cam.checkLayerMask = 1;
        Steps(2);
        // Speed 1 of 4 gives a quarter of the way out, led by twice the velocity.
        Near(target.transform.position + new Vector3(0, 3, -4), cam.transform.position);
        // A quarter of the 40-degree zoom-out angle is 10 degrees.
        Near(Quaternion.Euler(new Vector3(10, 0, 0)) * Vector3.forward, cam.transform.forward);
        Assert.Equal(cam, FollowCam.instance);
        Scene.Sphere(Scene.Make("Rock", target.transform.position + new Vector3(0, 0, -3)), 0.5f);
        Steps(1);
        // With the rock behind the target, three quarters of the way out is (0, 5, -10), and the
        // lead of (0, 0, 2) gives (0, 5, -8).
        Near(target.transform.position + new Vector3(0, 5, -8), cam.transform.position);
    }

    [Fact]
    public void WhatStandsBetweenCameraAndTargetIsSeeThroughWhileInTheWay()
    {
        Transform target = new GameObject("Target").transform;
        SeeThroughCam cam = Add<SeeThroughCam>("Camera", new Vector3(0, 0, -10));
        cam.target = target;
        cam.seeThroughRadius = 0.5f;
        cam.seeThroughLayerMask = 1;
        GameObject wall = Scene.Make("Wall", new Vector3(0, 0, -5));
        Scene.Sphere(wall, 1);
        Material own = new Material(), glass = new Material();
        Renderer look = wall.AddComponent<Renderer>();
        look.sharedMaterial = own;
        wall.AddComponent<SeeThrough>().seeThroughMaterial = glass;
        // The wall sits halfway between the camera at z -10 and the target at 0, so it takes the
        // glass material.
        Steps(1);
        Assert.Equal(glass, look.sharedMaterial);
        wall.transform.position = new Vector3(5, 0, -5);
        // At x 5 the wall is outside the 0.5 sweep, so its own material comes back.
        Steps(1);
        Assert.Equal(own, look.sharedMaterial);
        // A target closer than radius plus margin sweeps nothing.
        cam.transform.position = new Vector3(0, 0, -0.9f);
        wall.transform.position = new Vector3(0, 0, -0.5f);
        Steps(1);
        Assert.Equal(own, look.sharedMaterial);
    }

    [Fact]
    public void CachedFindsEnabledObjectsByName()
    {
        GameObject canvas = new GameObject("LabelCanvas");
        canvas.AddComponent<Cached>();
        Steps(1);
        Assert.Equal(canvas, Cached.Find("LabelCanvas"));
        Assert.Equal(canvas.transform, Cached.FindTransform("LabelCanvas"));
        canvas.SetActive(false);
        // Once the object is inactive, lookup by name returns null.
        Assert.Null(Cached.FindTransform("LabelCanvas"));
    }
}
