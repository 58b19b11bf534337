/*
 * Keeps a static pool of inactive GameObjects keyed by name. Return deactivates an object and
 * queues it under its name. Get reuses the oldest queued object under prefabName + "(Clone)", or
 * instantiates the prefab from Resources/NPCPrefab/ if the queue is empty. The keys line up only
 * because Unity names instances "Name(Clone)", so an object renamed between Get and Return goes to
 * a different queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every ObjectPool component and outlives a single instance.
    /// </summary>
    private static Dictionary<string, ArrayList> pool = new Dictionary<string, ArrayList>();

    public static ObjectPool instance;

    private void OnEnable()
    {
        // Any pool component becoming enabled empties the shared dictionary; the objects it held
        // are not destroyed, only forgotten.
        pool.Clear();
    }

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    public Object Return(GameObject o)
    {
        string name = o.name ;
        if(!pool.ContainsKey(name)) {
            // Returning the same object twice queues it twice.
            pool[name] = new ArrayList { o };
        } else {
            pool[name].Add(o);
        }
        o.SetActive(false);
        return o;
    }

    public Object Get(string prefabName, Vector3 position, Quaternion quaternion)
    {
        string name = prefabName + "(Clone)";
        Object o ;
        if(pool.ContainsKey(name) && pool[name].Count > 0) {
            ArrayList temp = pool[name] ;
            // Index 0 makes reuse first-in, first-out.
            o = temp[0] as Object ;
            temp.RemoveAt(0);
            (o as GameObject).SetActive(true);
            (o as GameObject).transform.position = position;
            (o as GameObject).transform.rotation = quaternion;
        } else {
            // Used on a pool miss; the new clone is named "prefabName(Clone)", which matches the
            // key it will be returned under.
            o = Instantiate(Resources.Load("NPCPrefab/" + prefabName), position, quaternion);
        }
        return o;
    }
}
