/*
 * Copies SandMovement's state flags into Animator bools every frame, forwards one-shot triggers,
 * and turns the sprite to face its horizontal velocity.
 */
using UnityEngine;

public class SandAnimationController : MonoBehaviour
{

    SandMovement mv;
    Rigidbody2D rb;
    Animator anim;
    float flipRange = 1f;

    // Start is called before the first frame update
    void Start()
    {
        mv = gameObject.GetComponent<SandMovement>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        anim = gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        //Sync bools
        anim.SetBool("isIdle",      mv.isIdle);
        anim.SetBool("isWalk",      mv.isWalk);
        anim.SetBool("isSprint",    mv.isSprint);
        anim.SetBool("isFall",      mv.isFall);
        anim.SetBool("isWallGrab",  mv.isWallGrab);
        anim.SetBool("isWallSlide", mv.isWallSlide);
        anim.SetBool("isHurt",      mv.isHurt);
        anim.SetBool("isDead",      mv.isDead);
    }

    public void SetTrigger(string trigger) {
        anim.SetTrigger(trigger);
    }

    public void Flip() {
        // Facing changes only above 1 unit of horizontal speed, so slow drift keeps the last
        // facing; e.g. velocity.x -3 sets the x scale to -1, which dash and bullet direction later
        // read.
        if (Mathf.Abs(rb.velocity.x) > flipRange) {
            transform.localScale = new Vector2(Mathf.Sign(rb.velocity.x), 1f);
        }
    }
}
