/*
 * Keeps static pools of prefab instances loaded from Resources, one pool per name in pooledNames,
 * with the matching list at the same index of pooledObjects. init creates the holder object once
 * and calls makePools, which clears everything and fills each pool with poolMax inactive copies
 * parented to the holder. make hands out pooled copies or instantiates new ones. killGameObject
 * returns objects to a pool that has room or destroys them. Names are normalised by stripping the
 * _POOL, (Clone) and _REPOOL markers so that pooled and fresh copies match the same entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour 
{	
	public static GameObject poolHolder;
	public static List<string> pooledNames;
	public static List<List<GameObject>> pooledObjects = new List<List<GameObject>>();
	/// <summary>
	/// Number of copies makePools creates per name, and the cap up to which killGameObject refills
	/// a pool.
	/// </summary>
	public static int poolMax = 3;
	/// <summary>
	/// When true, init, clearPools, makePools and make do no pooling, and inst returns an empty
	/// placeholder GameObject.
	/// </summary>
	public static bool disableMe = false;
	public static bool useCache = true;
	public static GameObject foop;
		
	// Use this for initialization
	void Start () 
	{
	}
		
	// Update is called once per frame
	void Update () 
	{
	}

	public static void init()
	{
		if (!disableMe)
		{
			if (poolHolder == null)
			{
				poolHolder = new GameObject();
				poolHolder.transform.localPosition = new Vector3(0, 0, 0);
				poolHolder.name = "OUTILS_1POOL_HOLDER";
				makePools();
			}
		}
		else
		{
			Debug.Log ("Pool Manager is disabled");
		}

	}
	public static void cleanup()
	{
		clearPools();
	}

	public static void clearPools()
	{
		if (!disableMe)
		{
			// Always removes index 0, so each inner list and then the outer list shrink until
			// empty; null entries are skipped for destruction but still removed.
			while(pooledObjects.Count > 0)
			{
				if (pooledObjects[0] != null)
				{
					while(pooledObjects[0].Count > 0)
					{
						if (pooledObjects[0][0] != null) 
						{
							GameObject.DestroyImmediate(pooledObjects[0][0]);
						}
						pooledObjects[0].RemoveAt(0);
					}
				}
				pooledObjects.RemoveAt(0);
			}
			// With no pools left, no name is pooled any more.
			pooledNames = null;
		}
	}

	public static void makePools()
	{
		if (!disableMe)
		{
			clearPools();
			if (useCache)
			{
				GameObject currentPoolObject;
				pooledNames = new List<string>()
				{
					"radarsphere",
					"groundfire"
				};
				
				for(int i = 0; i < pooledNames.Count; i++)
				{
					pooledObjects.Add(new List<GameObject>());
				}
				
				for(int indexName = 0; indexName < pooledNames.Count; indexName++)
				{
					for (int indexPoolIndex = 0; indexPoolIndex < poolMax; indexPoolIndex++)
					{
						pooledObjects[indexName].Add(currentPoolObject = inst(pooledNames[indexName]));
						currentPoolObject.transform.parent = poolHolder.transform;
						currentPoolObject.name = currentPoolObject.name.Replace("_POOL","").Replace("(Clone)","").Replace("_REPOOL", "");
						currentPoolObject.name = currentPoolObject.name + "_POOL";
						currentPoolObject.SetActive(false);
					}
				}
			}
		}
	}

	public static GameObject make(string inString)
	{
		if (!disableMe)
		{
			if (pooledNames == null || ((pooledNames.IndexOf(inString) > -1)))
			{
				if (useCache && pooledNames != null && pooledNames.Count > 0 && pooledObjects != null && pooledObjects.Count > 0) 
				{
					int indexName = pooledNames.IndexOf(inString);
					// Element 0 stays as a template: with three pooled copies, two calls take
					// element 1 out and later calls clone element 0, so the pool never empties.
					if (pooledObjects[indexName].Count > 0 && pooledObjects[indexName][0] != null)
					{
						GameObject _tempGO;
						if (pooledObjects[indexName].Count > 1)
						{
							_tempGO = pooledObjects[indexName][1];
							pooledObjects[indexName].Remove(_tempGO);
						}
						else
						{	
							GameObject cachedPooledObject = pooledObjects[indexName][0].gameObject;
							_tempGO = (GameObject)GameObject.Instantiate(cachedPooledObject);
						}
						_tempGO.name = _tempGO.name.Replace("_POOL","").Replace("(Clone)","").Replace("_REPOOL", "");
						_tempGO.SetActive(true);
						_tempGO.transform.parent = null;
						return _tempGO;
					}
					return inst(inString);
				}
			}
			return inst(inString);
		}
		return inst("null");
	}

	public static GameObject inst(string inString)
	{
		if (!disableMe)
		{
			return (GameObject)Instantiate(Resources.Load(inString, typeof(GameObject)));
		}
		
		GameObject noObj = new GameObject("PoolManager is Disabled");
		return noObj;
	}

	public static void killGameObject(GameObject inObj, bool childrenOnly = false)
	{
		if (inObj != null)
		{
			// Only the children go back to their pools or are destroyed; the object itself stays.
			if (childrenOnly)
			{
				// Walks backwards because each child is reparented or destroyed, which shifts the
				// indices of the children after it.
				for (int i = inObj.transform.childCount - 1; i >= 0; i--)
					killGameObject(inObj.transform.GetChild(i).gameObject);
				return;
			}
			// For example, radarsphere(Clone)_REPOOL becomes radarsphere.
			string currentName = inObj.name.Replace("_POOL","").Replace("(Clone)","").Replace("_REPOOL", "");
			int indexOfObject = (pooledNames == null) ? -1 : pooledNames.IndexOf(currentName);
			if (indexOfObject > -1)
			{
				// An object already in its pool is left alone; otherwise it is pooled only while
				// the pool is below poolMax, and it is destroyed when the pool is full or its name
				// is not pooled.
				if (pooledObjects[indexOfObject].IndexOf(inObj) ==  -1)
				{
					int poolSize = pooledObjects[indexOfObject].Count;
					if (poolSize < poolMax)
					{
						pooledObjects[indexOfObject].Add(inObj);
						inObj.SetActive(false);
						inObj.transform.parent = poolHolder.transform;
						inObj.name = inObj.name + "_REPOOL";
						return;
					}
				}
				else
				{
					return;
				}
			}
			GameObject.DestroyImmediate(inObj);
			return;
		}
		else
		{
			Debug.Log("PoolManager::KillGameObject - passed a null object");
		}
	}
}
