using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Host;

// the engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Helpers
{
    public static string Active => SceneManager.GetActiveScene().name;

    // from the main menu, where the GameSession is made, to the given scene
    public static void Load(string scene)
    {
        Start("MainMenu");
        SceneManager.LoadScene(scene);
        // loaded, started, and what the first frame spawned started too
        Run(0.15f);
    }

    // a match on the map with the players' abilities set as the selection screen would
    public static void Match(string map, int[] playerOne, int[] playerTwo)
    {
        Start("MainMenu");
        var gs = Find<GameSession>();
        gs.playerOneAbilities = playerOne;
        gs.playerTwoAbilities = playerTwo;
        SceneManager.LoadScene(map);
        // loaded, started, and the abilities ready
        Run(0.15f);
    }

    public static void Arena()
    {
        Match("Arena", new[] { 0, 1, 4, 6 }, new[] { 3, 2, 5, 0 });
    }

    // a Damage object at x touches the fighter's trigger
    public static void Hit(Component fighter, int damage, float x)
    {
        GameObject rock = new GameObject("Rock");
        rock.transform.position = new Vector3(x, 0, 0);
        rock.AddComponent<Damage>().damage = damage;
        fighter.gameObject.SendMessage("OnTriggerEnter2D", rock.AddComponent<BoxCollider2D>());
    }

    public static Ability[] Spawned(string name)
    {
        return Object.FindObjectsOfType<Ability>().Where(a => a.name == name).ToArray();
    }
}
