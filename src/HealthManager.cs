/*
 * Tracks a health value that regenerates on a timer and falls when this object touches something
 * carrying a Damage component. Collision and trigger contacts share one path. That path reports
 * the hit direction through damageTakenEvent, subtracts damage scaled by percentDamageTaken, and
 * invokes deathEvent once health reaches zero or below.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Serializable so listeners can be wired in the Inspector; the float is the hit direction.
/// </summary>
[System.Serializable]
public class DamageTakenEvent : UnityEvent<float> { }

public class HealthManager : MonoBehaviour
{
    public DamageTakenEvent damageTakenEvent;
    public UnityEvent deathEvent;

    public float health = 10.0f;
    public float maxHealth = 10.0f;
    public bool isInvulnurable = false;
    public bool isHurtInvulnurable = false;
    public float percentDamageTaken = 1.0f;

    public float regenAmount = 0f;
    public float regenCooldown = 1.0f; // seconds between each regen tick
    private float nextRegenTime;

    void Start()
    {
        health = maxHealth;

        if (damageTakenEvent == null)
            damageTakenEvent = new DamageTakenEvent();

        if (deathEvent == null)
            deathEvent = new UnityEvent();

        nextRegenTime = Time.time;
        // Overwrites any Inspector value for regenCooldown with one second.
        regenCooldown = 1.0f;
    }

    void Update()
    {
        // Handle health regeneration
        if (Time.time >= nextRegenTime && health > 0)
        {
            AddHealth(regenAmount);
            nextRegenTime = Time.time + regenCooldown;
        }
    }

    public void AddHealth(float value)
    {
        // Only the upper bound is clamped to maxHealth.
        health += value;
        if (health > maxHealth)
        {
            health = maxHealth;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (isInvulnurable || isHurtInvulnurable)
            return;

        HandleCollision(other.transform);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isInvulnurable || isHurtInvulnurable)
            return;

        HandleCollision(other.transform);
    }

    void HandleCollision(Transform otherTransform)
    {
        // Ignores hits at or below zero health, so Die runs on the hit that crosses zero.
        if (health <= 0) return;

        var damageComponent = otherTransform.gameObject.GetComponent<Damage>();
        if (damageComponent == null) return;

        // This is positive when the source is to the left; for example, self at x 3 and source at
        // x 1 gives 2.
        float directionOfDamage = otherTransform.transform.position.x - transform.position.x;
        directionOfDamage = -directionOfDamage;
        damageTakenEvent.Invoke(directionOfDamage);

        health -= damageComponent.damage * percentDamageTaken;

        if (health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        deathEvent.Invoke();
    }

    public float GetHealth()
    {
        return health;
    }
}
