/*
 * Steers a bullet by NavMesh toward the object tagged bag, setting the destination again each
 * frame. Its speed is fixed at Start from the agent's speed, the spawner's bulletSpeed and the
 * level. Reaching the bag destroys the bullet and calls GameManager.GameOver.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

    NavMeshAgent nav;
    GameObject target;
    float bulletSpeed;
    int level = 1;

    // Use this for initialization
    void Start()
    {
        nav = GetComponent<NavMeshAgent>();
        target = GameObject.FindGameObjectWithTag("bag");
        level = GameObject.Find("GameManager").GetComponent<GameManager>().level;
        //*********ความเร็วของกระสุน
        float move = GameObject.FindGameObjectWithTag("bulletSpawner").GetComponent<BulletSpawner>().bulletSpeed;
        bulletSpeed = nav.speed;
        bulletSpeed = bulletSpeed + move;
        //*****ความเร็วตาม level
        bulletSpeed = bulletSpeed + 1.5f + (level + 0.5f);
        nav.speed = bulletSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        nav.SetDestination(target.transform.position);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "bag")
        {
            Destroy(gameObject);
            GameObject.Find("GameManager").GetComponent<GameManager>().GameOver();
            
        }
    }


}
