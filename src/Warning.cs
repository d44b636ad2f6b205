/*
 * Declares two public parameterless methods whose bodies are empty, so calling either does
 * nothing.
 */
using UnityEngine;

public class Warning : MonoBehaviour {

    public void ResumeGame(){

    }

    public void WatchVideo(){
    }
}
