/*
 * Keeps a queue of inactive instances of one prefab, optionally under a parent object. Get reuses
 * a queued instance or creates a new one, and broadcasts PoolGet with this pool; Put reparents,
 * queues and deactivates an instance. The queue is filled by PoolManagerPostInit, called by an
 * owner or by Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool : MonoBehaviour
{
	public int startingPoolSize;
	public GameObject gameObjectPrefab;
	
	public GameObject parentGameObject;
	
	public Queue<GameObject> gameObjects;
	
	public void PoolManagerPostInit()
	{
		gameObjects = new Queue<GameObject>(startingPoolSize);
		for(int i = 0; i < startingPoolSize; ++i)
		{
			GameObject tempObj = (GameObject)Instantiate(gameObjectPrefab);
			if(parentGameObject)
			{
				tempObj.transform.parent = parentGameObject.transform;
			}
			gameObjects.Enqueue(tempObj);
			tempObj.SetActiveRecursively(false);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Skips filling when PoolManagerPostInit has already run, so the pool isn't filled twice.
		if(gameObjects == null)
		{
			PoolManagerPostInit();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public GameObject Get()
	{
		if(gameObjects.Count > 0)
		{
			GameObject workingObj = gameObjects.Dequeue();
			// A destroyed object compares equal to null in Unity, so it is dropped and the next
			// one is tried.
			if(workingObj == null)
			{
				// Destroyed while queued: skip it and hand out the next one or a fresh instance.
				Debug.Log("WHAT THE FUCK");
				return Get();
			}
			workingObj.SetActiveRecursively(true);
			workingObj.BroadcastMessage("PoolGet", this);
			return workingObj;
		}
		else
		{
			GameObject tempObj = (GameObject)Instantiate(gameObjectPrefab);
			tempObj.BroadcastMessage("PoolGet", this);
			if(parentGameObject)
			{
				tempObj.transform.parent = parentGameObject.transform;
			}
			return tempObj;
		}
	}
	
	public void Put(GameObject returningObj)
	{
		if(parentGameObject)
		{
			returningObj.transform.parent = parentGameObject.transform;
		}
		gameObjects.Enqueue(returningObj);
		returningObj.SetActiveRecursively(false);
	}
}
