// Stand-in for NGUI's UISlicedSprite (the asset's own file is not in this project): its sprite type.
using UnityEngine;

public class UISlicedSprite : MonoBehaviour
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public virtual Type type { get { return Type.Sliced; } }
}
