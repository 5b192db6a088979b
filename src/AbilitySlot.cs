using UnityEngine;
using UnityEngine.EventSystems;

public class AbilitySlot : MonoBehaviour, IDropHandler
{
    public int playerNum;
    /// <summary>
    /// GameSession converts this 1 to 4 numbering into indices 0 to 3.
    /// </summary>
    public int abilityNum;  // the number of the slot from 1-4

    private GameObject currAbility;
    private GameSession gs;
    
    // Start is called before the first frame update
    void Start()
    {
        gs = FindObjectOfType<GameSession>();
    }

    // Update is called once per frame
    void Update()
    {
        // Constantly checks if something is slotted in this, if not, reset ability in game session
        if (transform.childCount == 0)
        {
            gs.ResetAbility(playerNum, abilityNum);
        }
        
        if (currAbility == null)
        {
            return;
        }

        // Dragging the ability out moves it off the slot position, so isSlotted is cleared.
        // OnEndDrag then destroys it unless another slot takes it.
        if (currAbility.GetComponent<RectTransform>().position != GetComponent<RectTransform>().position)  // if the two positions are not the same,
        {
            currAbility.GetComponent<AbilityDrag>().isSlotted = false;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log("OnDrop");
        if (eventData.pointerDrag != null)
        {
            // set the currently slotted ability to the desired one
            currAbility = eventData.pointerDrag;
            // set its position to the slot position
            currAbility.GetComponent<RectTransform>().position = GetComponent<RectTransform>().position;
            // set the new parent ability position
            currAbility.transform.parent = transform;
            // set the current slot position to slotted
            currAbility.GetComponent<AbilityDrag>().isSlotted = true;
            
            int index = currAbility.GetComponent<AbilityDrag>().abilityIndex;
            
            // keep track of the new index
            bool result = gs.SetAbility(playerNum, abilityNum, index);

            // A duplicate is rejected and destroyed. GameSession has already left its entry
            // untouched.
            if (result == false)  // if the ability could not be set, destroy the ability and log it
            {
                Debug.Log("Ability could not be set for player " + playerNum);
                Destroy(currAbility);
            }
            else
            {
                Debug.Log("Ability successfully set for player " + playerNum);
            }
        }
    }
}
