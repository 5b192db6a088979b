using UnityEngine;

/// <summary>
/// The component on every ability and bullet prefab. Active abilities are fired by their button;
/// passives are applied once to their player at match start.
/// </summary>
public class Ability : MonoBehaviour
{
    public float cooldown = 1f;
    public bool isActive = true;
    public bool isProjectile = false;
    public float bulletSpeed = 10f;
    // +1 or -1, the facing of the player who fired it
    public float playerDirection = 1f;
    public bool useSprite = true;
    public bool useAttackAnim = false;

    // what a passive adds to its player
    public float regenAmount = 0f;
    public float percentDamageTaken = 1f;
    public float attackSpeedIncrease = 0f;

    // Update is called once per frame
    void Update()
    {
        // speed and direction are set by the spawner right after Instantiate, so they are read here
        if (isProjectile)
        {
            transform.position += new Vector3(playerDirection * bulletSpeed * Time.deltaTime, 0, 0);
        }
    }

    public void ApplyPassive(GameObject player)
    {
        HealthManager hm = player.GetComponent<HealthManager>();
        hm.regenAmount += regenAmount;
        hm.percentDamageTaken *= percentDamageTaken;
        player.GetComponentInChildren<AbilityManager>().attackSpeedIncrease += attackSpeedIncrease;
    }
}
