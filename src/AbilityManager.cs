/*
 * Runs four ability slots, each with its own cooldown, and spawns prefabs from the abilities
 * array. Every frame Update checks each slot and, once its next fire time has passed, marks it
 * usable. UseA1 to UseA4 spend that flag, restart the slot's cooldown from the current time, and
 * pass the slot's index to Fire. Fire creates the prefab and sets it up from this object's layer
 * and position and from the parent's facing. The string-keyed queries read slot state by the names
 * "A1" to "A4".
 */
using UnityEngine;

public class AbilityManager : MonoBehaviour
{
    /// <summary>
    /// Prefabs chosen by the index fields; Fire and the query methods call
    /// GetComponent&lt;Ability&gt;() on entries and dereference the result.
    /// </summary>
    public GameObject[] abilities;

    /// <summary>
    /// Seconds between uses of each slot; also the divisor in GetCooldown.
    /// </summary>
    public float cooldownA1 = 1;
    public float cooldownA2 = 1;    
    public float cooldownA3 = 1;
    public float cooldownA4 = 1;

    private float nextFireTimeA1 = 0;
    private float nextFireTimeA2 = 0;
    private float nextFireTimeA3 = 0;
    private float nextFireTimeA4 = 0;
    
 
    /// <summary>
    /// Flags start false, so no slot can fire until Update has armed it.
    /// </summary>
    private bool canUseA1 = false;
    private bool canUseA2 = false;
    private bool canUseA3 = false;
    private bool canUseA4 = false;

    public int indexA1 = 0;
    public int indexA2 = 0;
    public int indexA3 = 0;
    public int indexA4 = 0;

    public float attackSpeedIncrease = 0;

    // Start is called before the first frame update
    void Start()
    {
        // Update compares with a strict greater-than, so each slot arms on the first frame after
        // Start rather than a full cooldown later.
        nextFireTimeA1 = Time.time;
        nextFireTimeA2 = Time.time;
        nextFireTimeA3 = Time.time;
        nextFireTimeA4 = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // With cooldownA1 = 2 and Time.time = 5.01 past nextFireTimeA1 = 5, the slot arms and the
        // next check moves to 7.01; while unused the flag stays true and this keeps sliding
        // forward.
        if(Time.time > nextFireTimeA1)
        {
            nextFireTimeA1 = Time.time + cooldownA1;
            canUseA1 = true;
        }

        if(Time.time > nextFireTimeA2)
        {
            nextFireTimeA2 = Time.time + cooldownA2;
            canUseA2 = true;
        }

        if(Time.time > nextFireTimeA3)
        {
            nextFireTimeA3 = Time.time + cooldownA3;
            canUseA3 = true;
        }

        if(Time.time > nextFireTimeA4)
        {
            nextFireTimeA4 = Time.time + cooldownA4;
            canUseA4 = true;
        }

    }

    /// <summary>
    /// Returns whether the ability fired; with cooldownA1 = 1 and a use at 3.4, the slot is next
    /// armed on the first frame after 4.4.
    /// </summary>
    public bool UseA1()
    {
        if(canUseA1 == true)
        {
            canUseA1 = false;
            nextFireTimeA1 = Time.time + cooldownA1;
            Fire(indexA1);
            return true;
        }
        return false;
    }
    public bool UseA2()
    {
        if(canUseA2 == true)
        {
            canUseA2 = false;
            nextFireTimeA2 = Time.time + cooldownA2;
            Fire(indexA2);
            return true;
        }
        return false;
    }
    public bool UseA3()
    {
        if(canUseA3 == true)
        {
            canUseA3 = false;
            nextFireTimeA3 = Time.time + cooldownA3;
            Fire(indexA3);
            return true;
        }
        return false;
    }
    public bool UseA4()
    {
        if(canUseA4 == true)
        {
            canUseA4 = false;
            nextFireTimeA4 = Time.time + cooldownA4;
            Fire(indexA4);
            return true;
        }
        return false;
    }


    private void Fire(int index)
    {
        //Shares player's transform.position
        var newAbility = Instantiate(abilities[index], transform.position, transform.rotation);

        // The spawned object takes this object's layer.
        newAbility.layer = gameObject.layer;
        // Projectile speed is raised by attackSpeedIncrease on each new spawn, not on the prefab.
        if(newAbility.GetComponent<Ability>().isProjectile == true)
        {
            newAbility.GetComponent<Ability>().bulletSpeed += attackSpeedIncrease;
        }

        var ability = newAbility.GetComponent<Ability>();

        if (ability != null)
        {
            // The sign of the parent's horizontal scale gives facing; AnimationController.Flip
            // writes ±1 into the x scale of its own object.
            ability.playerDirection = transform.parent.transform.localScale.x;

        }

        // Loop through transforms and set layer
        Transform[] children = newAbility.GetComponentsInChildren<Transform>(true);
        
        // The search includes inactive children and the root itself, so every object in the
        // spawned hierarchy gets the layer.
        foreach (Transform child in children)
        {
            child.gameObject.layer = gameObject.layer;
        }

        if(ability.useSprite == false)
        {
            // Hides the spawn's sprite while it still exists and runs.
            newAbility.GetComponent<SpriteRenderer>().enabled = false;
        }
    }


    /// <summary>
    /// Reads the flag from the prefab asset, not from any spawned instance; unknown names give
    /// false.
    /// </summary>
    public bool IsActive(string abilityName)
    {
        switch (abilityName)
        {
            case "A1":
                return abilities[indexA1].GetComponent<Ability>().isActive;
            case "A2":
                return abilities[indexA2].GetComponent<Ability>().isActive;
            case "A3":
                return abilities[indexA3].GetComponent<Ability>().isActive;
            case "A4":
                return abilities[indexA4].GetComponent<Ability>().isActive;
            default:
                return false;
        }
    }

    /// <summary>
    /// Like IsActive, reads the prefab's useAttackAnim flag; unknown names give false.
    /// </summary>
    public bool PlayAnim(string abilityName)
    {
        switch (abilityName)
        {
            case "A1":
                return abilities[indexA1].GetComponent<Ability>().useAttackAnim;
            case "A2":
                return abilities[indexA2].GetComponent<Ability>().useAttackAnim;
            case "A3":
                return abilities[indexA3].GetComponent<Ability>().useAttackAnim;
            case "A4":
                return abilities[indexA4].GetComponent<Ability>().useAttackAnim;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns the fraction of cooldown left: 0 when armed, and -1 for an unknown name. With
    /// cooldown 2, next fire time 7 and time 6.5, it gives 0.5 / 2 = 0.25.
    /// </summary>
    public float GetCooldown(string abilityName)
    {
        switch (abilityName)
        {
            case "A1":
                if (canUseA1) return 0f;
                return Mathf.Clamp((nextFireTimeA1 - Time.time) / cooldownA1, 0f, 1f);

            case "A2":
                if (canUseA2) return 0f;
                return Mathf.Clamp((nextFireTimeA2 - Time.time) / cooldownA2, 0f, 1f);

            case "A3":
                if (canUseA3) return 0f;
                return Mathf.Clamp((nextFireTimeA3 - Time.time) / cooldownA3, 0f, 1f);

            case "A4":
                if (canUseA4) return 0f;
                return Mathf.Clamp((nextFireTimeA4 - Time.time) / cooldownA4, 0f, 1f);

            default:
                return -1f; // unknown ability
        }

    }



}
