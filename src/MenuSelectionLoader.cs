using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuSelectionLoader : MonoBehaviour
{
    public float sceneDelay = 0.5f;
    // this script goes to the next scene when a button is pressed
    public void LoadAbilitySelection()
    {
        StartCoroutine(WaitAndLoad("AbilitySelection"));
    }

    public void LoadHelpScreen()
    {
        StartCoroutine(WaitAndLoad("HelpScreen"));
    }
    
    private IEnumerator WaitAndLoad(string sceneName)
    {
        // Waits sceneDelay seconds (0.5 by default) before loading.
        yield return new WaitForSeconds(sceneDelay);
        SceneManager.LoadScene(sceneName);
    }
}
