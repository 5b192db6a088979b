using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Serialization;

// states: idle, move, jump, falling, wallslide, dead
public class PlayerController : MonoBehaviour
{
    private Rigidbody2D rb;
    private AnimationController ac;
    // lets us know which player we are and which buttons we have
    private PlayerInput input;
    // used to enable SmoothJump when jumping
    private SmoothJump sj;
    // checks health
    private HealthManager hm;
    // sets abilities
    private AbilityManager am;

    private bool canMove = true;

    // variables for multiple jumps
    public int jumpCharges = 2;

    // stats for movement
    public float moveSpeed = 20f;
    public float jumpSpeed = 12f;
    public float doubleJumpSpeed = 10f;
    private bool hasHorSpeed;
    private bool hasVertSpeed;
    private bool isAirborne;
    private bool isTouchingWall;

    // stats for hurt
    public float hurtStunTime = 0.5f; // how long character can't move after getting hit
    public float xKnockback = 5f;
    public float yKnockback = 5f;

    // gets called by PlayerInput to activate the appropriate method
    public void OnA1(InputAction.CallbackContext context)
    {
        // Acts only on the press (started), so a held button uses the ability once. The attack
        // animation plays only when the ability was used and PlayAnim allows it. The same pattern
        // repeats in OnA2 to OnA4.
        if (isDead) return;
        // if the ability is active and you press the button
        if (am.IsActive("A1") && context.started)
        {
            // use the ability then play the animation if the ability was used
            if (am.UseA1() && am.PlayAnim("A1"))
            {
                ac.SetTrigger("isAttack");
            }
        }
    }

    public void OnA2(InputAction.CallbackContext context)
    {
        if (isDead) return;
        // if the ability is active and you press the button
        if (am.IsActive("A2") && context.started)
        {
            // use the ability then play the animation if the ability was used
            if (am.UseA2() && am.PlayAnim("A2"))
            {
                ac.SetTrigger("isAttack");
            }
        }
    }

    public void OnA3(InputAction.CallbackContext context)
    {
        if (isDead) return;
        // if the ability is active and you press the button
        if (am.IsActive("A3") && context.started)
        {
            // use the ability then play the animation if the ability was used
            if (am.UseA3() && am.PlayAnim("A3"))
            {
                ac.SetTrigger("isAttack");
            }
        }
    }

    public void OnA4(InputAction.CallbackContext context)
    {
        if (isDead) return;
        // if the ability is active and you press the button
        if (am.IsActive("A4") && context.started)
        {
            // use the ability then play the animation if the ability was used
            if (am.UseA4() && am.PlayAnim("A4"))
            {
                ac.SetTrigger("isAttack");
            }
        }
    }
    
    // context: [if they are pressing left or right, if not 0]
    private Vector2 dir;

    public void OnMove(InputAction.CallbackContext context)
    {
        if (isDead) return;
        // Only this event changes dir. Move reapplies it every frame until the next input event
        // arrives.
        dir = context.ReadValue<Vector2>();
    }

    // context started happens when button is pressed
    // context canceled happens when button is released
    public void OnJump(InputAction.CallbackContext context)
    {
        // Once both charges are spent, presses are ignored until landing in Update restores
        // jumpCharges to 2.
        if (isDead || jumpCharges <= 0) return;

        if (context.started)
        {
            ac.SetTrigger("isJump");
            sj.enabled = true;
            // Charges count down 2, then 1, then 0. The first press rises at jumpSpeed (12) and
            // the second at doubleJumpSpeed (10). Horizontal velocity is kept.
            if (jumpCharges == 1)  // second jump
            {
                jumpCharges--;
                rb.velocity = new Vector2(rb.velocity.x, doubleJumpSpeed);
            }
            else if (jumpCharges == 2)  // first jump
            {
                rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
                jumpCharges--;
            }
            isWallSlide = false;
        }
    }

    public void OnCrouch(InputAction.CallbackContext context)
    {
        if (isDead) return;
        if (context.started)
        {
            isCrouch = true;
            isIdle = false;
        }
        else if (context.canceled)
        {
            isCrouch = false;
        }
        
    }

    // states
    public bool isIdle;
    public bool isMove;
    public bool isFall;
    public bool isDead;
    public bool isHurt;
    public bool isJump;
    public bool isLand;
    public bool isWallSlide;
    public bool isCrouch;

    // colliders for various aspects of character
    private BoxCollider2D feetCollider;
    private CapsuleCollider2D bodyCollider;

    // Start is called before the first frame update
    void Start()
    {
        isIdle = true;
        rb = gameObject.GetComponent<Rigidbody2D>();
        ac = gameObject.GetComponent<AnimationController>();
        input = GetComponent<PlayerInput>();
        sj = GetComponent<SmoothJump>();
        feetCollider = gameObject.GetComponent<BoxCollider2D>();
        bodyCollider = gameObject.GetComponent<CapsuleCollider2D>();
        hm = GetComponent<HealthManager>();
        am = GetComponentInChildren<AbilityManager>();
        // Listeners are added in Start, so damage or death before this object starts does not
        // reach OnHurt or OnDeath.
        hm.damageTakenEvent.AddListener(OnHurt);  // OnHurt called when hurt
        hm.deathEvent.AddListener(OnDeath);  // OnDeath called when dead
        // The dash timer must be primed here, or the first dash would end on its first frame.
        dashTime = startDashTime;
    }

    // Update is called once per frame
    void Update()
    {
        // Move runs before TriggerDash, so during a dash the dash velocity replaces input speed
        // within the same frame.
        Move();

        TriggerDash();
        
        hasHorSpeed = Mathf.Abs(rb.velocity.x) > Mathf.Epsilon;
        hasVertSpeed = Mathf.Abs(rb.velocity.y) > Mathf.Epsilon;

        // The previous frame's value is kept so that landing is detected only on the frame the
        // feet first touch ground.
        bool wasAirborne = isAirborne;
        isAirborne = !feetCollider.IsTouchingLayers(LayerMask.GetMask("Ground"));
        // The body capsule touching the Ground layer counts as a wall. Wall slide also needs
        // vertical speed.
        isTouchingWall = bodyCollider.IsTouchingLayers(LayerMask.GetMask("Ground"));
        isMove = hasHorSpeed;
        isIdle = !hasVertSpeed && !hasHorSpeed;
        isJump = isAirborne;
        isWallSlide = isTouchingWall && hasVertSpeed;

        // can jump again when landed
        if (wasAirborne && !isAirborne)
        {
            jumpCharges = 2;
        }

        // performed when player gets off jump pad
        if (!isAirborne && Mathf.Abs(rb.velocity.y) < 1f)
        {
            rb.velocity = new Vector2(rb.velocity.x, 0f);
        }

        // idiosyncratic needs
        isFall = isAirborne && Mathf.Sign(rb.velocity.y) == -1f;
        if (wasAirborne && !isAirborne)
        {
            ac.SetTrigger("isLand");
        }
        ac.Flip();
    }

    private void Move()
    {
        if (isDead || isHurt) return;
        rb.velocity = new Vector2(dir.x * moveSpeed, rb.velocity.y);
    }

    /// <summary>
    /// xKnockDir supplies the direction. With the defaults, -1 gives a velocity of (-5, 5).
    /// </summary>
    private void OnHurt(float xKnockDir)
    {
        rb.velocity = new Vector2(xKnockDir * xKnockback, yKnockback); // send player back upon hit
        // Clears the held direction so movement stays stopped until a new move input arrives.
        dir = new Vector2(0f, 0f);
        StartCoroutine(HurtCoroutine());  // disables movement for a few sec
    }

    IEnumerator HurtCoroutine()
    {
        isHurt = true;
        // Both flags hold for hurtStunTime seconds (0.5 by default) and are then cleared together.
        hm.isHurtInvulnurable = true;
        ac.SetTrigger("isHurt");
        yield return new WaitForSeconds(hurtStunTime);
        isHurt = false;
        hm.isHurtInvulnurable = false;
    }

    private void OnDeath()
    {
        // isDead makes every input handler and Move return early.
        isDead = true;
        ac.SetTrigger("isDead");
    }

    public bool isDashing = false;
    public float dashSpeed;
    private float dashTime;
    public float startDashTime;
    public float dashDirection;
    public float dashMultiplier;

    /// <summary>
    /// Dash is public and can be triggered from outside. Its direction comes from the facing sign
    /// of localScale.x, never from input.
    /// </summary>
    public void Dash()
    {
        ac.SetTrigger("isDash");
        isDashing = true;
        dashDirection = Mathf.Sign(transform.localScale.x);
    }

    /// <summary>
    /// While dashing, vertical velocity is forced to 0, so the dash stays horizontal. When the
    /// timer runs out it is refilled for the next dash. For example, 0.2 s at 60 fps lasts about 12
    /// frames.
    /// </summary>
    void TriggerDash()
    {
        if (isDashing)
        {
            if(dashTime <= 0)
            {
                // if dash time is done
                dashTime = startDashTime;
                isDashing = false;
            }
            else
            {
                dashTime -= Time.deltaTime;
                rb.velocity = new Vector2(dashDirection * dashSpeed, 0);
            }
        }
    }
}
