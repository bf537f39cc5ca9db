// Stand-in for 2D Toolkit sprites (tk2dBaseSprite, tk2dSprite, tk2dSpriteCollectionData): data only, nothing drawn.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string[] spriteNames = new string[0];	// a sprite's id is its index here
	public Vector3 spriteSize = Vector3.one;		// local size of every sprite in the collection

	public int GetSpriteIdByName(string name)
	{
		return System.Array.IndexOf(spriteNames, name);
	}
}

public class tk2dSpriteCollectionSize
{
	public static tk2dSpriteCollectionSize Explicit(float orthoSize, float targetHeight)
	{
		return new tk2dSpriteCollectionSize();
	}
}

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public int GetSpriteIdByName(string name)
	{
		return Collection ? Collection.GetSpriteIdByName(name) : -1;
	}

	public Bounds GetUntrimmedBounds()
	{
		Vector3 s = Collection ? Collection.spriteSize : Vector3.zero;
		return new Bounds(Vector3.zero, new Vector3(s.x * scale.x, s.y * scale.y, s.z * scale.z));
	}

	public bool SetSprite(string name)
	{
		int id = GetSpriteIdByName(name);
		if (id < 0) {
			Debug.LogError("SetSprite - Sprite not found in collection: " + name);
			return false;
		}
		spriteId = id;
		return true;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
	// Makes a one-sprite collection for the texture and a sprite showing it.
	public static GameObject CreateFromTexture(Texture2D texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
	{
		tk2dSpriteCollectionData data = new GameObject("SpriteFromTexture").AddComponent<tk2dSpriteCollectionData>();
		data.spriteNames = new string[] { "Unnamed" };
		GameObject go = new GameObject("Sprite");
		go.AddComponent<tk2dSprite>().Collection = data;
		return go;
	}
}
