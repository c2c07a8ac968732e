/*
 * Moves the player creature in timed bursts. When the cooldown expires, Jump adds upward speed and
 * random spin, and directional input sets camera-relative horizontal speed plus a hop; any bump
 * restarts the cooldown. Bump strength grows with the static additionalBumps count, which
 * Attachable raises and Axe lowers as limbs join and are lost.
 */
using UnityEngine;

public class CreatureMover : MonoBehaviour
{
    public Rigidbody rb;
    public float bumpSpeed = 10;
    public float bumpTorque = 5;
    public float bumpResetMinTime = 1;
    public float bumpResetMaxTime = 1;
    public float jumpPenalty = 0.5f;
    float nextBumpTime;
    Transform camTran;
	public static float additionalBumps = 0;

    void Start()
    {
        camTran = Camera.main.transform;
		// The count is static, so it is cleared here rather than carried over from a previous
		// instance.
		additionalBumps = 0;
    }

	public static void AddBump()
	{
		additionalBumps++;
	}

	public static void DropBump()
	{
		additionalBumps--;
	}

    void Update()
    {
        if (Time.time < nextBumpTime)
        {
            return;
        }

        Vector3 newRbVelocity = rb.velocity;
        bool bumped = false;
        bool jumped = false;
        // For example, bumpSpeed 10 with four added limbs gives 12.
        float bumpMagnitude = bumpSpeed + (additionalBumps * 0.5f);

        if (Input.GetButton("Jump"))
        {
            // Jumping and the input hop apply only while the body is below y = 2.
            if (transform.position.y < 2)
            {
                newRbVelocity += Vector3.up * bumpMagnitude;
                rb.AddTorque(Random.onUnitSphere * bumpTorque, ForceMode.VelocityChange);
                bumped = true;
                jumped = true;
            }
        }

        Vector2 input = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

        // Input below 0.1 is ignored, and normalising gives diagonals the same speed as straight
        // moves.
        if (input.magnitude > 0.1f)
        {
            input.Normalize();
            // Flattening the camera forward keeps a downward-looking camera from tilting the
            // movement direction.
            var flatForward = PhysicsUtil.FlattenY(camTran.forward).normalized;
            var rbRot = Quaternion.LookRotation(flatForward);
            // Horizontal speed is half the bump magnitude, so 12 gives 6; x and z are replaced,
            // not added to.
            var worldBumpDir = (rbRot * (Vector3.forward * input.y + Vector3.right * input.x)) * bumpMagnitude * 0.5f;
            newRbVelocity.x = worldBumpDir.x;
            newRbVelocity.z = worldBumpDir.z;
            if (transform.position.y < 2)
            {
                // The rotation is yaw only, so this is a world-up hop of half the magnitude.
                newRbVelocity += rbRot * Vector3.up * bumpMagnitude * 0.5f;
            }
            bumped = true;
        }

        if (bumped)
        {
            // With the defaults of 1 and 1, the cooldown is 1 s, or 1.5 s after a jump.
            nextBumpTime = Time.time + Random.Range(bumpResetMinTime, bumpResetMaxTime);
            if (jumped)
            {
                nextBumpTime += jumpPenalty;
            }
        }

        // Written on every frame off cooldown; with no bump this writes back the velocity read
        // above.
        rb.velocity = newRbVelocity;
    }
}
