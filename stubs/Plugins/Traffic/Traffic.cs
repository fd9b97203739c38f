// Stand-in for the traffic system plug-in (TS*): the traffic car (with the game's additions), its AI and navigation.
using UnityEngine;

public class TSSimpleCar2 : MonoBehaviour
{
    public bool IsTruck;
    public bool hasTrailer;
    public GameObject trailer;
    public RCC_CarControllerV3 player;

    // Finds the player's truck again after it was replaced.
    public void UpdateTS()
    {
        player = FindObjectOfType<RCC_CarControllerV3>();
    }
}

public class TSTrafficAI : MonoBehaviour
{
}

public class TSNavigation : MonoBehaviour
{
}
