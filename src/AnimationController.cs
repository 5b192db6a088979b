/*
 * Copies PlayerController state flags into Animator bool parameters each frame, passes triggers on
 * to the Animator, and turns the object to face its horizontal velocity. The three components are
 * read from this GameObject in Start.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    // Start is called before the first frame update
    private PlayerController mv;
    private Rigidbody2D rb;
    private Animator anim;
    void Start()
    {
        mv = gameObject.GetComponent<PlayerController>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        anim = gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        anim.SetBool("isIdle", mv.isIdle);
        anim.SetBool("isMove", mv.isMove);
        anim.SetBool("isFall", mv.isFall);
        anim.SetBool("isCrouch", mv.isCrouch);
        anim.SetBool("isHurt" , mv.isHurt);
        anim.SetBool("isDead", mv.isDead);
    }


    public void SetTrigger(string trigger)
    {
        anim.SetTrigger(trigger);
    }

    /// <summary>
    /// Flip acts only when horizontal speed is above 1, and it sets scale to (±1, 1).
    /// </summary>
    float flipRange = 1;
    public void Flip() {
        if (Mathf.Abs(rb.velocity.x) > flipRange) {
            transform.localScale = new Vector2(Mathf.Sign(rb.velocity.x), 1);
        }
    }
}
