using UnityEngine;
using UnityEngine.InputSystem;

public class SmoothJump : MonoBehaviour
{
    public float fallMultiplier = 3f;
    public float lowJumpMultiplier = 8f;

    private Rigidbody2D rb;
    private PlayerInput input;

    public string jumpActionName;
    
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        input = GetComponent<PlayerInput>();
    }

    // Update is called once per frame
    void Update()
    {
        // Adds (multiplier - 1) times gravity on top of the Rigidbody's own gravity. With
        // fallMultiplier 3 and gravity scale 1, a fall feels 3 times gravity.
        if (rb.velocity.y < 0)  // if player is falling
        {
            // change gravity
            rb.velocity += Vector2.up * Physics2D.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
        } 
        // if player is in the jump stage and they released the jump button
        else if (rb.velocity.y > 0 && !input.actions[jumpActionName].IsPressed())
        {
            rb.velocity += Vector2.up * Physics2D.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
        }
    }
}
