/*
 * Drives a UI Image's fill from the ability cooldown of player 1 or 2, found by matching an
 * AbilityManager's layer to that player's layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class CooldownManager : MonoBehaviour
{
    public int playerNum;
    public string abilityName;
    Image image;
    AbilityManager am;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();

        int layerNum = -1;
        if (playerNum == 1) {
            layerNum = LayerMask.NameToLayer("Player1");
        }
        else if (playerNum == 2) {
            layerNum = LayerMask.NameToLayer("Player2");
        }

        var managerArray = GameObject.FindObjectsOfType<AbilityManager>();

        foreach(var otherAm in managerArray) {
            if (otherAm.gameObject.layer == layerNum) {
                am = otherAm;
            }
        }  

        if (am == null) Debug.Log("Could not find abilitymanager for player " + playerNum);
    }

    // Update is called once per frame
    void Update()
    {
        // Shows 1 minus the cooldown, e.g. 0.25 gives a 0.75 fill; if no manager matched in Start,
        // am is null and this throws.
        image.fillAmount = 1 - (am.GetCooldown(abilityName));
    }
}
