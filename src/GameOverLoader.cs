/*
 * Returns from the game over screen to the main menu through a coroutine that waits sceneDelay
 * seconds, 0.5 by default, before loading the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverLoader : MonoBehaviour
{
    public float sceneDelay = 0.5f;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void LoadMenu()
    {
        StartCoroutine(WaitAndLoad("MainMenu"));
    }
    
    private IEnumerator WaitAndLoad(string sceneName)
    {
        yield return new WaitForSeconds(sceneDelay);
        SceneManager.LoadScene(sceneName);
    }
}
