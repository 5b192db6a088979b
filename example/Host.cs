using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part beside the scenes: starts a scene, runs frames, delivers the player's pointer
/// and input events and the trigger messages of hits, and prints what a player would see.
/// </summary>
public static class Host
{
    public const float frameTime = 0.05f;

    // the damage objects already inside each fighter's trigger
    static HashSet<(Damage, HealthManager)> inside = new HashSet<(Damage, HealthManager)>();

    public static void Start(string scene)
    {
        Engine.Reset();
        inside.Clear();
        SceneManager.sceneLoaded = Scenes.Build;
        SceneManager.LoadScene(scene);
        Engine.Frame(0);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / frameTime); i++)
        {
            Engine.Frame(frameTime);
            // a Damage object that reaches a fighter of the other layer enters its trigger
            foreach (Damage damage in UnityEngine.Object.FindObjectsOfType<Damage>())
            {
                foreach (HealthManager hm in UnityEngine.Object.FindObjectsOfType<HealthManager>())
                {
                    if (damage.gameObject.layer != hm.gameObject.layer
                        && Mathf.Abs(damage.transform.position.x - hm.transform.position.x) < 1
                        && inside.Add((damage, hm)))
                    {
                        hm.gameObject.SendMessage("OnTriggerEnter2D", damage.GetComponent<Collider2D>());
                    }
                }
            }
        }
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // a player's component, by the player's layer
    public static T Player<T>(int player) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.gameObject.layer == LayerMask.NameToLayer("Player" + player));
    }

    public static readonly InputAction.CallbackContext Press = Context(InputActionPhase.Started);
    public static readonly InputAction.CallbackContext Release = Context(InputActionPhase.Canceled);

    // feet leaving or touching the ground; the ground stops a fall
    public static void Ground(Component fighter, bool touching)
    {
        fighter.GetComponent<BoxCollider2D>().touchingLayers = touching ? LayerMask.GetMask("Ground") : 0;
        if (touching)
        {
            var rb = fighter.GetComponent<Rigidbody2D>();
            rb.velocity = new Vector2(rb.velocity.x, 0);
        }
    }

    public static InputAction.CallbackContext Context(InputActionPhase phase, float x = 0, float y = 0)
    {
        return new InputAction.CallbackContext(phase, new Vector2(x, y));
    }

    // the draggable copy waiting in an ability's box
    public static AbilityDrag Copy(int ability)
    {
        return UnityEngine.Object.FindObjectsOfType<AbilityBox>()
            .First(b => b.ability.GetComponent<AbilityDrag>().abilityIndex == ability)
            .GetComponentInChildren<AbilityDrag>();
    }

    public static AbilitySlot Slot(int player, int slot)
    {
        return UnityEngine.Object.FindObjectsOfType<AbilitySlot>().First(s => s.playerNum == player && s.abilityNum == slot);
    }

    // drags a copy onto a slot, or with no slot away from where it is, as the EventSystem reports it
    public static void Drag(AbilityDrag copy, AbilitySlot slot)
    {
        var eventData = new PointerEventData { pointerDrag = copy.gameObject };
        copy.OnBeginDrag(eventData);
        Vector3 from = copy.transform.position;
        Vector3 to = slot == null ? new Vector3(from.x, from.y - 150, 0) : slot.transform.position;
        eventData.delta = new Vector2(to.x - from.x, to.y - from.y);
        copy.OnDrag(eventData);
        Run(frameTime);
        slot?.OnDrop(eventData);
        copy.OnEndDrag(eventData);
        // the box refills, and its new copy starts
        Run(2 * frameTime);
    }

    public static void Show(string step)
    {
        Console.WriteLine($"== {step}  [{SceneManager.GetActiveScene().name}]");
        foreach (TextMeshProUGUI text in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => !string.IsNullOrEmpty(t.text)))
        {
            Console.WriteLine($"   {text.name} at {text.transform.position}: {text.text}");
        }
        foreach (HealthBar bar in UnityEngine.Object.FindObjectsOfType<HealthBar>())
        {
            Console.WriteLine($"   Player {bar.playerNum} health bar: {bar.GetComponent<Slider>().value:F1}");
        }
        var fills = UnityEngine.Object.FindObjectsOfType<CooldownManager>().Select(c => $"{c.playerNum}.{c.abilityName} {c.GetComponent<Image>().fillAmount:F2}");
        if (fills.Any())
        {
            Console.WriteLine("   cooldown fills: " + string.Join(", ", fills));
        }
    }
}
