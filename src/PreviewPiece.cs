using UnityEngine;

/// <summary>
/// A pooled piece of a level preview (tile, doodad, road, bed, door): remembers its pool and goes
/// back to it when the level list is rebuilt.
/// </summary>
public class PreviewPiece : MonoBehaviour
{
	private GameObjectPool myPool;

	void PoolGet(GameObjectPool owningPool)
	{
		myPool = owningPool;
		// A bed mirrored for a left approach comes back mirrored, so each checkout starts unscaled.
		transform.localScale = Vector3.one;
	}

	void EverybodyBackInThePool()
	{
		if (myPool)
		{
			myPool.Put(gameObject);
		}
	}
}
