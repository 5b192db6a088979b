/*
 * Prepares a match from the selections stored in the GameSession. It finds each player's
 * AbilityManager by layer, copies the four chosen ability indexes and their cooldowns into it,
 * sets the cooldown icons to match, and applies passive abilities to the player objects. Start
 * runs these steps in that order, and the order matters because the icon step reads the indexes
 * written by the cooldown step. If no GameSession exists, Start logs the fact and stops before any
 * of this.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class GameInitializer : MonoBehaviour
{    
    private GameSession gs;
    
    // player's ability indexes from gs
    private AbilityManager playerOneAB;
    private AbilityManager playerTwoAB;
    
    /// <summary>
    /// Indexed by the same ability index as the managers' abilities lists, so a slot holding index
    /// 3 shows abilityIcons[3].
    /// </summary>
    public Sprite[] abilityIcons;
    
    // Start is called before the first frame update
    void Start()
    {
        gs = FindObjectOfType<GameSession>();
        if (gs == null)
        {
            Debug.Log("Could not find GameSession");
            return;
        }
        // sets up the managers I need to set up cooldowns
        AbilityManager[] AMs = FindObjectsOfType<AbilityManager>();
        foreach (AbilityManager C in AMs)
        {
            // A manager on any layer other than Player1 or Player2 is ignored, and if none matches
            // a player, that field stays null.
            if (C.gameObject.layer == LayerMask.NameToLayer("Player1"))
            {
                playerOneAB = C;
            }
            else if (C.gameObject.layer == LayerMask.NameToLayer("Player2"))
            {
                playerTwoAB = C;
            }
        }
        InitializeCooldowns();

        InitializeCanvasUI();

        InitalizePassives();
        
        Debug.Log("Initialized game");

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // here to ensure that the cooldowns are shared from the gamesession to the ability managers
    void InitializeCooldowns()
    {

        // Session slot k (0 to 3) goes to indexA(k+1). The session stores -1 for an empty slot,
        // but the selection screen only loads the next scene once every slot is filled.
        playerOneAB.indexA1 = gs.playerOneAbilities[0];
        playerOneAB.indexA2 = gs.playerOneAbilities[1];
        playerOneAB.indexA3 = gs.playerOneAbilities[2];
        playerOneAB.indexA4 = gs.playerOneAbilities[3];

        // Each cooldown is read from the Ability component on the chosen entry of the manager's
        // own abilities list. For example, indexA1 = 5 gives the cooldown of abilities[5].
        playerOneAB.cooldownA1 = playerOneAB.abilities[playerOneAB.indexA1].GetComponent<Ability>().cooldown;
        playerOneAB.cooldownA2 = playerOneAB.abilities[playerOneAB.indexA2].GetComponent<Ability>().cooldown;
        playerOneAB.cooldownA3 = playerOneAB.abilities[playerOneAB.indexA3].GetComponent<Ability>().cooldown;
        playerOneAB.cooldownA4 = playerOneAB.abilities[playerOneAB.indexA4].GetComponent<Ability>().cooldown;

        playerTwoAB.indexA1 = gs.playerTwoAbilities[0];
        playerTwoAB.indexA2 = gs.playerTwoAbilities[1];
        playerTwoAB.indexA3 = gs.playerTwoAbilities[2];
        playerTwoAB.indexA4 = gs.playerTwoAbilities[3];

        playerTwoAB.cooldownA1 = playerTwoAB.abilities[playerTwoAB.indexA1].GetComponent<Ability>().cooldown;
        playerTwoAB.cooldownA2 = playerTwoAB.abilities[playerTwoAB.indexA2].GetComponent<Ability>().cooldown;
        playerTwoAB.cooldownA3 = playerTwoAB.abilities[playerTwoAB.indexA3].GetComponent<Ability>().cooldown;
        playerTwoAB.cooldownA4 = playerTwoAB.abilities[playerTwoAB.indexA4].GetComponent<Ability>().cooldown;
    }

    // here to ensure that the UI is updated properly
    void InitializeCanvasUI()
    {
        // used for sprite swapping if need be
        CooldownManager[] CDMs = FindObjectsOfType<CooldownManager>();
        foreach (CooldownManager C in CDMs)
        {
            // Each CooldownManager is matched to a player by playerNum and to a slot by
            // abilityName. Any other player number or name is left unchanged.
            if (C.playerNum == 1)
            {
                switch (C.abilityName)
                {
                    case "A1":
                        // The same icon is set on this object's Image and on its parent's Image.
                        C.gameObject.GetComponent<Image>().sprite = abilityIcons[playerOneAB.indexA1];
                        C.transform.parent.GetComponent<Image>().sprite = abilityIcons[playerOneAB.indexA1];
                        break;
                    case "A2":
                        C.gameObject.GetComponent<Image>().sprite = abilityIcons[playerOneAB.indexA2];
                        C.transform.parent.GetComponent<Image>().sprite = abilityIcons[playerOneAB.indexA2];
                        break;
                    case "A3":
                        C.gameObject.GetComponent<Image>().sprite = abilityIcons[playerOneAB.indexA3];
                        C.transform.parent.GetComponent<Image>().sprite = abilityIcons[playerOneAB.indexA3];
                        break;
                    case "A4":
                        C.gameObject.GetComponent<Image>().sprite = abilityIcons[playerOneAB.indexA4];
                        C.transform.parent.GetComponent<Image>().sprite = abilityIcons[playerOneAB.indexA4];
                        break;
                    default:
                        break;
                }
            }
            else if (C.playerNum == 2)
            {
                switch (C.abilityName)
                {
                    case "A1":
                        C.gameObject.GetComponent<Image>().sprite = abilityIcons[playerTwoAB.indexA1];
                        C.transform.parent.GetComponent<Image>().sprite = abilityIcons[playerTwoAB.indexA1];
                        break;
                    case "A2":
                        C.gameObject.GetComponent<Image>().sprite = abilityIcons[playerTwoAB.indexA2];
                        C.transform.parent.GetComponent<Image>().sprite = abilityIcons[playerTwoAB.indexA2];
                        break;
                    case "A3":
                        C.gameObject.GetComponent<Image>().sprite = abilityIcons[playerTwoAB.indexA3];
                        C.transform.parent.GetComponent<Image>().sprite = abilityIcons[playerTwoAB.indexA3];
                        break;
                    case "A4":
                        C.gameObject.GetComponent<Image>().sprite = abilityIcons[playerTwoAB.indexA4];
                        C.transform.parent.GetComponent<Image>().sprite = abilityIcons[playerTwoAB.indexA4];
                        break;
                    default:
                        break;
                }
            }
        }
        
    }

    // here to ensure that passives are applied
    void InitalizePassives()
    {
        // first need to find both players
        GameObject playerOne = null;
        GameObject playerTwo = null;
        // Players are found by the Player tag. Any tagged object not on layer Player1 is taken as
        // player two, and if several match, the last one seen wins.
        var taggedObjects = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject ob in taggedObjects)
        {
            if (ob.layer == LayerMask.NameToLayer("Player1"))
            {
                playerOne = ob;
            }
            else
            {
                playerTwo = ob;
            }
        }

        // A missing player is only logged, and execution continues.
        if (playerOne == null)
        {
            Debug.Log("player 1 was null");
        }
        
        if (playerTwo == null)
        {
            Debug.Log("player 2 was null");
        }
        
        // then we apply the passives
        foreach (int index in gs.playerOneAbilities)
        {
            // Only abilities whose isActive is false are treated as passives here and get
            // ApplyPassive with player one's object. Active ones are skipped.
            var curr = playerOneAB.abilities[index].GetComponent<Ability>();
            if (!curr.isActive)
            {
                curr.ApplyPassive(playerOne);
            }
        }
        
        foreach (int index in gs.playerTwoAbilities)
        {
            // Same rule for player two, using player two's manager list and player object.
            var curr = playerTwoAB.abilities[index].GetComponent<Ability>();
            if (!curr.isActive)
            {
                curr.ApplyPassive(playerTwo);
            }
        }
    }
}
