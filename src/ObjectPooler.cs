/*
 * Pre-creates inactive copies of prefabs at startup and hands them out by pool name in round-robin
 * order. Awake builds one queue per configured Pool and sets the static Instance, so SpawnFromPool
 * works only after this Awake has run. A spawn takes the oldest object, places and activates it,
 * and then queues it again at the tail. With size N, the N+1st call therefore returns the first
 * object again, even if it is still in use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour

{
    [Serializable]

    public class Pool
    {
        public string name;
        public int size;
        public GameObject prefab;
        public Transform parentT;
    }

    public List<Pool> pools;
    public Dictionary<string, Queue<GameObject>> poolDictionary;
    public static ObjectPooler Instance { get; set; }

    private void Awake()
    {
        Instance = this;
        poolDictionary = new Dictionary<string, Queue<GameObject>>();

        foreach (Pool Pool in pools)
        {
            Queue<GameObject> objectPool = new Queue<GameObject>();

            for (int i = 0; i < Pool.size; i++)
            {
                GameObject obj = Instantiate(Pool.prefab);
                obj.SetActive(false);
                // Only the transform is parented. The object stays inactive until it is spawned.
                obj.transform.parent = Pool.parentT;
                objectPool.Enqueue(obj);

            }

            // Dictionary.Add throws on a second Pool with the same name.
            poolDictionary.Add(Pool.name, objectPool);
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }


    public GameObject SpawnFromPool(string name, Vector3 position, Quaternion rotation)
    {
        if (!poolDictionary.ContainsKey(name))
        {
            Debug.LogWarning(name + "Adında pool bulunamadı");
            // An unknown name logs a warning and returns null, so callers must handle null.
            return null;
        }
        // A pool of size 0 has an empty queue, and Dequeue throws InvalidOperationException.
        GameObject objectToSPawn = poolDictionary[name].Dequeue();

        objectToSPawn.transform.position = position;
        objectToSPawn.transform.rotation = rotation;
        objectToSPawn.SetActive(true);

        poolDictionary[name].Enqueue(objectToSPawn);

        return objectToSPawn;

    }
}
