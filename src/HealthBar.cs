/*
 * Mirrors one player's health on a Slider, using the HealthManager whose object is on the Player1
 * or Player2 layer chosen by playerNum.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    Slider healthBar;
    HealthManager hm;
    public int playerNum;

    // Start is called before the first frame update
    void Start() {

        healthBar = GetComponent<Slider>();

        int layerNum = -1;
        if (playerNum == 1) {
            layerNum = LayerMask.NameToLayer("Player1");
        }
        else if (playerNum == 2) {
            layerNum = LayerMask.NameToLayer("Player2");
        }

        var managerArray = GameObject.FindObjectsOfType<HealthManager>();

        // If several managers share the layer, the last one found wins; a playerNum other than 1
        // or 2 keeps -1, which matches no object's layer.
        foreach(var healthManager in managerArray) {
            if (healthManager.gameObject.layer == layerNum) {
                hm = healthManager;
            }
        }  

        if (hm == null) Debug.Log("Could not find Healthmanager for player " + playerNum);

    }

    private void Update() {
        healthBar.value = hm.GetHealth();
    }

}
