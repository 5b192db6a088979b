/*
 * Button handlers for the ability selection screen, each loading its scene after a short delay:
 * one loads the main menu, the other loads map selection once every slot in the GameSession holds
 * an ability.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AbilitySelectionLoader : MonoBehaviour
{
    public float sceneDelay = 0.5f;
    public GameSession gs;
    // Start is called before the first frame update
    void Start()
    {
        gs = FindObjectOfType<GameSession>();
    }
    
    public void LoadMenu()
    {
        StartCoroutine(WaitAndLoad("MainMenu"));
    }
    
    public void LoadMapSelection()
    {
        // AbilitiesSet is false while any slot of either player still holds -1.
        if (!gs.AbilitiesSet())  // If player hasn't set all 8 abilities
        {
            FindObjectOfType<InfoText>().SetText("All slots must have an ability!");
            return;
        }
        else
        {
            StartCoroutine(WaitAndLoad("MapSelection"));
        }
    }

    private IEnumerator WaitAndLoad(string sceneName)
    {
        yield return new WaitForSeconds(sceneDelay);
        SceneManager.LoadScene(sceneName);
    }
}
