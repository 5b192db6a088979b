/*
 * Spawns projectiles for one player and gates three attacks on timers. Update sets each can-attack
 * flag back to true once its period passes. Callers clear the flag, choose a prefab with
 * SetBullet, then call SpawnBullet, which fires whatever currBullet holds.
 */
using UnityEngine;

public class BulletSpawner : MonoBehaviour
{

    public GameObject currBullet;
    public GameObject[] bullets;
    public float attackCooldown = 1f;
    public float ringAttackCooldown = 1f;
    public float yarnBallCooldown = 1f;
    private float nextFireTime;
    private float nextRingAttackFireTime;
    private float nextYarnBallFireTime;
    public bool canBasicAttack;
    public bool canRingAttack;
    public bool canYarnBallAttack;
    public string layerName;


    // Start is called before the first frame update
    void Start()
    {   
        nextFireTime = Time.time;
        nextRingAttackFireTime = Time.time;
        nextYarnBallFireTime = Time.time;
    }



    // Update is called once per frame
    void Update()
    {
        //Cooldown for spawn
        if (Time.time > nextFireTime) {
            // The period restarts at each refill, not when the attack is used, so with a cooldown
            // of 1 an attack spent 0.9 s into a period is ready again about 0.1 s later.
            nextFireTime = Time.time + attackCooldown;
            canBasicAttack = true;
        }
        if (Time.time > nextRingAttackFireTime) {
            nextRingAttackFireTime = Time.time + ringAttackCooldown;
            canRingAttack = true;
        }
        if (Time.time > nextYarnBallFireTime) {
            nextYarnBallFireTime = Time.time + yarnBallCooldown;
            canYarnBallAttack = true;
        }
    }

    public void SpawnBullet() {
        //Spawn bullet
        GameObject tempBullet = Instantiate(currBullet, transform.position, transform.rotation);
        tempBullet.layer = LayerMask.NameToLayer(layerName);
        
        //Retrieve script from bullet instance
        Ability tempBulletScript = tempBullet.GetComponent<Ability>();

        if (tempBulletScript != null) {
            //Set target of bullet instance
            tempBulletScript.playerDirection = transform.parent.transform.localScale.x;
        }

        // Passing true includes inactive children, and the result also holds the bullet's own
        // Transform, so the root also ends on this spawner's layer.
        Transform[] childTransforms = tempBullet.GetComponentsInChildren<Transform>(true);

        foreach(var childTransform in childTransforms) {
            childTransform.gameObject.layer = gameObject.layer;
        }
    }

    public void SetBullet(int index) {
        currBullet = bullets[index];
    }

}
