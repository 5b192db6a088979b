using UnityEngine;

public class AbilityBox : MonoBehaviour
{
    public GameObject ability;
    
    // objects to get the position of the box used to spawn new abilities
    private RectTransform rt;
    private BoxCollider2D bc;
    
    // Start is called before the first frame update
    void Start()
    {
        rt = GetComponent<RectTransform>();
        bc = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // spawns a new ability in the ability box once one gets taken out
        if (transform.childCount == 0)
        {
            SpawnAbility();
        }
    }

    private void SpawnAbility()
    {
        // instantiate new ability
        GameObject curr = Instantiate(ability, rt.position, rt.rotation);
        // set parent
        curr.transform.parent = gameObject.transform;
        // deal with aspect ratio
        float aspectRatioCompensation = 1920.0f * Screen.height / (1080.0f * Screen.width);
        curr.GetComponent<RectTransform>().localScale = new Vector3(aspectRatioCompensation, 1, 1);
        
        // calling the aspect ratio extension method
        RectTransform temp = curr.GetComponent<RectTransform>();
        temp.SetBottom(0);  
        temp.SetTop(0);
        temp.SetRight(0);
        temp.SetLeft(0);
    }
}
