/*
 * Builds each named scene's objects in code, with the field values the scripts read. Host.Start
 * installs Build as the sceneLoaded callback, so each load calls it with the scene name and the
 * switch creates that scene's objects; an unknown name creates nothing. Ability order is shared:
 * abilityNames, abilityTips, the prefabs from AbilityPrefab and the icons all use the same index.
 * The fighters for both maps come from Fighter; Arena and Sand then add different movement, input
 * and attack parts. UI places objects in screen pixels and Text centres labels on a 1920 by 1080
 * screen.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects as its scene file would, with the Inspector values the scripts
/// expect. Art is a blank placeholder sprite.
/// </summary>
public static class Scenes
{
    // the maps MapSelection offers: one for the fighters, one for the Sand fighters
    public static readonly string[] maps = { "Arena", "Sand" };

    // one order for the ability boxes, AbilityManager.abilities and GameInitializer.abilityIcons
    public static readonly string[] abilityNames = { "Fireball", "Slash", "Shockwave", "Ice Shard", "Regeneration", "Iron Skin", "Haste" };
    /// <summary>
    /// Parallel to abilityNames: the tip at index i goes on the HoverTip of ability i.
    /// </summary>
    static readonly string[] abilityTips =
    {
        "Fireball: a projectile for 2 damage",
        "Slash: a close hit for 1 damage",
        "Shockwave: an unseen wave for 3 damage",
        "Ice Shard: a fast projectile for 2 damage",
        "Regeneration: passive, heals 0.5 each second",
        "Iron Skin: passive, halves the damage taken",
        "Haste: passive, projectiles fly 5 faster",
    };

    /// <summary>
    /// "Ground" is layer 6 in LayerMask's table, so this mask is 1 &lt;&lt; 6 = 64.
    /// </summary>
    static int ground = LayerMask.GetMask("Ground");

    public static void Build(string scene)
    {
        switch (scene)
        {
            case "MainMenu":
                new GameObject("GameSession").AddComponent<GameSession>();
                new GameObject("Menu").AddComponent<MenuSelectionLoader>();
                break;
            case "HelpScreen":
                Text("Help", "Pick four abilities for each player, then a map, and fight!");
                new GameObject("Help").AddComponent<HelpScreenLoader>();
                break;
            case "GameOverPlayer1":
            case "GameOverPlayer2":
                // The scene name's last character, '1' or '2', names the winner.
                Text("Title", "Player " + scene.Last() + " wins!");
                new GameObject("GameOver").AddComponent<GameOverLoader>();
                break;
            case "AbilitySelection":
                AbilitySelection();
                break;
            case "MapSelection":
                Text("InfoText", "").AddComponent<InfoText>();
                for (int i = 0; i < maps.Length; i++)
                {
                    // The map buttons sit at x = 600 and x = 1200.
                    UI(maps[i], new Vector3(600 + 600 * i, 500, 0)).AddComponent<MapSelection>().mapName = maps[i];
                }
                new GameObject("Loader").AddComponent<MapSelectionLoader>();
                break;
            case "Arena":
                Arena();
                break;
            case "Sand":
                Sand();
                break;
        }
    }

    static void AbilitySelection()
    {
        new GameObject("Canvas").AddComponent<Canvas>();
        Text("InfoText", "").AddComponent<InfoText>();
        GameObject tipWindow = Text("Tip", "");
        var hover = new GameObject("HoverManager").AddComponent<HoverManager>();
        hover.tipText = tipWindow.GetComponent<TextMeshProUGUI>();
        hover.tipWindow = tipWindow.GetComponent<RectTransform>();
        for (int i = 0; i < abilityNames.Length; i++)
        {
            // The draggable is made with Engine.Prefab, so it stays outside the scene; Host.Copy
            // later finds the usable copy among the box's children.
            GameObject drag = Engine.Prefab(abilityNames[i]);
            // drawn at its own size: the box fits it
            RectTransform rt = drag.AddComponent<RectTransform>();
            rt.offsetMin = new Vector2(10, 10);
            rt.offsetMax = new Vector2(-10, -10);
            drag.AddComponent<CanvasGroup>();
            drag.AddComponent<AbilityDrag>().abilityIndex = i;
            drag.AddComponent<HoverTip>().tipToShow = abilityTips[i];
            // The boxes sit in a row at y = 800, from x = 300 for ability 0 to x = 1500 for
            // ability 6.
            UI("Box " + abilityNames[i], new Vector3(300 + 200 * i, 800, 0)).AddComponent<AbilityBox>().ability = drag;
        }
        for (int player = 1; player <= 2; player++)
        {
            for (int slot = 1; slot <= 4; slot++)
            {
                // x = 900·player − 700 + 150·slot: player 1's slots are at 350, 500, 650 and 800,
                // and player 2's at 1250, 1400, 1550 and 1700.
                var abilitySlot = UI($"Slot {player}.{slot}", new Vector3(900 * player - 700 + 150 * slot, 300, 0)).AddComponent<AbilitySlot>();
                abilitySlot.playerNum = player;
                abilitySlot.abilityNum = slot;
            }
        }
        new GameObject("Loader").AddComponent<AbilitySelectionLoader>();
    }

    static void Arena()
    {
        // Both players' AbilityManagers get this one array, indexed like abilityNames.
        GameObject[] abilities = Enumerable.Range(0, abilityNames.Length).Select(AbilityPrefab).ToArray();
        // The icons are named and ordered like abilityNames, so an ability index also picks its
        // icon.
        new GameObject("GameInitializer").AddComponent<GameInitializer>().abilityIcons = abilityNames.Select(n => new Sprite { name = n }).ToArray();
        new GameObject("MapLoader").AddComponent<MapLoader>();
        for (int p = 1; p <= 2; p++)
        {
            GameObject fighter = Fighter(p);
            // each player's own input, its jump named for the player
            fighter.AddComponent<PlayerInput>().actions["Jump" + p] = new InputAction();
            // The feet start on the ground. Host.Ground switches this collider's contact on and
            // off.
            fighter.AddComponent<BoxCollider2D>().touchingLayers = ground;
            fighter.AddComponent<CapsuleCollider2D>();
            var pc = fighter.AddComponent<PlayerController>();
            pc.dashSpeed = 30;
            pc.startDashTime = 0.2f;
            fighter.AddComponent<AnimationController>();
            fighter.AddComponent<SmoothJump>().jumpActionName = "Jump" + p;
            Child(fighter, "Abilities").AddComponent<AbilityManager>().abilities = abilities;
            for (int slot = 1; slot <= 4; slot++)
            {
                // The cooldown frames line up under the ability slots, at the same x values and at
                // y = 100.
                GameObject frame = UI($"Cooldown {p}.{slot}", new Vector3(900 * p - 700 + 150 * slot, 100, 0));
                frame.AddComponent<Image>();
                GameObject icon = Child(frame, "Icon");
                icon.AddComponent<Image>();
                var cm = icon.AddComponent<CooldownManager>();
                cm.playerNum = p;
                // Each icon is tagged with its player and "A1" to "A4", the label Host.Show prints
                // beside its fill.
                cm.abilityName = "A" + slot;
            }
        }
        GameObject platform = new GameObject("Platform");
        platform.layer = LayerMask.NameToLayer("Ground");
        // The effector starts with a colliderMask of -1, every bit set, so OnewayPlatform's change
        // shows in Program's base-2 print.
        platform.AddComponent<PlatformEffector2D>();
        platform.AddComponent<OnewayPlatform>();
        GameObject cloud = new GameObject("Cloud");
        cloud.transform.position = new Vector3(0, 4, 0);
        cloud.AddComponent<Floating>();
    }

    static void Sand()
    {
        new GameObject("MapLoader").AddComponent<MapLoader>();
        // basic, ring, yarn ball and the item's bullet
        GameObject[] bullets =
        {
            Prefab("Basic", 12, 1).gameObject, Prefab("Ring", 0, 2).gameObject,
            Prefab("YarnBall", 8, 2).gameObject, Prefab("ItemBullet", 15, 4).gameObject,
        };
        for (int p = 1; p <= 2; p++)
        {
            GameObject fighter = Fighter(p);
            var input = fighter.AddComponent<PlayerInput>();
            input.actions["Jump"] = new InputAction();
            // Sand names its jump action "Jump" for both players, unlike Arena. Special is the
            // held action Program uses for wall grabs.
            input.actions["Special"] = new InputAction();
            fighter.AddComponent<BoxCollider2D>().touchingLayers = ground;
            // Program sets this collider's contacts to stand for a wall.
            fighter.AddComponent<CircleCollider2D>();
            fighter.AddComponent<CapsuleCollider2D>();
            var sm = fighter.AddComponent<SandMovement>();
            sm.dashSpeed = 20;
            sm.startDashTime = 0.2f;
            sm.dashMultiplier = 1.5f;
            fighter.AddComponent<SandAnimationController>();
            fighter.AddComponent<SandSmoothJump>();
            GameObject spawner = Child(fighter, "Spawner");
            var bs = spawner.AddComponent<BulletSpawner>();
            bs.bullets = bullets;
            // The spawner is told its owner's layer name, "Player1" or "Player2".
            bs.layerName = "Player" + p;
            spawner.AddComponent<ItemManager>();
        }
        GameObject item = new GameObject("Item");
        item.transform.position = new Vector3(0, 1, 0);
        item.AddComponent<BoxCollider2D>();
        // itemIndex 3 is the position of ItemBullet in each spawner's bullets array.
        item.AddComponent<Item>().itemIndex = 3;
        item.AddComponent<Floating>();
    }

    // a Player-tagged fighter with its body, animator, health and health bar
    static GameObject Fighter(int p)
    {
        GameObject fighter = new GameObject("Player" + p);
        fighter.tag = "Player";
        // Player1 is layer 7 and Player2 is layer 8. Host.Player finds fighters by this layer, and
        // Host.Run only delivers hits between different layers.
        fighter.layer = LayerMask.NameToLayer("Player" + p);
        // the players start apart, facing each other
        fighter.transform.position = new Vector3(p == 1 ? -5 : 5, 0, 0);
        // A scale of −1 on x mirrors player 2, who starts at x = 5, to face player 1 at x = −5.
        fighter.transform.localScale = new Vector3(p == 1 ? 1 : -1, 1, 1);
        fighter.AddComponent<Rigidbody2D>();
        fighter.AddComponent<Animator>();
        var hm = fighter.AddComponent<HealthManager>();
        // the serializer's part: a scene object's events are never null
        hm.damageTakenEvent = new DamageTakenEvent();
        hm.deathEvent = new UnityEvent();
        // The health bars sit at x = 500 and x = 1400, at y = 1000.
        GameObject bar = UI("HealthBar " + p, new Vector3(900 * p - 400, 1000, 0));
        bar.AddComponent<Slider>();
        bar.AddComponent<HealthBar>().playerNum = p;
        return fighter;
    }

    static GameObject AbilityPrefab(int index)
    {
        // Each ability starts as a projectile with speed 10 and damage 2; the cases below change
        // only what differs.
        Ability ability = Prefab(abilityNames[index], 10, 2);
        switch (index)
        {
            case 0:
                ability.useAttackAnim = true;
                break;
            case 1:
                // Slash stays where it spawns: it is not a projectile, has a 0.5 second cooldown
                // and deals 1 damage.
                ability.isProjectile = false;
                ability.cooldown = 0.5f;
                ability.useAttackAnim = true;
                ability.GetComponent<Damage>().damage = 1;
                break;
            case 2:
                ability.cooldown = 2;
                ability.useSprite = false;
                ability.GetComponent<Damage>().damage = 3;
                break;
            case 3:
                ability.cooldown = 1.5f;
                ability.bulletSpeed = 15;
                break;
            // Indexes 4 to 6 are passives. ApplyPassive adds regenAmount and attackSpeedIncrease
            // and multiplies by percentDamageTaken, so 0, 0 and 1 leave a stat unchanged. Index 5
            // halves damage through the 0.5 factor.
            default:
                ability.isActive = false;
                ability.regenAmount = index == 4 ? 0.5f : 0;
                ability.percentDamageTaken = index == 5 ? 0.5f : 1;
                ability.attackSpeedIncrease = index == 6 ? 5 : 0;
                break;
        }
        return ability.gameObject;
    }

    // an ability or bullet prefab; a speed of 0 stays where it is spawned
    static Ability Prefab(string name, float speed, int damage)
    {
        GameObject prefab = Engine.Prefab(name);
        var ability = prefab.AddComponent<Ability>();
        // Speed alone decides isProjectile, so a speed of 0 gives a bullet that does not move.
        ability.isProjectile = speed > 0;
        ability.bulletSpeed = speed;
        prefab.AddComponent<Damage>().damage = damage;
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<BoxCollider2D>();
        return ability;
    }

    static GameObject UI(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>().position = position;
        return go;
    }

    static GameObject Text(string name, string text)
    {
        // The label is placed at the centre of the 1920 by 1080 screen.
        GameObject go = UI(name, new Vector3(960, 540, 0));
        go.AddComponent<TextMeshProUGUI>().text = text;
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // The child takes its parent's layer and position, so layer checks and spawn points on the
        // child match the fighter.
        child.layer = parent.layer;
        child.transform.parent = parent.transform;
        child.transform.position = parent.transform.position;
        return child;
    }
}
