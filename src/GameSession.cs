using UnityEngine;

/// <summary>
/// Outlives scene loads so selections and the map reach the match scene. -1 marks an empty slot.
/// </summary>
public class GameSession : MonoBehaviour
{
    // These store which ability index the player has selected for each slot
    public int[] playerOneAbilities = {-1, -1, -1, -1};
    public int[] playerTwoAbilities = {-1, -1, -1, -1};

    public string mapName;
    
    // Awake is called when game session has loaded
    private void Awake()
    {
        // if a game session already exists, destroy it
        int numGameSessions = FindObjectsOfType<GameSession>().Length;
        if (numGameSessions > 1)
        {
            Debug.Log("destroyed game session");
            Destroy(gameObject);
        }
        else // set game session to this one
        {
            DontDestroyOnLoad(gameObject);
        }
    }
    
    // Returns false for selecting a repeat ability
    // keeps track which abilities are set for each player
    public bool SetAbility(int playerNum, int abilityNum, int abilityIndex)
    {
        // Slots 1 to 4 become indices 0 to 3. Any other value is out of range.
        abilityNum = abilityNum - 1;
        if (playerNum == 1)
        {
            for (int i = 0; i < playerOneAbilities.Length; i++)
            {
                // Skipping its own slot lets the same ability be dropped back where it already is.
                if (abilityNum != i)  // don't check the same slot
                {
                    // For example, with [3, -1, -1, -1], setting slot 2 to 3 is rejected and the
                    // array stays unchanged.
                    if (playerOneAbilities[i] == abilityIndex)
                    {
                        Debug.Log("Could not set player 1 ability, repeat");
                        FindObjectOfType<InfoText>().SetText("Players cannot have repeat abilities!");
                        return false;
                    }
                }
            }

            Debug.Log(abilityNum + " set to " + abilityIndex);
            
            playerOneAbilities[abilityNum] = abilityIndex;
            Debug.Log("current ability " + abilityNum + " is " + playerOneAbilities[abilityNum]);
        }
        else if (playerNum == 2)
        {
            for (int i = 0; i < playerTwoAbilities.Length; i++)
            {
                if (abilityNum != i)  // don't check the same slot
                {
                    if (playerTwoAbilities[i] == abilityIndex)
                    {
                        Debug.Log("Could not set player 2 ability, repeat");
                        FindObjectOfType<InfoText>().SetText("Players cannot have repeat abilities!");
                        return false;
                    }
                }
            }
            
            playerTwoAbilities[abilityNum] = abilityIndex;
        }

        return true;
    }

    /// <summary>
    /// AbilitySlot calls this every frame while a slot is empty.
    /// </summary>
    public void ResetAbility(int playerNum, int abilityNum)
    {
        if (playerNum == 1 && abilityNum == 1)
        {
            Debug.Log("reset ability called");
        }

        abilityNum = abilityNum - 1;
        if (playerNum == 1)
        {
            playerOneAbilities[abilityNum] = -1;
        }
        else if (playerNum == 2)
        {
            playerTwoAbilities[abilityNum] = -1;
        }
    }

    /// <summary>
    /// True only when all eight entries are not -1.
    /// </summary>
    public bool AbilitiesSet()
    {
        foreach (int i in playerOneAbilities)
        {
            if (i == -1)
            {
                return false;
            }
        }

        foreach (int i in playerTwoAbilities)
        {
            if (i == -1)
            {
                return false;
            }
        }

        return true;
    }
    
    
    /// <summary>
    /// The name is later passed straight to SceneManager.LoadScene.
    /// </summary>
    public void SetMap(string name)
    {
        mapName = name;
    }
}
