/*
 * Keeps inactive, parented instances of a set of prefabs and hands out a random one on request.
 * Awake fills the pool with _individual_spawn_count copies of every prefab, and when the pool runs
 * dry one more copy of each is added. Recycling deactivates the object, returns it to the list and
 * then notifies the optional callback. Instances carrying XDRecycableObject get RecycleGameObject
 * registered on them.
 */
using UnityEngine;
using System.Collections.Generic;

public class XDVaryingGameObjectPool : MonoBehaviour
{
	public List<GameObject> _object_list = new List<GameObject>();
	
	public int _individual_spawn_count = 1;
	
	private List<GameObject> _available_objects;
	
	
	public delegate void RecycleCallback(GameObject obj);
	
	private RecycleCallback _recycle_callback;
	
	void Awake()
	{
		CreatePool();
	}
	
	public void SetRecycleCallback( RecycleCallback callback )
	{
		_recycle_callback = callback;
	}
	
	public void CreatePool()
	{
		// Capacity is only a starting size; the list grows to copies times prefabs, so 3 copies of
		// 4 prefabs gives 12.
		_available_objects = new List<GameObject>(_object_list.Count);
		for(int i=0;i<_individual_spawn_count; ++i)
		{
			for(int j=0; j<_object_list.Count; ++j)
			{
				GameObject obj = Instantiate( _object_list[j] , _object_list[j].transform.position , Quaternion.identity ) as GameObject;
				XDRecycableObject rec = obj.GetComponent<XDRecycableObject>();
				if( rec != null )
				{
					rec.SetRecycleCallback( RecycleGameObject );
				}
				
				obj.SetActive( false );
				
				obj.transform.parent = this.transform;
				
				_available_objects.Add( obj );
			}
		}
	}
	
	
	private void PoolExtra()
	{
		for(int j=0; j<_object_list.Count; ++j)
		{
			GameObject obj = Instantiate( _object_list[j] , _object_list[j].transform.position , Quaternion.identity ) as GameObject;
			XDRecycableObject rec = obj.GetComponent<XDRecycableObject>();
			if( rec != null )
			{
				rec.SetRecycleCallback( RecycleGameObject );
			}
			
			obj.SetActive( false );
			
			obj.transform.parent = this.transform;
			
			_available_objects.Add( obj );
		}
	}
	
	
	public GameObject GetGameObject(Vector3 position)
	{
		if(_available_objects.Count <= 0)
		{
			PoolExtra();
		}
		
		// Random.Range with ints excludes the upper bound, so any index from 0 to Count-1 can be
		// picked; removing it marks the object as in use.
		int index = Random.Range( 0 , _available_objects.Count );
		GameObject obj = _available_objects[index];
		_available_objects.RemoveAt( index );
		
		obj.SetActive( true );
		obj.transform.position = position;
		
		return obj;
	}
	
	public GameObject GetGameObject()
	{
		if(_available_objects.Count <= 0)
		{
			PoolExtra();
		}
		
		int index = Random.Range( 0 , _available_objects.Count );
		GameObject obj = _available_objects[index];
		_available_objects.RemoveAt( index );
		
		obj.SetActive( true );
		
		return obj;
	}
	
	public void RecycleGameObject(GameObject obj)
	{
		obj.SetActive( false );
		_available_objects.Add( obj );
		
		if( _recycle_callback != null )
		{
			_recycle_callback( obj );
		}
	}
}
