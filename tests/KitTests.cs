using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The kit's components (K jobs), each on a small host setup such as a scene would hold.</summary>
public class KitTests
{
	public KitTests()
	{
		Engine.Reset();
		Random.seed = 7;
	}

	static void Play(float seconds)
	{
		for (int i = 0; i < (int)System.Math.Round(seconds * 60); i++) Engine.Frame(1 / 60f);
	}

	static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		prefab.AddComponent<XDRecycableObject>();
		return prefab;
	}

	[Fact]
	public void VaryingPoolHandsOutACopyAndTakesItBackThroughRecycleMe()
	{
		GameObject host = new GameObject("Pool");
		host.SetActive(false);
		XDVaryingGameObjectPool pool = host.AddComponent<XDVaryingGameObjectPool>();
		pool._object_list.Add(Prefab("Rock"));
		pool._object_list.Add(Prefab("Tree"));
		host.SetActive(true);
		List<GameObject> recycled = new List<GameObject>();
		pool.SetRecycleCallback(recycled.Add);

		GameObject copy = pool.GetGameObject(new Vector3(3, 4, 0));
		Assert.True(copy.activeSelf);
		Assert.EndsWith("(Clone)", copy.name);
		Assert.Equal(3, copy.transform.position.x);
		Assert.Same(host.transform, copy.transform.parent);

		copy.GetComponent<XDRecycableObject>().RecycleMe();
		Assert.False(copy.activeSelf);
		Assert.Equal(new[] { copy }, recycled);
		// Emptied, it grows by one copy of each prefab.
		HashSet<GameObject> handed = new HashSet<GameObject>();
		for (int i = 0; i < 3; i++) handed.Add(pool.GetGameObject(Vector3.zero));
		Assert.Equal(3, handed.Count);
	}
}
