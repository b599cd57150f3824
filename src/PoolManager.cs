/*
 * Builds a queue of inactive instances per tag at Start. SpawnFromPool then hands out an inactive
 * one at the given pose. Objects go back to the pool by being deactivated, with no return call.
 * Spawning needs Start to have run, since the dictionary is created there.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PoolManager : SingletonBehaviour<PoolManager> {
    [System.Serializable]
    public class Pool
    {
        public string tag;
        public GameObject prefab;
        public int size;
    }

    public List<Pool> pools;
    public Dictionary<string, Queue<GameObject>> poolDictionary;

    void Start()
    {
        poolDictionary = new Dictionary<string, Queue<GameObject>>();
        foreach (Pool pool in pools)
        {
            Queue<GameObject> objectPool = new Queue<GameObject>();
            for (int i = 0; i < pool.size; i++)
            {
                GameObject obj = Instantiate(pool.prefab);
                obj.SetActive(false);
                objectPool.Enqueue(obj);
            }
            // Dictionary.Add throws on a repeated tag, so each Pool entry needs a distinct tag.
            poolDictionary.Add(pool.tag, objectPool);
        }
    }

    public GameObject SpawnFromPool(string tag, Vector3 position,Quaternion rotation)
    {
        if (!poolDictionary.ContainsKey(tag))
        {
            Debug.LogWarning("Pool with tag " + tag + " doesn't exist! ");
            return null;
        }
        GameObject objectToSpawn = null;
        // Each checked object is moved to the back of the queue, so the next search starts after
        // the last object handed out. If all are active, null is returned and the pool does not
        // grow.
        for (int i=0;i<poolDictionary[tag].Count;i++)
        {
            objectToSpawn = poolDictionary[tag].Dequeue();
            poolDictionary[tag].Enqueue(objectToSpawn);
            if (!objectToSpawn.activeSelf)
            {
                objectToSpawn.SetActive(true);
                objectToSpawn.transform.position = position;
                objectToSpawn.transform.rotation = rotation;
                return objectToSpawn;
            }
        }
        return null;
    }
}
