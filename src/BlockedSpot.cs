/*
 * Places a prefab from blockedSpot at its own stored position when the scene starts, and again
 * each time the GameManager object's level rises, which it checks every frame.
 */
using UnityEngine;

public class BlockedSpot : MonoBehaviour
{
    public GameObject[] blockedSpot;
    GameObject GameManager;
    int level;
    int nxtLevel;

    // Use this for initialization
    void Start()
    {
        GameManager = GameObject.Find("GameManager");
        level = GameManager.GetComponent<GameManager>().level;
        nxtLevel =level;
        BuildBlocked();
    }

    // Update is called once per frame
    void Update()
    {
        level = GameManager.GetComponent<GameManager>().level;
        if(level > nxtLevel)
        {
            BuildBlocked();
            nxtLevel = level;
        }
    }

    void BuildBlocked()
    {
        int k = 2;
        // Level 2 uses index 0, level 7 gives k 3 and so index 4, and level 10 uses index 6;
        // levels 1, 5 and 9 place nothing.
        if (level >= 6 && level <= 9)
        {
            k = 3;
        }else if (level == 10)
        {
            k = 4;
        }
        if (level != 1&& level !=5&& level != 9)
        {
            Instantiate(blockedSpot[level - k], blockedSpot[level - k].transform.position, Quaternion.identity);
        }
    }
}
