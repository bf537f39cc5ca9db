/*
 * Downloads the image at imageUrl and turns it into a 2D Toolkit sprite placed at this object's
 * origin, then sends WebSpriteLoaded with the new sprite object to itself and every ancestor.
 */
using UnityEngine;
using System.Collections;

public class WebSprite2 : MonoBehaviour
{
	public string imageUrl;
    private Texture2D runtimeTexture;
    private tk2dBaseSprite spriteInstance;
    private tk2dSpriteCollectionData spriteCollectionInstance;
	
	void Start()
	{
		StartCoroutine(LoadNewImageFromWeb());
	}

	void Update()
	{
	
	}
	
    void DestroyData()
    {
        if (spriteInstance != null)
            Destroy(spriteInstance.gameObject);
        if (spriteCollectionInstance != null)
            Destroy(spriteCollectionInstance.gameObject);
    }

    IEnumerator LoadNewImageFromWeb()
    {
    	WWW www = new WWW(imageUrl);
    	yield return www;

        // A failed download leaves the old picture and sends no WebSpriteLoaded.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield break;
        }

        // Runs only after a successful download, removing any sprite and collection from an
        // earlier load before the new ones replace the references.
        DestroyData();
        
        runtimeTexture = www.texture;
		
        Rect region = new Rect(0, 0, runtimeTexture.width, runtimeTexture.height);
        // An anchor at half the width and height centres the sprite on its parent, for example
        // (64, 32) for a 128 by 64 picture.
        Vector2 anchor = new Vector2(region.width / 2, region.height / 2);
        tk2dSpriteCollectionSize size = tk2dSpriteCollectionSize.Explicit(1, runtimeTexture.height);
        GameObject go = tk2dSprite.CreateFromTexture(runtimeTexture, size, region, anchor);
        go.transform.parent = gameObject.transform;
		go.transform.localPosition = new Vector3(0f, 0f, 0f);
        go.name = "MySprite";
        spriteInstance = go.GetComponent<tk2dSprite>();
        spriteCollectionInstance = spriteInstance.Collection;
        spriteCollectionInstance.name = "MySpriteCollection";
        // Reparented here so the collection is destroyed with this object.
        spriteCollectionInstance.transform.parent = gameObject.transform;
		
		gameObject.SendMessageUpwards("WebSpriteLoaded", go, SendMessageOptions.DontRequireReceiver);
    }

}
