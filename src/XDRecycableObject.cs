/*
 * Lets an object return itself to whatever pool registered a callback; RecycleMe does nothing
 * until SetRecycleCallback is called.
 */
using UnityEngine;

public class XDRecycableObject : MonoBehaviour 
{
    public delegate void RecycleCallback(GameObject go);

    private RecycleCallback _recycle_callback;

    public void SetRecycleCallback(RecycleCallback callback)
    {
        _recycle_callback = callback;
    }

    public void RecycleMe()
    {
        if(_recycle_callback != null)
        {
            _recycle_callback(this.gameObject);
        }
    }

}
