/*
 * Drives a creature from Scene.Creature through key input and checks its Rigidbody: arrow bumps
 * steered by the camera's view, and a jump that only works near the ground.
 */
using UnityEngine;
using Xunit;

public class CreatureTests : SceneTest
{
    readonly Rigidbody body;

    public CreatureTests() => body = Scene.Creature().GetComponent<Rigidbody>();

    [Fact]
    public void ArrowsBumpAlongTheCamerasFlattenedViewWithAHalfPerLimb()
    {
        // Yaw 90 turns the camera's flattened forward to +x, so after one added bump, Up gives x
        // and y of 5.25 each.
        Add<Camera>("Camera", new Vector3(0, 4, -7)).transform.rotation = Quaternion.Euler(new Vector3(25, 90, 0));
        Steps(1);
        CreatureMover.AddBump();
        Steps(1, KeyCode.UpArrow);
        Near(new Vector3(5.25f, 5.25f, 0), body.velocity);
        Steps(40, KeyCode.UpArrow);
        Assert.True(body.transform.position.x > 4);
    }

    [Fact]
    public void JumpWorksWhileLowWithASpinAndALongerWait()
    {
        Add<Camera>("Camera", Vector3.zero);
        Steps(1, KeyCode.Space);
        Assert.Equal(10, body.velocity.y, 3);
        Assert.NotEqual(Vector3.zero, body.angularVelocity);
        Steps(59, KeyCode.RightArrow);
        Assert.Equal(0, body.velocity.x);
        // Past the wait, high up: arrows bump, Jump does nothing.
        Steps(20, KeyCode.Space, KeyCode.RightArrow);
        Assert.True(body.velocity.x > 0 && body.velocity.y < 0);
    }
}
