/*
 * Runs one level of the game scene. Awake reads the saved level. Start then loads an interstitial
 * ad, places the camera and the wall set for that level, shows the level label and restores the ad
 * counter. NextLevel stores the raised level and reloads scene 0, so the next Awake picks it up.
 * GameOver pauses the spawner and the security menu, clears the tagged actors and may show the ad.
 * The level and the ad counter carry across reloads only through PlayerPrefs.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
public class GameManager : MonoBehaviour
{
    public GameObject playGround;
    /// <summary>
    /// Indexed 0 to 2 by SetTerrain, so levels 9 and above need at least three entries.
    /// </summary>
    public GameObject[] Walls;
    public Camera gameCamera;
    GameObject Wall;
    public GameObject GameOverCanvas;
    GameObject Starter;
    public bool isGameOver;
    public int level;
    Text levelVal;
    bool isPlayGroundSet;
    bool isWallSet;
    int wallIndex;
    int showAdInt;
    string adUnitId = "YOUR_AD_UNIT_ID";

    // Outlives the scene, so that the interstitial of the last load can be destroyed.
    private static InterstitialAd interstitial;
    private AdRequest request;
    public AudioClip gameOverSound;
    private AudioSource audio;
    void Awake()
    {
        // Awake runs before any Start in the scene, so MoneyManager's Start already sees the saved
        // level. On a first run the level defaults to 1.
        level = PlayerPrefs.GetInt("LEVEL", 1);

    }
    void Start()
    {

        RequestInterstitial();
        SetTerrain();
        DisplayLevel();
        // The game over counter is kept between sessions, and a stored value of 3 or more wraps to
        // 0.
        showAdInt = PlayerPrefs.GetInt("SHOWFULLAD", 0);
        if(showAdInt >= 3){
            showAdInt = 0;
        }
        Starter = GameObject.Find("Starter");
        audio = GetComponent<AudioSource>();
    }

    private void RequestInterstitial()
    {
        // Only one interstitial is kept: the previous one, which may come from an earlier scene
        // load, is destroyed before a new one is created.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);
       
        // Load an interstitial ad.
        request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);

    }

    private void ShowInsAd(){
        // If the ad has not finished loading, nothing is shown and no retry is made.
        if (interstitial.IsLoaded())
        {
            print("showAd");
            interstitial.Show();
        }
    }

    void DisplayLevel(){

        // Needs an object named LevelValue with a Text component in the scene.
        levelVal = GameObject.Find("LevelValue").GetComponent<Text>();
        levelVal.text = "Level " + level;
    }

	public void PauseGame(bool pause)
    {
        // Needs objects tagged securityManager and bulletSpawner. The pause flag is passed to both
        // and not applied here.
        GameObject.FindGameObjectWithTag("securityManager").GetComponent<SecurityMenu>().PauseGame(pause);
        GameObject.FindGameObjectWithTag("bulletSpawner").GetComponent<BulletSpawner>().PauseGame(pause);
    }

    void SetTerrain(){
        Vector3 camToPosition = gameCamera.transform.position;
        // Levels 1 to 4 use wall 0 with the camera at x 0, levels 5 to 8 use wall 1 at x 89, and
        // level 9 and above use wall 2 at x 178. For example, level 6 moves the camera to (89, 50,
        // 0). A level of 0 or below falls into the first case.
        if (level <= 4)
        {
            camToPosition = new Vector3(0, 50, 0);
            wallIndex = 0;
        }
        else if (level >= 5 && level <= 8)
        {
            camToPosition = new Vector3(89, 50, 0);
            wallIndex = 1;
        }
        else if (level >= 9)
        {
            camToPosition = new Vector3(178, 50, 0);
            wallIndex = 2;
        }
        gameCamera.transform.position = camToPosition;
        // The wall clone keeps the prefab's own position and is kept in Wall so that RemoveWall
        // can destroy it.
        Wall = (GameObject)Instantiate(Walls[wallIndex], Walls[wallIndex].transform.position, Quaternion.identity);
        // Stops a second playground from being placed by this instance.
        if(!isPlayGroundSet){
            Instantiate(playGround, new Vector3(-45.4f, 0, -21.7f), Quaternion.identity);
            isPlayGroundSet = true;
        }
    }

    void RemoveWall(){
        Destroy(Wall);
    }

    public void NextLevel(){
        // The level is saved before ResetGame reloads the scene, because Awake reads it back from
        // PlayerPrefs.
        ShowInsAd();
        SetLevelData();
        ResetGame();
    }

    void SetLevelData()
    {
        level++;
        // At 11 nothing is written, so after the reload Awake reads the stored 10 again.
        if (level == 11)
        {

        }
        else
        {
            PlayerPrefs.SetInt("LEVEL", level);
        }
    }

    public void GameOver(){
        audio.PlayOneShot(gameOverSound, 0.7f);
        // isGameOver is set and the spawner is told before pausing, then all actors are removed.
        isGameOver = true;
        GameObject.FindGameObjectWithTag("bulletSpawner").GetComponent<BulletSpawner>().SetGameOver();
        GameOverCanvas.SetActive(true);
        PauseGame(true);
        RemoveObjects();
        // Ad pacing, starting from 0: the first game over only raises the counter to 1. The second
        // shows an ad and makes it 2. The third shows an ad and wraps 3 to 0. So two of every
        // three game overs try to show an ad.
        if(showAdInt >= 1){
            ShowInsAd();
            showAdInt++;
            if(showAdInt >= 3){
                showAdInt = 0;
            }
        }
        else{
            showAdInt++;
        }
        // Saved on every game over so the pacing survives scene reloads and app restarts.
        PlayerPrefs.SetInt("SHOWFULLAD", showAdInt);

    }

    public void ResetGame(){
        // Reloads the first scene in the build. This brings a fresh GameManager, whose Awake reads
        // the stored level.
        Application.LoadLevel(0);
    }

    void ResetMoney(){
        GameObject.Find("MoneyManager").GetComponent<MoneyManager>().ResetMoney();
    }

    void RemoveObjects(){
        RemoveObject("bullet");
        RemoveObject("duterte");
        RemoveObject("dog");
        RemoveObject("police");
        RemoveObject("security");
    }

    void RemoveObject(string tag){
        // Destroys every object that has the tag at this moment, and Unity removes them at the end
        // of the frame.
        GameObject[] go = GameObject.FindGameObjectsWithTag(tag);
        if(go.Length > 0){
            for (int i = 0; i < go.Length; i++){
                Destroy(go[i]);
            }
        }

    }
}
