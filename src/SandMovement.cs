/*
 * Controls one player's character: Input System callbacks store direction and flags, and Update
 * applies movement, then recomputes ground, wall and animation state from the Rigidbody2D and
 * colliders. Attacks and items go through the child BulletSpawner and ItemManager. HealthManager
 * events drive knockback, a timed stun and death, and isDead or isHurt block most input and
 * movement.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class SandMovement : MonoBehaviour
{    
    public float sprintSpeed = 10f;
    public float walkSpeed = 5f;
    public float jumpSpeed = 12f;
    public float climbSpeed = 5f;
    public float wallBoostSpeed = 5f;
    public float doubleJumpSpeed = 10f;
    public float hurtStunTime = 0.5f;
    public float xKnockback = 5f;
    public float yKnockback = 5f;

    Rigidbody2D rb;
    SandAnimationController ac;
    PlayerInput input;
    HealthManager hm;

    public bool isIdle;
    public bool isWalk;
    public bool isSprint;
    public bool isFall;
    public bool isDead;
    public bool isHurt;
    public bool isJump;
    public bool isLand;
    public bool isWallGrab;
    public bool isWallSlide;

    bool canMove;
    bool hasHorSpeed;
    bool hasVertSpeed;
    bool isAirborne;
    bool isTouchingWall;
    public bool isDashing;
    public bool canDoubleJump;
    public float dashSpeed;
    /// <summary>
    /// Counts down during a dash and is refilled from startDashTime when it ends, so each dash
    /// lasts about startDashTime seconds.
    /// </summary>
    float dashTime;
    public float startDashTime;
    public float dashDirection;
    public float dashMultiplier;
    
    /// <summary>
    /// Latest move input; OnHurt zeroes it and move events are ignored while hurt, so it stays zero
    /// until a later move callback.
    /// </summary>
    Vector2 dir;
    bool sprintPressed;
    bool jumpPressed;

    BoxCollider2D feetCollider;
    CapsuleCollider2D bodyCollider;
    CircleCollider2D sideCollider;

    BulletSpawner bs;
    ItemManager im;

    // Start is called before the first frame update
    void Start()
    {
        isIdle = true;
        rb = gameObject.GetComponent<Rigidbody2D>();
        ac = gameObject.GetComponent<SandAnimationController>();
        input = GetComponent<PlayerInput>();
        feetCollider = gameObject.GetComponent<BoxCollider2D>();
        sideCollider = gameObject.GetComponent<CircleCollider2D>();
        bodyCollider = gameObject.GetComponent<CapsuleCollider2D>();
        bs = GetComponentInChildren<BulletSpawner>();
        im = GetComponentInChildren<ItemManager>();
        hm = GetComponent<HealthManager>();
        hm.damageTakenEvent.AddListener(OnHurt);
        hm.deathEvent.AddListener(OnDeath);
        dashTime = startDashTime;
    }

    // Update is called once per frame
    void Update()
    {
        // Move and Climb run before the state below is recomputed, so they see the previous
        // frame's flags with this frame's input.
        Move();
        Climb();

        hasHorSpeed     = Mathf.Abs(rb.velocity.x) > Mathf.Epsilon; //Greater than so there are no insignificant values
        hasVertSpeed    = Mathf.Abs(rb.velocity.y) > Mathf.Epsilon; //Greater than so there are no insignificant values

        bool wasAirborne = isAirborne;

        isAirborne          = !feetCollider.IsTouchingLayers(LayerMask.GetMask("Ground"))           && !isWallGrab;
        isTouchingWall      = sideCollider.IsTouchingLayers(LayerMask.GetMask("Ground"));
        isWalk              = hasHorSpeed;
        isIdle              = !hasVertSpeed     && !hasHorSpeed;
        isJump              = isAirborne;
        isWallSlide          = isTouchingWall    && isWallGrab && hasVertSpeed;


        if (!isAirborne && !isWallGrab) {
            canDoubleJump = true;
        }
        // On the ground a vertical speed under 1 is cleared, e.g. 0.4 becomes 0, so the next frame
        // sees no vertical speed and can report idle.
        if (!isAirborne && !isWallGrab && Mathf.Abs(rb.velocity.y) < 1f) {
            rb.velocity = new Vector2(rb.velocity.x, 0f);
        }

        // Mathf.Sign returns 1 for 0, so only a strictly downward speed counts as falling.
        isFall              = isAirborne        && Mathf.Sign(rb.velocity.y) == -1f;
        if (wasAirborne && !isAirborne && !isWallGrab) {
            ac.SetTrigger("isLand");
        }

        if (isWallGrab && !isTouchingWall) {
            isWallGrab = false;
            isWallSlide = false;
            WallBoost();
        }

        if (isWallGrab) {
            // Gravity is off on the wall so Climb alone sets vertical speed, and SandSmoothJump is
            // disabled because it would otherwise add its own downward pull.
            rb.gravityScale = 0;
            rb.drag = 0;
            GetComponent<SandSmoothJump>().enabled = false;
        }
        else {
            rb.gravityScale = 3;
            rb.drag = 0;
            GetComponent<SandSmoothJump>().enabled = true;
        }

        ac.Flip();
    }


    //INPUT FUNCTIONS
    public void OnAttack(InputAction.CallbackContext context) {
        if (isDead || isHurt || isWallGrab) return;

        // Down must read exactly -1, so a stick at -0.7 gives a basic attack; at -1 with the ring
        // attack not ready, neither branch fires.
        if (context.started && dir.y == -1 && bs.canRingAttack) {
            bs.canRingAttack = false;
            bs.SetBullet(1);
            bs.SpawnBullet();
        }
        else if (context.started && bs.canBasicAttack && dir.y != -1) {
            bs.canBasicAttack = false;
            isIdle = false;
            isFall = false;
            ac.SetTrigger("isAttack");
            bs.SetBullet(0);
            bs.SpawnBullet();
        }
    }

    public void OnMove(InputAction.CallbackContext context) {
        if (isDead || isHurt) return;

        Debug.Log("received move command");
        dir = context.ReadValue<Vector2>();
    }

    public void OnSprint(InputAction.CallbackContext context) {
        // A release is still accepted while hurt so isSprint cannot stay on after a stun.
        if (isDead || (isHurt && !context.canceled)) return;

        if (context.started) {
            isSprint = true;
        }
        else if (context.canceled) {
            isSprint = false;
        }
    }

    public void OnJump(InputAction.CallbackContext context) {
        // canDoubleJump is refilled only while grounded off the wall, so once the air jump is
        // spent every jump is refused until landing.
        if (isDead || isHurt || isWallGrab || !canDoubleJump) return;

        if (context.started) {
            ac.SetTrigger("isJump");
            // isJump holds last frame's airborne state, so a grounded press takes the else branch
            // and keeps the air jump.
            if (isJump && canDoubleJump) {
                canDoubleJump = false;
                rb.velocity = new Vector2(rb.velocity.x, doubleJumpSpeed);
            }
            else {
                rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
            }
            isWallGrab = false;
            isWallSlide = false;
        }
    }

    public void OnDash(InputAction.CallbackContext context) {
        if (isDead || isHurt) return;

        // This branch ignores the press phase, but UseItem clears hasItem, so only the first
        // callback of a press uses the item and later ones fall through.
        if (!isWallGrab && im.hasItem) {
            im.UseItem();
        }
        else if (context.started && !isWallGrab && bs.canYarnBallAttack) {
            bs.canYarnBallAttack = false;
            bs.SetBullet(2);
            bs.SpawnBullet();
        }
        else if (isTouchingWall && input.actions["Special"].IsPressed()) {
            ac.SetTrigger("isWallDash");
            isDashing = true;
            isWallGrab = false;
            isWallSlide = false;
            // Dashes away from the facing side: facing right (x scale 1) gives -1, a leftward
            // dash.
            dashDirection = Mathf.Sign(transform.localScale.x) * -1;
        }
    }

    public void OnSpecial(InputAction.CallbackContext context) {
        if (isDead || (isHurt && !context.canceled)) return;

        if (context.started && isTouchingWall) {
                rb.velocity = new Vector2(0, 0);
                isWallGrab = true;

                if (!bodyCollider.IsTouchingLayers(LayerMask.GetMask("Ground"))) {
                    // When the side collider touches but the body does not, a push of 10 toward
                    // the facing side is added, e.g. -10 facing left.
                    rb.velocity += new Vector2(10f * transform.localScale.x, 0f);
                }
        }
        else if (context.canceled) {
            isWallGrab = false;
        }
    }

    //METHODS
    void Move() {
        if(isDead || isHurt || isWallGrab || isWallSlide) return;

        if (isDashing) {
            // The timer is refilled for the next dash before the flag clears; the frame that ends
            // the dash applies no velocity.
            if (dashTime <= 0) {
                dashTime = startDashTime;
                isDashing = false;
            }   
            else {
                dashTime -= Time.deltaTime;
                rb.velocity = new Vector2(dashDirection * dashSpeed, 0);
                
                if (Mathf.Abs(rb.velocity.x) > 0 && !input.actions["Jump"].IsPressed()) {
                    rb.velocity = new Vector2(dashDirection * dashSpeed, 0);
                }
                else
                {
                    // Holding Jump scales the dash, e.g. dashSpeed 20 with dashMultiplier 1.5
                    // gives 30, and y stays 0.
                    rb.velocity = new Vector2(dashDirection * dashSpeed * dashMultiplier, 0);
                }
            }
        }
        else if (isSprint) {
            rb.velocity = new Vector2(dir.x * sprintSpeed, rb.velocity.y);
        }
        else {
            rb.velocity   = new Vector2(dir.x * walkSpeed, rb.velocity.y);
        }
    }

    
    void Climb() {
        if (isDead || isHurt || !isWallGrab) return;

        // Update turns gravity off during a grab, so dir.y 1 at climbSpeed 5 rises at exactly 5.
        rb.velocity = new Vector2(rb.velocity.x, dir.y * climbSpeed);
    }

    void WallBoost() {
        if (isDead || isHurt) return;

        rb.velocity += new Vector2(0,wallBoostSpeed);
    }

    /// <summary>
    /// xKnockDir scales xKnockback; with the defaults, a direction of -1 gives a velocity of (-5,
    /// 5).
    /// </summary>
    void OnHurt(float xKnockDir) {
        // knocks player up and away from other player depending on direction they were struck
        rb.velocity = new Vector2(xKnockDir * xKnockback, yKnockback);
        dir = new Vector2(0, 0); // halt player's movement vector

        Debug.Log("Gave knockback of " + rb.velocity);

        StartCoroutine(HurtCoroutine());
    }

    /// <summary>
    /// Input callbacks are ignored while isHurt, except a Sprint or Special release; overlapping
    /// hits start separate coroutines, and the first to end clears the stun.
    /// </summary>
    System.Collections.IEnumerator HurtCoroutine() {
        isHurt = true;
        ac.SetTrigger("isHurt");
        yield return new WaitForSeconds(hurtStunTime);
        isHurt = false;
    }

    void OnDeath() {
        isDead = true;
        ac.SetTrigger("isDead");
    }

    void ResetState() {
        isIdle = false;
        isSprint = false;
        isFall = false;
        isDead = false;
        isHurt = false;
        isJump = false;
        isLand = false;
    }
}
