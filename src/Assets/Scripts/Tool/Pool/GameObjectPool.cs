/*
 * Reuses instances of one prefab. Borrow hands out and activates the first free instance, and
 * creates a new one only when every existing instance is out. Return deactivates an instance and
 * marks it free. _borrowedCount counts the instances that are out and decides when the list grows.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool 
{
	private class Poolable {		
		public GameObject obj;
		public bool borrowable;
	}
	private GameObject _prefab;
	private int _borrowedCount = 0;
	private List<Poolable> _poolables = new List<Poolable>();
	public GameObjectPool(string prefabPath)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabPath);
		if(prefab == null){
			Debug.LogError("Can't load prefab at:"+prefabPath);
		}
		_prefab = prefab;
	}
	public GameObjectPool(GameObject prefab)
	{
		_prefab = prefab;
	}
	
	public int BorrowedCount
	{
		get {return _borrowedCount;}
	}
	private Poolable CreateObject()
	{
		Poolable poolable = new Poolable();
		poolable.obj = (GameObject)Object.Instantiate(_prefab);
		poolable.borrowable = true;
		return poolable;
	}
	
	public GameObject Borrow()
	{
		// A new instance starts borrowable, so the loop below always finds one after the list
		// grows.
		if(_borrowedCount >= _poolables.Count){
			_poolables.Add(CreateObject());
		}
		
		foreach(Poolable poolable in _poolables){
			if(poolable.borrowable)
			{
				poolable.borrowable = false;
				++_borrowedCount;
				poolable.obj.SetActive(true);
				return poolable.obj;
			}
		}
		return null;
	}
	
	public void Return(GameObject obj)
	{
		foreach(Poolable poolable in _poolables){
			if(poolable.obj.Equals(obj))
			{
				poolable.obj.SetActive(false);
				poolable.borrowable = true;
				--_borrowedCount;
				return;
			}
		}
		// An object from another pool leaves the flags and the count unchanged.
		Debug.LogWarning("Returning object does not below the pool:"+obj.name);
	}
}
