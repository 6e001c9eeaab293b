/*
 * Keeps a reusable set of copies of one prefab, chosen at random from itemObjs when Start runs, so
 * callers can take an inactive copy instead of instantiating a new one. GetPooledObject scans
 * round-robin from currentIndex for an inactive copy. When every copy is active, it grows the pool
 * unless lockPoolSize is set, in which case it returns null.
 */
using DG.Tweening;
using UnityEngine;

public class ItemsPool : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it refers to whichever pool woke last.
	/// </summary>
	public static ItemsPool itemsPoolInstance;

	public GameObject[] itemObjs;

	public int pooledAmount = 5;
	public bool lockPoolSize = false;

	private System.Collections.Generic.List<GameObject> pooledObjects;

	private int currentIndex = 0;
	/// <summary>
	/// Index into itemObjs picked once in Start; every copy, including those added later, uses this
	/// prefab.
	/// </summary>
	private int itemType;

	void Awake()
	{
		itemsPoolInstance = this;
	}

	void Start()
	{
		pooledObjects = new System.Collections.Generic.List<GameObject>();

		itemType = Random.Range(0, itemObjs.Length);

		for (int i = 0; i < pooledAmount; i++)
		{
			GameObject item = Instantiate(itemObjs[itemType]);

			item.SetActive(false);
			pooledObjects.Add(item);

		}
	}

	void Update()
	{

	}

	public GameObject GetPooledObject()
	{
		for (int i = 0; i < pooledObjects.Count; i++)
		{
			// Starts the scan just past the last copy handed out: with 5 copies and currentIndex
			// 3, it checks 3, 4, 0, 1, 2.
			int index = (currentIndex + i) % pooledObjects.Count;
			if (!pooledObjects[index].activeInHierarchy)
			{
				currentIndex = (index + 1) % pooledObjects.Count;
				return pooledObjects[index];
			}
		}

		if (!lockPoolSize)
		{
			GameObject item = Instantiate(itemObjs[itemType]);
			pooledObjects.Add(item);
			return item;
		}
		return null;
	}

	public void DestroyByPos(GameObject go)
	{
		go.SetActive(false);
	}

	/// <summary>
	/// Only objects held by the pool are removed and destroyed; any other object is left untouched.
	/// </summary>
	public void DestroyItem(GameObject go)
	{
		if (pooledObjects.Contains(go))
		{
			pooledObjects.Remove(go);
			Destroy(go);
		}
	}

}
