/*
 * Keeps a stack of inactive instances of _object_prefab under this object, handing one out on
 * request and taking it back when recycled. Awake fills the pool with _startup_count instances.
 * GetGameObject pops one, growing the pool by _extend_by when it is empty, and activates it at the
 * given position. Instances carrying XDRecycableObject are wired so that RecycleMe pushes them
 * back through RecycleGameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XDGameObjectPool : MonoBehaviour 
{

    //GameObject to actually create
    public GameObject _object_prefab;

    //collection of available objects
    private Stack<GameObject> _available_objects;

    //Some pool settings
    public int _startup_count = 1;
    public int _extend_by = 10;

	/// <summary>
	/// Builds the pool once, when the component wakes.
	/// </summary>
	void Awake()
	{
		CreatePool(_startup_count);
	}

    public void CreatePool(int size)
    {
        // Each call starts a fresh, empty stack before adding size new instances.
        _available_objects = new Stack<GameObject>(_startup_count);

        for (int i = 0; i < size; ++i)
        {
            GameObject object_to_make = Instantiate(_object_prefab, Vector3.zero, Quaternion.identity) as GameObject;

            XDRecycableObject recycable_object = object_to_make.GetComponent<XDRecycableObject>();

            if(recycable_object != null)
            {
                recycable_object.SetRecycleCallback(RecycleGameObject);
            }

            object_to_make.SetActive(false);

            object_to_make.transform.parent = transform;

            _available_objects.Push(object_to_make);
        }
    }

    //fetch a game object from the pool
    public GameObject GetGameObject(Vector3 position)
    {
        Debug.Log("Getting object");
        
        // When the stack is empty this adds _extend_by new instances, for example 10, so after
        // this Pop the next nine calls need no instantiation.
        if(_available_objects.Count <= 0)
        {
            //create more objects, GROW!
            for(int i = 0; i < _extend_by; i++)
            {
                GameObject object_to_make = Instantiate(_object_prefab, Vector3.zero, Quaternion.identity) as GameObject;

                XDRecycableObject recycable_object = object_to_make.GetComponent<XDRecycableObject>();

                if (recycable_object != null)
                {
                    recycable_object.SetRecycleCallback(RecycleGameObject);
                }

                object_to_make.SetActive(false);

                object_to_make.transform.parent = transform;

                _available_objects.Push(object_to_make);
            }
        }

        GameObject temp_object = _available_objects.Pop();

        temp_object.SetActive(true);
        temp_object.transform.position = position;

        return temp_object;
    }

    /// <summary>
    /// Deactivates the object and pushes it back; its position stays as it was until GetGameObject
    /// sets it again.
    /// </summary>
    public void RecycleGameObject(GameObject obj)
    {
        obj.SetActive(false);
        _available_objects.Push(obj);
    }


}
