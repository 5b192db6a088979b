/*
 * Drives one Sand fighter in a fresh match and checks its physics and animator state. The tests
 * cover walking, sprinting, jumps and the double jump, the wall grab, climb and boost, the wall
 * dash, knockback stun and death, attack cooldowns, and picking up and firing an item. Each test
 * starts with Sand(player), then calls the input callbacks directly with Press, Release or stick
 * contexts, advances time with Run, and reads Rigidbody2D velocity, Animator flags and triggers,
 * or what Spawned returns.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Helpers;
using static Host;

public class SandTests
{
    /// <summary>
    /// Every test calls this first, so each one begins from an identical Match call on the Sand
    /// map, with both arrays holding 0 to 3.
    /// </summary>
    static SandMovement Sand(int player)
    {
        Match("Sand", new[] { 0, 1, 2, 3 }, new[] { 0, 1, 2, 3 });
        return Player<SandMovement>(player);
    }

    [Fact]
    public void SandFighterWalksSprintsAndJumpsTwice()
    {
        SandMovement sm = Sand(1);
        var rb = sm.GetComponent<Rigidbody2D>();
        var anim = sm.GetComponent<Animator>();
        sm.OnMove(Context(InputActionPhase.Performed, 1, 0));
        Run(0.05f);
        Assert.Equal(sm.walkSpeed, rb.velocity.x);
        Assert.True(anim.GetBool("isWalk"));
        sm.OnSprint(Press);
        Run(0.05f);
        Assert.Equal(sm.sprintSpeed, rb.velocity.x);
        Assert.True(anim.GetBool("isSprint"));

        // Marks Jump as held; releasing it later makes upward velocity drop below 1 within 0.05
        // seconds, which is the cut-short tap.
        sm.GetComponent<PlayerInput>().actions["Jump"].pressed = true;
        sm.OnJump(Press);
        Assert.Equal(sm.jumpSpeed, rb.velocity.y);
        // Leaving the ground makes the next jump the double jump, which sets doubleJumpSpeed.
        Ground(sm, false);
        Run(0.05f);
        sm.OnJump(Press);
        Assert.Equal(sm.doubleJumpSpeed, rb.velocity.y);
        // Sets velocity to 1 before a third jump: the jump must leave it at 1, showing the double
        // jump is spent.
        rb.velocity = new Vector2(0, 1);
        sm.OnJump(Press);
        Assert.Equal(1, rb.velocity.y);

        // a tapped jump is cut short
        sm.GetComponent<PlayerInput>().actions["Jump"].pressed = false;
        Run(0.05f);
        Assert.True(rb.velocity.y < 1);
        // Landing must restore canDoubleJump and fire the isLand trigger.
        Ground(sm, true);
        Run(0.05f);
        Assert.True(sm.canDoubleJump);
        Assert.Contains("isLand", anim.triggers);
    }

    [Fact]
    public void SandFighterGrabsClimbsBoostsOffTheTopAndWallDashesAway()
    {
        SandMovement sm = Sand(1);
        var rb = sm.GetComponent<Rigidbody2D>();
        var side = sm.GetComponent<CircleCollider2D>();
        // The CircleCollider2D touching Ground is the wall contact; Special then stick up must
        // grab with gravity off and climb at climbSpeed.
        side.touchingLayers = LayerMask.GetMask("Ground");
        Run(0.05f);
        sm.OnSpecial(Press);
        sm.OnMove(Context(InputActionPhase.Performed, 0, 1));
        Run(0.05f);
        Assert.True(sm.isWallGrab);
        Assert.Equal(0, rb.gravityScale);
        Assert.Equal(sm.climbSpeed, rb.velocity.y);

        // Losing contact mid-climb ends the grab and adds wallBoostSpeed on top of climbSpeed.
        side.touchingLayers = 0;
        Run(0.05f);
        Assert.False(sm.isWallGrab);
        Assert.Equal(sm.climbSpeed + sm.wallBoostSpeed, rb.velocity.y);

        side.touchingLayers = LayerMask.GetMask("Ground");
        // Back on the wall with the stick neutral, Special held together with Dash makes a wall
        // dash away from the facing direction.
        sm.OnMove(Context(InputActionPhase.Performed));
        Run(0.05f);
        sm.OnSpecial(Press);
        sm.GetComponent<PlayerInput>().actions["Special"].pressed = true;
        sm.OnDash(Press);
        Run(0.05f);
        // player 1 faces right: the dash goes left
        Assert.Equal(new Vector2(-sm.dashSpeed, 0), rb.velocity);
        Assert.Contains("isWallDash", sm.GetComponent<Animator>().triggers);
    }

    [Fact]
    public void SandFighterIsKnockedBackStunnedAndDies()
    {
        SandMovement sm = Sand(2);
        var rb = sm.GetComponent<Rigidbody2D>();
        sm.GetComponent<CircleCollider2D>().touchingLayers = LayerMask.GetMask("Ground");
        Run(0.05f);
        sm.OnSprint(Press);
        sm.OnSpecial(Press);
        // A Hit with 4 leaves health at 6, and the Hit with 6 below kills. Player 2 is pushed
        // toward positive x.
        Hit(sm, 4, 0);
        Assert.Equal(6, sm.GetComponent<HealthManager>().health);
        Assert.True(rb.velocity.x > 0 && sm.isHurt);
        sm.OnMove(Context(InputActionPhase.Performed, -1, 0));
        // buttons let go of while stunned
        sm.OnSprint(Release);
        sm.OnSpecial(Release);
        // Still stunned at 0.45 seconds, free at 0.55. The releases sent during the stun must
        // still clear sprint and the wall grab once it ends.
        Run(0.45f);
        Assert.True(sm.isHurt);
        Assert.True(sm.GetComponent<Animator>().GetBool("isHurt"));
        Run(0.1f);
        Assert.False(sm.isHurt || sm.isSprint || sm.isWallGrab);

        Hit(sm, 6, 0);
        Assert.True(sm.isDead);
        Assert.Contains("isDead", sm.GetComponent<Animator>().triggers);
    }

    [Fact]
    public void AttacksFireFromTheSpawnerOnTheirOwnCooldowns()
    {
        SandMovement sm = Sand(2);
        // Player 2's Basic spawns on the Player2 layer facing -1. An immediate second press spawns
        // nothing, because Basic is on cooldown.
        sm.OnAttack(Press);
        Ability basic = Assert.Single(Spawned("Basic"));
        Assert.Equal(LayerMask.NameToLayer("Player2"), basic.gameObject.layer);
        Assert.Equal(-1, basic.playerDirection);
        sm.OnAttack(Press);
        Assert.Single(Spawned("Basic"));

        // stick held down: the ring, on its own cooldown
        sm.OnMove(Context(InputActionPhase.Performed, 0, -1));
        sm.OnAttack(Press);
        Assert.Single(Spawned("Ring"));
        sm.OnDash(Press);
        Assert.Single(Spawned("YarnBall"));
        sm.OnDash(Press);
        Assert.Single(Spawned("YarnBall"));

        // After 1.1 seconds the Basic cooldown has passed, so a neutral attack adds a second
        // Basic.
        Run(1.1f);
        sm.OnMove(Context(InputActionPhase.Performed));
        sm.OnAttack(Press);
        Assert.Equal(2, Spawned("Basic").Length);
    }

    [Fact]
    public void AnItemGoesToAPlayerWithoutOneAndDashFiresItOnce()
    {
        SandMovement sm = Sand(1);
        var im = sm.GetComponentInChildren<ItemManager>();
        Item item = Find<Item>();
        // Touching the scene's item gives item index 3 and destroys the pickup; the == null check
        // relies on Unity's destroyed-object comparison.
        item.gameObject.SendMessage("OnTriggerEnter2D", sm.GetComponent<BoxCollider2D>());
        Run(0.05f);
        Assert.True(im.hasItem);
        Assert.Equal(3, im.currItemIndex);
        Assert.True(item == null);

        // holding an item, he takes no other
        GameObject second = new GameObject("Item");
        second.AddComponent<Item>().itemIndex = 1;
        Run(0.05f);
        second.SendMessage("OnTriggerEnter2D", sm.GetComponent<BoxCollider2D>());
        Run(0.05f);
        Assert.True(second != null);
        Assert.Equal(3, im.currItemIndex);

        // Dash fires the held item once as an ItemBullet on Player1's layer and clears hasItem, so
        // a second dash fires nothing.
        sm.OnDash(Press);
        Assert.False(im.hasItem);
        Assert.Equal(LayerMask.NameToLayer("Player1"), Assert.Single(Spawned("ItemBullet")).gameObject.layer);
        sm.OnDash(Press);
        Assert.Single(Spawned("ItemBullet"));
    }
}
