/*
 * At start, puts this object's particle renderer on the Ship sorting layer with the inspector
 * order; without a particle system it only logs.
 */
using UnityEngine;

public class XDSetSortLayer : MonoBehaviour
{
		
	public int _layer_num;
	
	void Start()
	{
		ParticleSystem part = this.gameObject.GetComponent<ParticleSystem>();
		if (part != null)
		{
			part.renderer.sortingLayerName = "Ship";
			part.renderer.sortingOrder = _layer_num;
		}
		else
		{
			Debug.Log( "You've tried attaching this script to a game object without a particle system you dummy!" );
		}
		
	}
		
	void Update()
	{
	}
}
