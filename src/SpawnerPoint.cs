using UnityEngine;

/// <summary>
/// Moves an agent toward the postarget position every frame.
/// </summary>
public class SpawnerPoint : MonoBehaviour {

    NavMeshAgent nav;
    public GameObject postarget;
	// Use this for initialization
	void Start () {
        nav = gameObject.GetComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update () {
        if (nav == null)
        {
            nav.SetDestination(gameObject.transform.position);
        }
        else
        {
            nav.SetDestination(postarget.transform.position);
        }
	}
}
