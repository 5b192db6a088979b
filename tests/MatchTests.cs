/*
 * Plays matches on the Arena map set up through Helpers.Arena, stepping time with Run and handing
 * the fighters input contexts directly. Player one has abilities 0, 1, 4, 6 and player two 3, 2,
 * 5, 0. The tests cover how setup applies those choices to indexes, cooldowns, icons and passives.
 * They also check movement, jumps and the dash, and firing with layer, facing and cooldown. Hits
 * are checked for knockback, stun, invulnerability and the health bar, then regeneration and death
 * leading to the game-over scene. Last come a floating cloud and a one-way platform.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Helpers;
using static Host;

public class MatchTests
{
    [Fact]
    public void SetUpGivesEachPlayerTheSelectedAbilitiesIconsAndPassives()
    {
        // player 1: Fireball, Slash, Regeneration, Haste; player 2: Ice Shard, Shockwave, Iron Skin, Fireball
        Arena();
        AbilityManager am1 = Player<AbilityManager>(1), am2 = Player<AbilityManager>(2);
        // The indexes match the selection arrays Arena passes, in order A1 to A4.
        Assert.Equal(new[] { 0, 1, 4, 6 }, new[] { am1.indexA1, am1.indexA2, am1.indexA3, am1.indexA4 });
        Assert.Equal(new[] { 3, 2, 5, 0 }, new[] { am2.indexA1, am2.indexA2, am2.indexA3, am2.indexA4 });
        // Each cooldown follows its slot's ability: Fireball is 1 s for both players, and the
        // passives Regeneration, Haste and Iron Skin still carry 1.
        Assert.Equal(new[] { 1f, 0.5f, 1f, 1f }, new[] { am1.cooldownA1, am1.cooldownA2, am1.cooldownA3, am1.cooldownA4 });
        Assert.Equal(new[] { 1.5f, 2f, 1f, 1f }, new[] { am2.cooldownA1, am2.cooldownA2, am2.cooldownA3, am2.cooldownA4 });

        // The icon is picked by player number and slot name, and both it and its parent frame take
        // the Shockwave sprite.
        CooldownManager icon = Object.FindObjectsOfType<CooldownManager>().Single(c => c.playerNum == 2 && c.abilityName == "A2");
        Assert.Equal("Shockwave", icon.GetComponent<Image>().sprite.name);
        Assert.Equal("Shockwave", icon.transform.parent.GetComponent<Image>().sprite.name);

        HealthManager hm1 = Player<HealthManager>(1), hm2 = Player<HealthManager>(2);
        // At setup, player 1's Regeneration gives 0.5 regen and Haste gives 5 attack speed. Player
        // 2's Iron Skin halves damage taken, and every other field stays neutral.
        Assert.Equal((0.5f, 1f, 5f), (hm1.regenAmount, hm1.percentDamageTaken, am1.attackSpeedIncrease));
        Assert.Equal((0f, 0.5f, 0f), (hm2.regenAmount, hm2.percentDamageTaken, am2.attackSpeedIncrease));
    }

    [Fact]
    public void FighterMovesJumpsLandsAndCrouches()
    {
        Arena();
        var pc = Player<PlayerController>(1);
        var rb = pc.GetComponent<Rigidbody2D>();
        var anim = pc.GetComponent<Animator>();
        // Moving left sets velocity to minus moveSpeed, turns isMove on and flips the fighter to
        // localScale.x -1.
        pc.OnMove(Context(InputActionPhase.Performed, -1, 0));
        Run(0.1f);
        Assert.Equal(-pc.moveSpeed, rb.velocity.x);
        Assert.True(anim.GetBool("isMove"));
        Assert.Equal(-1, pc.transform.localScale.x);

        pc.OnMove(Context(InputActionPhase.Performed));
        // The button is held so the jump is not cut. Leaving the ground makes the second press a
        // double jump at doubleJumpSpeed, with isJump fired for each press.
        pc.GetComponent<PlayerInput>().actions["Jump1"].pressed = true;
        pc.OnJump(Press);
        Assert.Equal(pc.jumpSpeed, rb.velocity.y);
        Ground(pc, false);
        Run(0.1f);
        pc.OnJump(Press);
        Assert.Equal(pc.doubleJumpSpeed, rb.velocity.y);
        Assert.Equal(2, anim.triggers.Count(t => t == "isJump"));

        Ground(pc, true);
        Run(0.05f);
        // Landing restores both jump charges and fires isLand.
        Assert.Equal(2, pc.jumpCharges);
        Assert.Contains("isLand", anim.triggers);

        pc.OnCrouch(Press);
        Run(0.05f);
        Assert.True(anim.GetBool("isCrouch"));
        pc.OnCrouch(Release);
        Run(0.05f);
        Assert.False(anim.GetBool("isCrouch"));
    }

    [Fact]
    public void AThirdJumpIsRefusedUntilLanding()
    {
        Arena();
        var pc = Player<PlayerController>(1);
        var rb = pc.GetComponent<Rigidbody2D>();
        pc.GetComponent<PlayerInput>().actions["Jump1"].pressed = true;
        pc.OnJump(Press);
        Ground(pc, false);
        Run(0.05f);
        pc.OnJump(Press);
        // Velocity is set to a marker before the third press; it stays 1 because no charges are
        // left.
        rb.velocity = new Vector2(0, 1);
        pc.OnJump(Press);
        Assert.Equal(1, rb.velocity.y);
        Assert.Equal(0, pc.jumpCharges);

        Ground(pc, true);
        Run(0.05f);
        pc.OnJump(Press);
        Assert.Equal(pc.jumpSpeed, rb.velocity.y);
    }

    [Fact]
    public void DashLastsStartDashTimeAndATappedJumpIsCut()
    {
        Arena();
        var pc = Player<PlayerController>(2);
        var rb = pc.GetComponent<Rigidbody2D>();
        // Player 2 dashes left at dashSpeed. The dash is still on after 0.15 s and over by 0.3 s,
        // when horizontal velocity is back to zero.
        pc.Dash();
        Run(0.15f);
        Assert.Equal(new Vector2(-pc.dashSpeed, 0), rb.velocity);
        Assert.Contains("isDash", pc.GetComponent<Animator>().triggers);
        Run(0.15f);
        Assert.False(pc.isDashing);
        Assert.Equal(0, rb.velocity.x);

        // jump released while rising: SmoothJump pulls harder than while it is held
        pc.GetComponent<PlayerInput>().actions["Jump2"].pressed = true;
        pc.OnJump(Press);
        Ground(pc, false);
        Run(0.05f);
        Assert.Equal(pc.jumpSpeed, rb.velocity.y);
        pc.GetComponent<PlayerInput>().actions["Jump2"].pressed = false;
        Run(0.05f);
        // While the button is held the rise is still exactly jumpSpeed. After release the expected
        // value is jumpSpeed less 9.81 × 7 × frameTime.
        Assert.Equal(pc.jumpSpeed - 9.81f * 7 * frameTime, rb.velocity.y, 3);
    }

    [Fact]
    public void AbilitiesFireOnTheirPlayersLayerAndFacingThenWaitTheirCooldown()
    {
        Arena();
        PlayerController p1 = Player<PlayerController>(1), p2 = Player<PlayerController>(2);
        p1.OnA1(Press);
        Ability fireball = Assert.Single(Spawned("Fireball"));
        Assert.Equal(LayerMask.NameToLayer("Player1"), fireball.gameObject.layer);
        // player 1's Haste adds 5 to the prefab's 10
        Assert.Equal(15, fireball.bulletSpeed);
        Assert.Contains("isAttack", p1.GetComponent<Animator>().triggers);
        float x = fireball.transform.position.x;
        Run(0.1f);
        // At speed 15, 0.1 s carries it 1.5 to the right, player 1's facing.
        Assert.Equal(x + 1.5f, fireball.transform.position.x, 3);

        // before its cooldown the ability waits; a passive is never fired
        p1.OnA1(Press);
        p1.OnA3(Press);
        Assert.Single(Spawned("Fireball"));
        Assert.Empty(Spawned("Regeneration"));

        p2.OnA4(Press);
        // Player 2's fireball keeps the prefab's speed of 10 and flies left, 1 unit in 0.1 s. The
        // Shockwave he fires has its sprite renderer off.
        p2.OnA2(Press);
        Ability p2Fireball = Spawned("Fireball").Single(a => a != fireball);
        Assert.Equal(10, p2Fireball.bulletSpeed);
        x = p2Fireball.transform.position.x;
        Run(0.1f);
        Assert.Equal(x - 1, p2Fireball.transform.position.x, 3);
        Assert.False(Assert.Single(Spawned("Shockwave")).GetComponent<SpriteRenderer>().enabled);

        // 1.1 s have now passed since the first fireball, past its 1 s cooldown, so a second one
        // appears on Player1's layer.
        Run(1);
        p1.OnA1(Press);
        Assert.Equal(2, Spawned("Fireball").Count(a => a.gameObject.layer == LayerMask.NameToLayer("Player1")));
    }

    [Fact]
    public void CooldownFillIsOneMinusTheRemainingShare()
    {
        Arena();
        var icon = Object.FindObjectsOfType<CooldownManager>().Single(c => c.playerNum == 2 && c.abilityName == "A2");
        var am = Player<AbilityManager>(2);
        // An unknown slot name gives -1.
        Assert.Equal(-1, am.GetCooldown("A5"));
        Player<PlayerController>(2).OnA2(Press);
        Run(0.5f);
        // Shockwave: 2 s, 0.5 s of it passed
        Assert.Equal(0.25f, icon.GetComponent<Image>().fillAmount, 2);
        // The remaining share was 1.5/2 = 0.75, giving a fill of 0.25. After 2.1 s in all the
        // cooldown is over and the fill is 1.
        Run(1.6f);
        Assert.Equal(1, icon.GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void HitsHurtKnockBackStunAndShowOnTheHealthBar()
    {
        Arena();
        var pc = Player<PlayerController>(2);
        var hm = pc.GetComponent<HealthManager>();
        // player 2's Iron Skin halves the damage; the source is at his left
        Hit(pc, 4, 0);
        // Iron Skin halves 4 to 2, and 10 − 2 = 8.
        Assert.Equal(8, hm.health);
        // the knockback holds while stunned
        Run(0.05f);
        Assert.True(pc.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.True(pc.isHurt && hm.isHurtInvulnurable);
        Assert.Contains("isHurt", pc.GetComponent<Animator>().triggers);

        // no damage while invulnerable
        Hit(pc, 4, 0);
        Assert.Equal(8, hm.health);
        // By 0.6 s after the hit, both stun and invulnerability are over.
        Run(0.55f);
        Assert.False(pc.isHurt || hm.isHurtInvulnurable);
        GameObject rock = new GameObject("Rock");
        rock.AddComponent<Damage>().damage = 2;
        // A collision whose transform carries a Damage hurts too: 2 halved is 1, so health goes
        // from 8 to 7.
        pc.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { transform = rock.transform });
        Assert.Equal(7, hm.health);
        Run(0.05f);
        // A frame later, player 2's health bar slider shows the new health.
        Assert.Equal(7, Object.FindObjectsOfType<HealthBar>().Single(b => b.playerNum == 2).GetComponent<Slider>().value);
    }

    [Fact]
    public void RegenerationAddsItsAmountEachSecondUpToMaxHealth()
    {
        Arena();
        var hm = Player<HealthManager>(1);
        Hit(hm, 3, 0);
        Run(0.5f);
        float health = hm.health;
        // One second of regeneration adds player 1's 0.5.
        Run(1);
        Assert.Equal(health + 0.5f, hm.health);
        Run(5);
        // Five more seconds leave health at maxHealth, not past it.
        Assert.Equal(hm.maxHealth, hm.health);
    }

    [Fact]
    public void DeathFiresOnceAndTheOtherPlayerWinsThreeSecondsLater()
    {
        Arena();
        var pc = Player<PlayerController>(2);
        int deaths = 0;
        pc.GetComponent<HealthManager>().deathEvent.AddListener(() => deaths++);
        // Iron Skin halves each hit: two kill
        Hit(pc, 10, 0);
        Run(0.6f);
        // The 0.6 s wait lets invulnerability end, so this second 5-point hit counts and brings 10
        // to 0.
        Hit(pc, 10, 0);
        Assert.True(pc.isDead);
        Run(0.6f);
        // A hit on a dead fighter does not fire deathEvent again.
        Hit(pc, 10, 0);
        Assert.Equal(1, deaths);
        // the dead take no input
        float knockback = pc.GetComponent<Rigidbody2D>().velocity.x;
        pc.OnMove(Context(InputActionPhase.Performed, 1, 0));
        Run(0.05f);
        Assert.Equal(knockback, pc.GetComponent<Rigidbody2D>().velocity.x);
        // Counting from the killing hit, 0.6 + 0.05 + 2.25 = 2.9 s is still in Arena. The next 0.2
        // s passes 3 s and loads player 1's game-over scene.
        Run(2.25f);
        Assert.Equal("Arena", Active);
        Run(0.2f);
        Assert.Equal("GameOverPlayer1", Active);
    }

    [Fact]
    public void FloatingBobsAmplitudeAroundItsStartHeight()
    {
        Arena();
        var cloud = Find<Floating>();
        // The starting bounds lie outside any expected height, so the first frame sets both.
        float min = 10, max = -10;
        for (int i = 0; i < 80; i++)
        {
            Run(frameTime);
            min = System.Math.Min(min, cloud.transform.position.y);
            max = System.Math.Max(max, cloud.transform.position.y);
            Assert.Equal(0, cloud.transform.position.x);
        }
        // Over 80 frames the cloud reaches height 4 ± amplitude and never moves sideways.
        Assert.Equal(4 - cloud.amplitude, min, 2);
        Assert.Equal(4 + cloud.amplitude, max, 2);
    }

    [Fact]
    public void OneWayPlatformTogglesALayer()
    {
        Arena();
        int layer = LayerMask.NameToLayer("Player2");
        var effector = Find<PlatformEffector2D>();
        Find<OnewayPlatform>().DisableLayer(layer);
        // The first call clears the layer's bit in the effector mask. The second sets it back,
        // leaving every bit on (-1).
        Assert.Equal(~(1 << layer), effector.colliderMask);
        Find<OnewayPlatform>().DisableLayer(layer);
        Assert.Equal(-1, effector.colliderMask);
    }
}
