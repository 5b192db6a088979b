using UnityEngine;

/// <summary>
/// One-shot pickup; it gives its index to the touching player's ItemManager and destroys itself.
/// </summary>
public class Item : MonoBehaviour
{
    public int itemIndex;

    private ItemManager playerOneIM;
    private ItemManager playerTwoIM;

    // Start is called before the first frame update
    void Start()
    {
        // Managers are told apart by their object's layer; a null reference follows if either
        // player's manager is missing.
        var managerArray = GameObject.FindObjectsOfType<ItemManager>();
        for (int i = 0; i < managerArray.Length; i++) {
            if (managerArray[i].gameObject.layer == LayerMask.NameToLayer("Player1")) {
                playerOneIM = managerArray[i];
            }
            else if (managerArray[i].gameObject.layer == LayerMask.NameToLayer("Player2")) {
                playerTwoIM = managerArray[i];
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // Only colliders tagged Player count, so bullets or other triggers never collect the item.
        if (other.tag != "Player") return;

        if (other.gameObject.layer == LayerMask.NameToLayer("Player1")) {
            Debug.Log("Player has entered item");
            //Check if player has existing item
            if (playerOneIM.hasItem) return;

            //If they don't, give item
            Debug.Log("Player has received item");
            playerOneIM.hasItem = true;
            playerOneIM.currItemIndex = itemIndex;
            Destroy(this.gameObject);
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("Player2")) {
            //Check if player has existing item
            if (playerTwoIM.hasItem) return;

            //If they don't, give item
            playerTwoIM.hasItem = true;
            playerTwoIM.currItemIndex = itemIndex;
            Destroy(this.gameObject);
        }
    }
}
