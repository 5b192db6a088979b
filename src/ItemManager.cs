using UnityEngine;

/// <summary>
/// Stores at most one item per player, as an index into the BulletSpawner's bullets array.
/// </summary>
public class ItemManager : MonoBehaviour
{

    public bool hasItem = false;
    public int currItemIndex;

    private BulletSpawner bs;

    // Start is called before the first frame update
    void Start()
    {
        var managerArray = GameObject.FindObjectsOfType<BulletSpawner>();
        for (int i = 0; i < managerArray.Length; i++) {
            // Uses the first BulletSpawner that shares this object's layer.
            if (managerArray[i].gameObject.layer == gameObject.layer) {
                bs = managerArray[i];
                break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UseItem() {
        //Dont use item if player has no item
        if (hasItem) {
            // The item's bullet replaces the spawner's current prefab; the attack code sets its
            // own index before each shot.
            bs.SetBullet(currItemIndex);
            bs.SpawnBullet();
            hasItem = false;
        }
    }

}
