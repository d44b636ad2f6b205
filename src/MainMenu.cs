/*
 * Runs the main menu. Start shows the saved level from PlayerPrefs. StartMain hides this canvas,
 * shows the loading canvas and loads the scene named main in the background. While the scene
 * loads, a percentage label and the progress bar's x scale are updated each frame until loading
 * completes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    Text levelLabel;
    float level;
    GameObject GameManager;
    public bool mainStart;
    Text loadingText;
    GameObject progressBar;
    int progress;
	// Use this for initialization
	void Start () {
        loadingText = GameObject.Find("LoadingScreenText").GetComponent<Text>();
        progressBar = GameObject.Find("ProgressBar");
        levelLabel = GameObject.Find("LevelValueMenu").GetComponent<Text>();
        levelLabel.text =  "LEVEL " + PlayerPrefs.GetInt("LEVEL", 1);
	}

    public void StartMain(){
        GetComponent<Canvas>().enabled = false;
        StartCoroutine(DisplayLoadingScreen("main"));
    }

    IEnumerator DisplayLoadingScreen(string level)
    {
        GameObject.Find("LoadingCanvas").GetComponent<Canvas>().enabled = true;
        // The Application loads the Scene in the background at the same time as the current Scene.
        AsyncOperation async = Application.LoadLevelAsync(level);
        while (!async.isDone)
        {
            // Example: a progress of 0.45 shows 45% and scales the bar to 0.45 wide. The int cast
            // truncates, so 0.999 shows 99%.
            progress = (int)(async.progress * 100);
            loadingText.text = "Loading Bullets " + progress + "%...";
            float progressScale = async.progress;
            progressBar.transform.localScale = new Vector3(progressScale, progressBar.transform.localScale.y, progressBar.transform.localScale.z);
            yield return null;
        }

    }
}
