/*
 * Button handlers for the map selection screen: one returns to ability selection, and the other
 * loads the scene named by the map stored in the GameSession. Each waits sceneDelay seconds first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapSelectionLoader : MonoBehaviour
{
    public float sceneDelay = 0.5f;
    
    private GameSession gs;
    // Start is called before the first frame update
    void Start()
    {
        gs = FindObjectOfType<GameSession>();
    }

    public void LoadAbilitySelection()
    {
        StartCoroutine(WaitAndLoad("AbilitySelection"));
    }
    
    public void LoadGame()
    {
        // An unset map, null or empty, only shows a message, so no scene load starts.
        if (gs.mapName == "" || gs.mapName == null)
        {
            Debug.Log("Map has not been set");
            FindObjectOfType<InfoText>().SetText("You must select a map!");
        }
        else
        {
            StartCoroutine(WaitAndLoad(gs.mapName));
        }
    }
    
    private IEnumerator WaitAndLoad(string sceneName)
    {
        yield return new WaitForSeconds(sceneDelay);
        SceneManager.LoadScene(sceneName);
    }
}
