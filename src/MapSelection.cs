using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MapSelection : MonoBehaviour, ISelectHandler
{
    public string mapName;
    private GameSession gs;

    // Start is called before the first frame update
    void Start()
    {
        // Takes the first GameSession found in the scene; gs stays null if none exists.
        gs = GameObject.FindObjectOfType<GameSession>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnSelect(BaseEventData eventData)
    {
        Debug.Log("OnSelect");
        if (mapName == null)
        {
            Debug.Log("Map name was not set in " + this);
        }
        // SetMap still runs when mapName is null, so the null is passed on after the log line.
        gs.SetMap(mapName);
    }
}
