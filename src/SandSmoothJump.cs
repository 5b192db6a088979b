/*
 * Adds extra downward acceleration on top of the Rigidbody2D's gravity: (fallMultiplier - 1) times
 * world gravity while falling, (lowJumpMultiplier - 1) times while rising without Jump held, which
 * shortens released jumps.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class SandSmoothJump : MonoBehaviour
{      
    public float fallMultiplier = 3f;
    public float lowJumpMultiplier = 8f;

    Rigidbody2D rb;
    PlayerInput input;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        input = GetComponent<PlayerInput>();
    }

    // Update is called once per frame
    void Update()
    {
        if (rb.velocity.y < 0) {
            // With gravity.y -9.81 and fallMultiplier 3 this adds -19.62 per second.
            rb.velocity += Vector2.up * Physics2D.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
        }
        else if (rb.velocity.y > 0 && !input.actions["Jump"].IsPressed()) {
            rb.velocity += Vector2.up * Physics2D.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
        }
    }
}
