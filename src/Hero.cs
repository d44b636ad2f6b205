/*
 * Drives a placed defender with a NavMeshAgent. Each frame it finds all objects tagged bullet and
 * picks the one closest to its priority point. It walks to that bullet if it is within the tag's
 * range, and otherwise back to where it was placed. The range comes from getMaxDistance by tag.
 * The priority point is the bag for duterte and the defender itself for the others. On touching a
 * bullet it destroys it, unless that is the bullet named by nameHiddenBullet, and credits
 * MoneyManager based on the bullet's prefab name.
 */
using UnityEngine;

public class Hero : MonoBehaviour
{
    NavMeshAgent nav;
    GameObject MoneyManager;
    Vector3 startPosition;
    GameObject[] objectsWithTag;
    string myTag;
    float maxDis;
    bool useMaxDis;
    /// <summary>
    /// Objects with exactly this name are chosen as targets only when every bullet has this name,
    /// and they are not destroyed on contact.
    /// </summary>
    public string nameHiddenBullet;
    Transform priorityPos;

    void Start()
    {
        nav = GetComponent<NavMeshAgent>();
        MoneyManager = GameObject.Find("MoneyManager");
        startPosition = gameObject.transform.position;
        myTag = gameObject.tag;
        maxDis = getMaxDistance(myTag);
        // Only a positive range turns on the limit. Duterte's -1 and the 0 of any other tag both
        // mean chase at any distance.
        if (maxDis > 0)
        {
            useMaxDis = true;
        }
        // Duterte measures closeness from the bag, so it goes for the bullet nearest the bag, not
        // the one nearest itself. This needs an object tagged bag.
        if (gameObject.tag == "duterte"){
            GameObject bag = GameObject.FindGameObjectWithTag("bag");
            priorityPos = bag.GetComponent<Transform>();
        }
        else{
            priorityPos = gameObject.transform;
        }
    }

    void Update()
    {
        objectsWithTag = GameObject.FindGameObjectsWithTag("bullet");
        if (objectsWithTag.Length >= 1)
        {
            // The target is chosen relative to priorityPos, but the range test below uses the
            // defender's own position.
            Vector3 closestObjPos = GetClosestObject().position;
            if (useMaxDis)
            {
                // Example: a police defender (range 25) chases a bullet 20 units away, and goes
                // back to its start if the nearest bullet is 30 units away.
                if (Vector3.Distance(transform.position, closestObjPos) <= maxDis)
                {
                    nav.SetDestination(GetClosestObject().position);
                }
                else
                {
                    nav.SetDestination(startPosition);
                }
            }
            else
            {
                nav.SetDestination(GetClosestObject().position);
            }
        }
        else
        {
            nav.SetDestination(startPosition);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "bullet")
        {
            float cost = 0;

            // Destroy takes effect at the end of the frame, so the name can still be read after
            // the call.
            if (nameHiddenBullet != other.gameObject.name)
            {
                Destroy(other.gameObject);
                if (other.gameObject.name == "Bullet_1(Clone)")
                {
                    cost = 2;
                }
                else if (other.gameObject.name == "Bullet_2(Clone)")
                {
                    cost = 5;
                }
                else if (other.gameObject.name == "Bullet_3(Clone)")
                {
                    cost = 10;
                }
                else if (other.gameObject.name == "Bullet_4(Clone)")
                {
                    cost = 15;
                }
            }
            // Runs on every bullet contact, so a hidden bullet or an unknown name credits 0.
            ReceiveMoney(cost);
        }
    }

    void ReceiveMoney(float cost)
    {
        MoneyManager.GetComponent<MoneyManager>().ReceiveMoney(cost);
    }

    float getMaxDistance(string tag)
    {
        float dis = 0;
        if (tag == "duterte")
        {
            //Negative means no distance
            dis = -1;
        }
        else if (tag == "dog")
        {
            dis = 50;
        }
        else if (tag == "police")
        {
            dis = 25;
        }
        else if (tag == "security")
        {
            dis = 15;
        }
        return dis;
    }

    /// <summary>
    /// Expects objectsWithTag to be non-empty; the first element seeds the search, and a hidden
    /// seed gives way to the next element.
    /// </summary>
    Transform GetClosestObject()
    {
        GameObject retObj = null;

        foreach (GameObject obj in objectsWithTag)
        {
            if (!retObj || retObj.name == nameHiddenBullet)
                retObj = obj;
            if (Vector3.Distance(priorityPos.position, obj.transform.position) <= Vector3.Distance(priorityPos.position, retObj.transform.position) && nameHiddenBullet != obj.name)
            {
                retObj = obj;
            }
        }
        return retObj.transform;
    }
}
