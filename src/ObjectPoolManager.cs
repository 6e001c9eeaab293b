using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of inactive copies of a prefab, each kept under its own name. The manager outlives scene
/// loads, so a pool made once serves every round of the balloon game.
/// </summary>
public class ObjectPoolManager : UnitySingleton<ObjectPoolManager>
{
    private class Pool
    {
        public GameObject prefab;
        public int maxCount;
        public Stack<GameObject> objects = new Stack<GameObject>();
    }

    private Dictionary<string, Pool> poolDic = new Dictionary<string, Pool>();

    /// <summary>
    /// Fills a pool with initCount inactive copies of prefab; it keeps at most maxCount.
    /// </summary>
    public void CreatePool(string name, int initCount, int maxCount, GameObject prefab)
    {
        if (poolDic.ContainsKey(name))
        {
            return;
        }
        var pool = new Pool { prefab = prefab, maxCount = maxCount };
        poolDic.Add(name, pool);
        for (int i = 0; i < initCount; i++)
        {
            pool.objects.Push(Keep(name, Instantiate(prefab)));
        }
    }

    /// <summary>
    /// The object last returned to the pool, active again, or a new copy when the pool is empty.
    /// </summary>
    public GameObject Get(string name)
    {
        Pool pool = poolDic[name];
        GameObject go = pool.objects.Count > 0 ? pool.objects.Pop() : Keep(name, Instantiate(pool.prefab));
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Puts the object back, inactive, under the manager; beyond maxCount it is destroyed.
    /// </summary>
    public void Release(string name, GameObject go)
    {
        Pool pool = poolDic[name];
        if (pool.objects.Count >= pool.maxCount)
        {
            Destroy(go);
            return;
        }
        pool.objects.Push(Keep(name, go));
    }

    private GameObject Keep(string name, GameObject go)
    {
        go.name = name;
        go.SetActive(false);
        go.transform.SetParent(transform);
        return go;
    }
}
