using System.Collections.Generic;
using UnityEngine;

// Pools of objects by key (one ObjectPool each). A key's prefab is added with AddLoadedPrefabToPool, else it is loaded
// from Resources "Pool/<key>" the first time the key is asked for. Taken objects get the message PoolOnStart,
// given-back objects PoolOnDestroy.
public class PoolManager : Singleton<PoolManager>
{
	Dictionary<string, ObjectPool> m_Pools = new Dictionary<string, ObjectPool>();

	// Makes the pool of i_Key from i_Prefab with i_AmountToBuffer objects made in advance (nothing if the key has one)
	public void AddLoadedPrefabToPool(GameObject i_Prefab, string i_Key, ObjectPool.OnLoadComplete i_OnLoadComplete, int i_AmountToBuffer)
	{
		if (!m_Pools.ContainsKey(i_Key))
		{
			ObjectPool pool = new ObjectPool(i_AmountToBuffer, i_OnLoadComplete);
			pool.SetName(i_Key);
			pool.m_Container.SetParent(transform, false);
			pool.m_Prefab = i_Prefab;
			m_Pools.Add(i_Key, pool);

			for (int i = 0; i < i_AmountToBuffer; i++)
			{
				// Buffered objects go straight to the free list, inactive, and get neither
				// PoolOnStart nor PoolOnDestroy.
				PutInPool(pool, Instantiate(i_Prefab));
			}
		}
		// Runs even when the key already had a pool, whose prefab and buffer are then left as they
		// were.
		if (i_OnLoadComplete != null)
		{
			i_OnLoadComplete(i_Key);
		}
	}

	// A free object of the pool; when there is none, a new one, or null if i_OnlyPooled
	public GameObject GetObjectForType(string i_Key, bool i_OnlyPooled)
	{
		if (!m_Pools.ContainsKey(i_Key))
		{
			// A key never added is loaded here with no buffer, so the first call finds no free
			// object.
			AddLoadedPrefabToPool(Resources.Load<GameObject>("Pool/" + i_Key), i_Key, null, 0);
		}
		ObjectPool pool = m_Pools[i_Key];

		GameObject obj;
		if (pool.m_FreePooledObjects.Count > 0)
		{
			obj = pool.m_FreePooledObjects.First.Value;
			// Taken from the front while given-back objects join the back, so the longest-idle
			// object is reused first.
			pool.m_FreePooledObjects.RemoveFirst();
			obj.SetActive(true);
		}
		else if (i_OnlyPooled)
		{
			return null;
		}
		else
		{
			// A new object stays unparented until it is given back.
			obj = Instantiate(pool.m_Prefab);
		}

		pool.m_UsePooledObjects.AddLast(obj);
		obj.SendMessage("PoolOnStart");
		return obj;
	}

	public GameObject GetObjectForType(string i_Key, Vector3 i_Position, Quaternion i_Rotation, bool i_OnlyPooled)
	{
		GameObject obj = GetObjectForType(i_Key, i_OnlyPooled);
		if (obj != null)
		{
			obj.transform.position = i_Position;
			obj.transform.rotation = i_Rotation;
		}
		return obj;
	}

	// Gives a taken object back to its pool
	public void PoolObject(GameObject i_Object)
	{
		foreach (ObjectPool pool in m_Pools.Values)
		{
			// An object this manager did not hand out, or has already taken back, is left alone
			// and gets no message.
			if (pool.m_UsePooledObjects.Remove(i_Object))
			{
				i_Object.SendMessage("PoolOnDestroy");
				PutInPool(pool, i_Object);
				return;
			}
		}
	}

	// The objects taken from the pool of i_Key, oldest first (null if the key has no pool)
	public GameObject[] GetUsePoolObject(string i_Key)
	{
		ObjectPool pool;
		if (!m_Pools.TryGetValue(i_Key, out pool))
		{
			return null;
		}
		GameObject[] objects = new GameObject[pool.m_UsePooledObjects.Count];
		pool.m_UsePooledObjects.CopyTo(objects, 0);
		return objects;
	}

	// The oldest object taken from the pool of i_Key, or null
	public GameObject GetUsePoolFirstObject(string i_Key)
	{
		ObjectPool pool;
		if (!m_Pools.TryGetValue(i_Key, out pool) || pool.m_UsePooledObjects.Count == 0)
		{
			return null;
		}
		return pool.m_UsePooledObjects.First.Value;
	}

	void PutInPool(ObjectPool i_Pool, GameObject i_Object)
	{
		i_Object.SetActive(false);
		i_Object.transform.SetParent(i_Pool.m_Container, false);
		i_Pool.m_FreePooledObjects.AddLast(i_Object);
	}
}
