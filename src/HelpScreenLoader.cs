/*
 * Sends the help screen back to the main menu, waiting sceneDelay seconds in a coroutine before
 * loading the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HelpScreenLoader : MonoBehaviour
{
    public float sceneDelay = 0.5f;
    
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
