using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps inactive copies of each prefab and hands them out in turn.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;

    Dictionary<GameObject, Queue<GameObject>> pools = new Dictionary<GameObject, Queue<GameObject>>();

    void Awake()
    {
        instance = this;
    }

    //A prefab that has a pool already keeps it.
    public void CreatePool(GameObject prefab, int count)
    {
        if (pools.ContainsKey(prefab))
        {
            return;
        }

        Queue<GameObject> pool = new Queue<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject copy = Instantiate(prefab);
            copy.SetActive(false);
            pool.Enqueue(copy);
        }
        pools.Add(prefab, pool);
    }

    //Takes the next copy in turn, places it and activates it.
    public void ReuseObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        Queue<GameObject> pool = pools[prefab];
        GameObject copy = pool.Dequeue();
        pool.Enqueue(copy);

        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.SetActive(true);

        PoolObject poolObject = copy.GetComponent<PoolObject>();
        if (poolObject != null)
        {
            poolObject.OnObjectReuse();
        }
    }
}
