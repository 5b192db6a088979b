using UnityEngine;
using TMPro;

public class InfoText : MonoBehaviour
{
    private TextMeshProUGUI infoText;
    
    // Start is called before the first frame update
    void Start()
    {
        infoText = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// infoText is fetched in Start, so calls must come after this object has started.
    /// </summary>
    public void SetText(string text)
    {
        infoText.text = text;
    }
}
