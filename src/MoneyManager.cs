/*
 * Holds the coin balance. It starts at 200 plus 30 for each level above 1, changes through Pay and
 * ReceiveMoney, and is written to the MoneyValue label every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyManager : MonoBehaviour {

    float resetMoney;
    float startMoney = 200;
    Text moneyVal;
    int level;
	// Use this for initialization
	void Start () {
        moneyVal = GameObject.Find("MoneyValue").GetComponent<Text>();
        GameObject GM = GameObject.Find("GameManager");
        level = GM.GetComponent<GameManager>().level;
        // Example: level 4 gives 200 + 3 × 30 = 290. resetMoney keeps this value for ResetMoney.
        startMoney += (level - 1) * 30;
        resetMoney = startMoney;

	}
	
	// Update is called once per frame
	void Update () {
        moneyVal.text = string.Empty + startMoney;
	}

    public float getMoney(){
        return startMoney;
    }

    public void Pay(float cost){
        startMoney -= cost;
    }

    public void ReceiveMoney(float value)
    {
        startMoney += value;
    }

    public void ResetMoney(){
        startMoney = resetMoney;
    }
}
