/*
 * Plays one scripted session through every scene and prints what a player would see after each
 * step. Each step calls a script's handler directly, as a click, key or pointer event would, then
 * lets frames pass with Run so that Start, Update and coroutines act before Show prints the texts,
 * health bars and cooldown fills. The only argument is the map name, checked first against
 * Scenes.maps. The map picks the match: Sand uses SandMovement fighters, any other map uses
 * PlayerController fighters. Either match ends when a fighter's health reaches zero or the clock
 * passes 120 seconds, and the run ends back at the main menu.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using static Host;

// one play-through, from the main menu to the game over and back, on the map given (Arena by default)
string map = args.Length > 0 ? args[0] : Scenes.maps[0];
// An unknown map prints the valid names and exits with 1 before any scene is built; with no
// argument the map is Scenes.maps[0], "Arena".
if (!Scenes.maps.Contains(map))
{
    Console.WriteLine("maps: " + string.Join(", ", Scenes.maps));
    return 1;
}

Start("MainMenu");
Show("the game starts");
Find<MenuSelectionLoader>().LoadHelpScreen();
Run(1);
Show("Help pressed");
Find<HelpScreenLoader>().LoadMenu();
Run(1);
Show("Back pressed");
Find<MenuSelectionLoader>().LoadAbilitySelection();
Run(1);
Show("Play pressed");

HoverTip tip = Copy(0).GetComponent<HoverTip>();
// The mouse is put on the tip's own position, so the pointer enter event happens where the mouse
// is.
UnityEngine.Input.mousePosition = tip.transform.position;
tip.OnPointerEnter(new PointerEventData());
Run(0.6f);
Show("the mouse rests on " + Scenes.abilityNames[0]);
tip.OnPointerExit(new PointerEventData());
Run(0.1f);
Show("the mouse leaves it");

Find<AbilitySelectionLoader>().LoadMapSelection();
Run(0.1f);
Show("Next pressed with empty slots");
// picks[p - 1][s - 1] is the ability index for player p's slot s: player 1 gets 0, 1, 4, 6 and
// player 2 gets 3, 2, 5, 0.
int[][] picks = { new[] { 0, 1, 4, 6 }, new[] { 3, 2, 5, 0 } };
Drag(Copy(picks[0][0]), Slot(1, 1));
// Ability 0 is dropped a second time, into slot 1.2. The loop below starts player 1 at slot 2, so
// it drops picks[0][1], ability 1, over that duplicate.
Drag(Copy(picks[0][0]), Slot(1, 2));
Show($"player 1 drops {Scenes.abilityNames[picks[0][0]]} into a second slot");
for (int p = 1; p <= 2; p++)
{
    for (int s = p == 1 ? 2 : 1; s <= 4; s++)
    {
        Drag(Copy(picks[p - 1][s - 1]), Slot(p, s));
    }
}
GameSession gs = Find<GameSession>();
Show($"all slots filled: player 1 {string.Join(",", gs.playerOneAbilities)}, player 2 {string.Join(",", gs.playerTwoAbilities)}");
Find<AbilitySelectionLoader>().LoadMapSelection();
Run(1);
Show("Next pressed");

Find<MapSelectionLoader>().LoadGame();
Run(0.1f);
Show("Play pressed with no map");
// First cannot fail here because map was checked against Scenes.maps, the same names the map
// buttons are built with.
UnityEngine.Object.FindObjectsOfType<MapSelection>().First(m => m.mapName == map).OnSelect(new BaseEventData());
Find<MapSelectionLoader>().LoadGame();
Run(1);
Show(map + " selected, Play pressed");

if (map == "Sand")
{
    SandMatch();
}
else
{
    Match();
}
// Run rounds seconds to whole frames of Host.frameTime, so 3.5 seconds is 70 frames of 0.05.
Run(3.5f);
Show("the match is over");
Find<GameOverLoader>().LoadMenu();
Run(1);
Show("Menu pressed");
return 0;

string State(Component fighter)
{
    var anim = fighter.GetComponent<Animator>();
    // Only the bools that are set and true are listed, because GetBool returns false for a name
    // never set. Only the last three triggers are shown, from the animator's full trigger history.
    var flags = new[] { "isIdle", "isMove", "isWalk", "isSprint", "isFall", "isCrouch", "isWallGrab", "isWallSlide", "isHurt", "isDead" }.Where(anim.GetBool);
    return $"velocity {fighter.GetComponent<Rigidbody2D>().velocity}, animator {string.Join(" ", flags)} / {string.Join(" ", anim.triggers.TakeLast(3))}";
}

bool Fighting()
{
    // This is true while every HealthManager has health above 0, and also when none is found.
    return UnityEngine.Object.FindObjectsOfType<HealthManager>().All(hm => hm.health > 0);
}

void Match()
{
    PlayerController p1 = Player<PlayerController>(1), p2 = Player<PlayerController>(2);
    p1.OnMove(Context(InputActionPhase.Performed, 1, 0));
    Run(0.2f);
    Show("player 1 walks right: " + State(p1));
    p1.OnMove(Context(InputActionPhase.Performed));
    // The held state is set on the action named "Jump1", the name Scenes gives player 1's
    // SmoothJump.
    p1.GetComponent<PlayerInput>().actions["Jump1"].pressed = true;
    p1.OnJump(Press);
    // The feet leave the ground after the first press, so the second press comes while airborne.
    Ground(p1, false);
    Run(0.1f);
    p1.OnJump(Press);
    Run(0.1f);
    Show("player 1 jumps twice: " + State(p1));
    p1.GetComponent<PlayerInput>().actions["Jump1"].pressed = false;
    p1.OnJump(Release);
    Run(0.1f);
    Show("player 1 lets go of jump: " + State(p1));
    Ground(p1, true);
    Run(0.1f);
    Show($"player 1 lands with {p1.jumpCharges} jumps: " + State(p1));
    p2.OnCrouch(Press);
    Run(0.1f);
    Show("player 2 crouches: " + State(p2));
    p2.OnCrouch(Release);
    p2.Dash();
    Run(0.1f);
    Show("player 2 dashes: " + State(p2));
    // Together with the frame above, this is 0.4 seconds, longer than the 0.2 second startDashTime
    // set in Scenes.
    Run(0.3f);
    Show("the dash is over: " + State(p2));
    Find<OnewayPlatform>().DisableLayer(LayerMask.NameToLayer("Player2"));
    // The effector's collider mask is printed in base 2, so each cleared layer shows as a 0 bit.
    Show($"player 2 drops through the platform: collider mask {Convert.ToString(Find<PlatformEffector2D>().colliderMask, 2)}");
    // Each pass takes 1.1 seconds of game time: 0.1 of walking, 0.1 after the presses, then 0.9.
    while (Fighting() && UnityEngine.Time.time < 120)
    {
        // a knockback turns a fighter away: each first steps toward the other
        p1.OnMove(Context(InputActionPhase.Performed, 1, 0));
        // Player 1 starts at x = -5 and player 2 at x = 5, so +1 and -1 move them toward each
        // other.
        p2.OnMove(Context(InputActionPhase.Performed, -1, 0));
        Run(0.1f);
        foreach (PlayerController pc in new[] { p1, p2 })
        {
            pc.OnMove(Context(InputActionPhase.Performed));
            pc.OnA1(Press);
            pc.OnA2(Press);
            pc.OnA3(Press);
            pc.OnA4(Press);
        }
        Run(0.1f);
        Show("both players use their abilities");
        Run(0.9f);
        Show("a second later");
    }
}

void SandMatch()
{
    SandMovement p1 = Player<SandMovement>(1), p2 = Player<SandMovement>(2);
    p1.OnMove(Context(InputActionPhase.Performed, 1, 0));
    Run(0.1f);
    Show("player 1 walks right: " + State(p1));
    p1.OnSprint(Press);
    Run(0.1f);
    Show("player 1 sprints: " + State(p1));
    p1.OnSprint(Release);
    p1.OnMove(Context(InputActionPhase.Performed));
    p1.GetComponent<PlayerInput>().actions["Jump"].pressed = true;
    p1.OnJump(Press);
    Ground(p1, false);
    Run(0.1f);
    p1.OnJump(Press);
    Run(0.1f);
    Show("player 1 jumps twice: " + State(p1));
    p1.GetComponent<PlayerInput>().actions["Jump"].pressed = false;
    Ground(p1, true);
    Run(0.1f);
    Show("player 1 lands: " + State(p1));

    // a wall at player 1's side
    p1.GetComponent<CircleCollider2D>().touchingLayers = LayerMask.GetMask("Ground");
    Run(0.1f);
    // Special is held through the action and also pressed through the handler before moving up.
    p1.GetComponent<PlayerInput>().actions["Special"].pressed = true;
    p1.OnSpecial(Press);
    p1.OnMove(Context(InputActionPhase.Performed, 0, 1));
    Run(0.1f);
    Show("player 1 grabs the wall and climbs: " + State(p1));
    // Clearing the contact stands for the wall ending below player 1.
    p1.GetComponent<CircleCollider2D>().touchingLayers = 0;
    Run(0.05f);
    Show("player 1 climbs off its top: " + State(p1));
    p1.GetComponent<CircleCollider2D>().touchingLayers = LayerMask.GetMask("Ground");
    p1.OnMove(Context(InputActionPhase.Performed));
    Run(0.1f);
    p1.OnSpecial(Press);
    Run(0.05f);
    p1.OnDash(Press);
    Run(0.1f);
    Show("player 1 grabs the wall again and dashes away: " + State(p1));
    p1.GetComponent<PlayerInput>().actions["Special"].pressed = false;
    p1.OnSpecial(Release);
    p1.GetComponent<CircleCollider2D>().touchingLayers = 0;
    Run(0.3f);
    p1.OnMove(Context(InputActionPhase.Performed, 1, 0));
    Run(0.1f);
    p1.OnMove(Context(InputActionPhase.Performed));
    Show("player 1 turns back: " + State(p1));

    // The item's trigger is sent by hand, because Host.Run only delivers Damage objects to
    // HealthManagers.
    UnityEngine.GameObject.FindObjectOfType<Item>().gameObject.SendMessage("OnTriggerEnter2D", p1.GetComponent<BoxCollider2D>());
    Run(0.1f);
    Show($"player 1 walks into the item: has item {p1.GetComponentInChildren<ItemManager>().hasItem}, item left {Find<Item>() != null}");
    p1.OnDash(Press);
    Run(0.5f);
    Show($"player 1 dashes and fires the item: has item {p1.GetComponentInChildren<ItemManager>().hasItem}");
    while (Fighting() && UnityEngine.Time.time < 120)
    {
        // a knockback turns a fighter away: each first steps toward the other
        p1.OnMove(Context(InputActionPhase.Performed, 1, 0));
        p2.OnMove(Context(InputActionPhase.Performed, -1, 0));
        Run(0.1f);
        foreach (SandMovement sm in new[] { p1, p2 })
        {
            sm.OnMove(Context(InputActionPhase.Performed));
            // The second attack follows a downward move, with a dash between the two attacks.
            sm.OnAttack(Press);
            sm.OnDash(Press);
            sm.OnMove(Context(InputActionPhase.Performed, 0, -1));
            sm.OnAttack(Press);
        }
        Run(0.1f);
        Show("both players attack: basic, yarn ball and ring");
        Run(0.9f);
        Show("a second later");
    }
}
