/*
 * Handles placing defenders by click. A spawn method picks a prefab index and a price. A left
 * click that raycasts onto the ground, or onto a block when the choice allows it, then builds that
 * defender if the balance covers the price. Money is read from MoneyManager at click time and paid
 * after instantiation. Warnings show on the InfoUser canvas for two seconds, timed by a countdown
 * in Update. PauseGame, called from GameManager, stops click handling but not the countdown.
 */
using UnityEngine;
using UnityEngine.UI;
public class SecurityMenu : MonoBehaviour {

    /// <summary>
    /// -1 means no defender is chosen, and it returns to -1 after each successful build.
    /// </summary>
    int spawnIndex = -1;
    /// <summary>
    /// Indexed 0 to 3 by spawnDuterte, spawnDog, spawnPolice and spawnSG, in that order.
    /// </summary>
    public GameObject[] Hero;
    GameObject MoneyManager;
    float myMoney;
    float heroCost;
    bool isPaused;
    /// <summary>
    /// When true, blocks as well as ground accept placement. Only spawnDuterte sets it.
    /// </summary>
    bool blockExclued;
    float infoTime = 3;
    Text UserInfo;
	// Use this for initialization
	void Start () {
        MoneyManager = GameObject.Find("MoneyManager");
        UserInfo = GameObject.Find("WarningInfo").GetComponent<Text>();
	}

    public void PauseGame(bool pause)
    {
        isPaused = pause;
    }

    // Update is called once per frame
    void Update() {
        if (!isPaused && Input.GetMouseButtonDown(0))
        {
            myMoney = MoneyManager.GetComponent<MoneyManager>().getMoney();
            RaycastHit hit = new RaycastHit();
            bool isAssignspot = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
            if (isAssignspot)
            {
                if (blockExclued)
                {
                    if (hit.transform.gameObject.tag == "ground" || hit.transform.gameObject.tag == "block")
                    {
                        Vector3 mousePos = Input.mousePosition;
                        // The spawn point is taken 49 units in front of the camera under the
                        // cursor, not at the raycast hit point.
                        mousePos.z = 49;
                        Vector3 location = Camera.main.ScreenToWorldPoint(mousePos);
                        BuildHero(location);
                    }
                }
                else
                {
                    if (hit.transform.gameObject.tag == "ground")
                    {
                        Vector3 mousePos = Input.mousePosition;
                        mousePos.z = 49;
                        Vector3 location = Camera.main.ScreenToWorldPoint(mousePos);
                        BuildHero(location);
                    }
                    else if (hit.transform.gameObject.tag == "block" && spawnIndex >= 0)
                    {
                        DisplayInfo(true);
                        UserInfo.text = Hero[spawnIndex].name + " can't be Assigned";
                        infoTime = 2;
                    }
                }
            }               
        }

        // Keeps running while paused. Once the timer reaches 0 or below, the message is cleared
        // and the canvas hidden every frame until a new message sets it back to 2.
        infoTime -= Time.deltaTime;
        if (infoTime <= 0)
        {
            UserInfo.text = string.Empty;
            DisplayInfo(false);

        }
    }

    void DisplayInfo(bool display)
    {
        GameObject.Find("InfoUser").GetComponent<Canvas>().enabled = display;
    }

    void BuildHero(Vector3 loc)
    {
        // Checks against the balance read at click time. With nothing chosen, neither branch runs.
        if (spawnIndex >= 0 && myMoney >= heroCost)
        {
            //spawn 
            Instantiate(Hero[spawnIndex], loc, Quaternion.identity);
            spawnIndex = -1;
            MoneyManager.GetComponent<MoneyManager>().Pay(heroCost);
            blockExclued = false;
        }
        else if (spawnIndex >= 0 && myMoney < heroCost)
        {

            DisplayInfo(true);
            UserInfo.text = "Not enough Coin";
            infoTime = 2;
        }
    }

    public void spawnDuterte()
    {
        spawnIndex = 0;
        heroCost = 200;
        blockExclued = true;
    }

    public void spawnDog()
    {
        spawnIndex = 1;
        heroCost = 100;
        blockExclued = false;
    }

    public void spawnPolice()
    {
        spawnIndex = 2;
        heroCost = 50;
        blockExclued = false;
    }

    public void spawnSG()
    {
        spawnIndex = 3;
        heroCost = 30;
        blockExclued = false;
    }
}
