/*
 * Spawns a bullet at every bulletPos point each time a timer runs out, until the level's quota of
 * waves is reached. It then waits until no bullet-tagged objects remain, pauses GameManager and,
 * on the next frame, calls its NextLevel. The level is read again from GameManager at Start and
 * after each level ends. A game-over flag set through SetGameOver is handled on the next Update,
 * which resets the counters and pauses spawning.
 */
using UnityEngine;

public class BulletSpawner : MonoBehaviour
{
    public GameObject BStarget;
    public GameObject[] bullet;
    public GameObject[] bulletPos;
    float spawnTime = 10f;
    float spawnTimeReset = 10f;
    float startTime;
    public float bulletSpeed;
    float speedAdditional =0.1f;
    int spawnCount = 0;
    int maxSpawnCount;
    bool isGameOver;
    bool isPauseGame;
    bool endLevel;
    GameObject GameManager;
    int level = 1;

    // Use this for initialization
    void Start()
    {
        GameManager = GameObject.Find("GameManager");
        startTime = spawnTime;
        spawnSet();
    }

    void spawnSet()
    {
        level = GameManager.GetComponent<GameManager>().level;
        // Level 1 gives 5 here, and because the check below is spawnCount <= maxSpawnCount, 6
        // waves spawn.
        maxSpawnCount = 4 + level;
    }

    public void PauseGame(bool pause)
    {
        isPauseGame = pause;
    }

    public void ResetGame()
    {
        spawnTime = startTime;
        bulletSpeed = 0;
        spawnCount = 0;
        spawnTimeReset = 10f;
        isGameOver = false;
    }

    public void SetGameOver()
    {
        isGameOver = true;
    }
    // Update is called once per frame
    void Update()
    {
        bool bulletsStill = CheckBullets();
        if (!endLevel)
        {
            if (isGameOver)
            {
                ResetGame();
                isPauseGame = true;
            }
            else if (!isPauseGame)
            {
                spawnTime -= Time.deltaTime;

                if (spawnCount <= maxSpawnCount)
                {
                    if (spawnTime <= 0)
                    {
                        // The first wave after a start or reset waits the full 10 seconds, and
                        // later waves wait startTime - 1, that is 9.
                        spawnTime = startTime - 1;

                        // This growth only runs once bulletSpeed has been set above 0 from
                        // outside, since ResetGame puts it back to 0. speedAdditional is never
                        // reset, so it keeps rising by 0.2 with each wave.
                        if (bulletSpeed > 0) {
                            bulletSpeed += speedAdditional;
                            speedAdditional = speedAdditional + 0.2f;
                        }
                        
                        SpawnBullet();
                        spawnCount++;
                    }

                }
                else if (!bulletsStill && !isGameOver)
                {
                    isPauseGame = true;
                    GameManager.GetComponent<GameManager>().PauseGame(true);
                    ResetGame();
                    spawnSet();
                    endLevel = true;
                }
            }
        }
        else
        {
            GameManager.GetComponent<GameManager>().NextLevel();
            endLevel = false;
        }
    }

    bool CheckBullets()
    {
        bool b = false;
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("bullet");
        if (bullets.Length > 0)
        {
            b = true;
        }
        return b;
    }

    void SpawnBullet()
    {
        if (bulletPos.Length > 0)
        {

            for (int i = 0; i < bulletPos.Length; i++)
            {
                //*********spawn bullet at level ******
                int j = 0;
                if (level >= 5)
                {
                    // At level 5 and up, indices 0 to 3 are used; draws 3 and 4 both map to 3, so
                    // index 3 comes up two times in five. Lower levels pick from indices 0 to 2.
                    j = Random.Range(0, 5);
                    if (j >= 3)
                    {
                        j = 3;
                    }
                }
                else {
                    j = Random.Range(0, 3);
                }
                Instantiate(bullet[j], bulletPos[i].transform.position, Quaternion.identity);
            }
        }
    }
}
