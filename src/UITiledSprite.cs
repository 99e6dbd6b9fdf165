using UnityEngine;

/// <summary>
/// Tiled sprite.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
    /// <summary>
    /// Reports Tiled on every read, whatever the base class would return.
    /// </summary>
    override public Type type { get { return Type.Tiled; } }
}
