/*
 * Switches layers on and off in a PlatformEffector2D collider mask. Start caches the effector and
 * finds the Player-tagged objects on layers Player1 and Player2.
 */
using UnityEngine;

public class OnewayPlatform : MonoBehaviour
{
    private PlatformEffector2D pe;
    private GameObject player1;
    private GameObject player2;
    // Start is called before the first frame update
    void Start()
    {
        pe = GetComponent<PlatformEffector2D>();

        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].layer == LayerMask.NameToLayer("Player1"))
            {
                player1 = players[i];
            }
            else if (players[i].layer == LayerMask.NameToLayer("Player2"))
            {
                player2 = players[i];
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void DisableLayer(int layer)
    {
        // XOR flips one layer bit, so a second call restores it; for example, layer 8 toggles the
        // bit with value 256.
        pe.colliderMask ^= (1 << layer);
    }
}
