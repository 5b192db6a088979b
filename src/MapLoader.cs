using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapLoader : MonoBehaviour
{
    private HealthManager hm1;
    private HealthManager hm2;
    public float sceneDelay = 3f;

    // Start is called before the first frame update
    void Start()
    {
        // finds health managers for each player
        HealthManager[] HMs = FindObjectsOfType<HealthManager>();
        foreach (HealthManager C in HMs)
        {
            // Any HealthManager not on the Player1 layer is treated as player two.
            if (C.gameObject.layer == LayerMask.NameToLayer("Player1"))
            {
                hm1 = C;
            }
            else
            {
                hm2 = C;
            }
        }
        
        // The first death decides the result, and the other player's win scene loads after
        // sceneDelay (3 s).
        hm1.deathEvent.AddListener(LoadPlayerTwoWin);  // LoadPlayerTwoWin called when player 1 dies
        hm2.deathEvent.AddListener(LoadPlayerOneWin);  // LoadPlayerOneWin called when player 2 dies
    }

    public void LoadPlayerOneWin()
    {
        StartCoroutine(WaitAndLoad("GameOverPlayer1"));
    }
    
    public void LoadPlayerTwoWin()
    {
        StartCoroutine(WaitAndLoad("GameOverPlayer2"));
    }

    private IEnumerator WaitAndLoad(string sceneName)
    {
        yield return new WaitForSeconds(sceneDelay);
        SceneManager.LoadScene(sceneName);
    }
}
