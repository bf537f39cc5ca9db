using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out pooled instances by prefab, creating a pool of four the first time a prefab is asked
/// for.
/// </summary>
public class GameObjectPoolManager : MonoBehaviour
{
	public List<GameObjectPool> pools;
	
	void Awake()
	{
		pools = new List<GameObjectPool>();
	}
	
	public GameObject PoolGet(GameObject objectPrefab)
	{
		// Linear search by prefab reference, so each distinct prefab gets exactly one pool.
		for(int i = 0; i < pools.Count; ++i)
		{
			if(pools[i].gameObjectPrefab == objectPrefab)
			{
				return pools[i].Get();
			}
		}
		
		// no pool for this prefab yet, create one
		GameObject poolGO = new GameObject("Auto Pool (" + objectPrefab.name + ")");
		poolGO.transform.parent = transform;
		poolGO.transform.localPosition = Vector3.zero;
		GameObjectPool tempPool = poolGO.AddComponent<GameObjectPool>();
		tempPool.startingPoolSize = 4;
		tempPool.gameObjectPrefab = objectPrefab;
		tempPool.parentGameObject = poolGO;
		// The pool is filled here at once, so the following Get has objects ready even before the
		// pool's own Start runs.
		tempPool.PoolManagerPostInit();
		pools.Add(tempPool);
		return tempPool.Get();
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
