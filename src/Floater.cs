/*
 * Animates a floating label. It rises upDist over upTime from a recorded starting height, then
 * holds there while the coin sprite, backing sprite and both text colors fade out over fadeTime.
 * At the end it goes back to its pool, or is destroyed if it has none. For pooled use, PoolGet
 * resets alpha and the timer, and PoolPostInit must run after the object is positioned, because it
 * captures startingY.
 */
using UnityEngine;

public class Floater : MonoBehaviour {
    
    public tk2dSprite myCoinSprite;
    public tk2dSprite myTextBackingSprite;
    public tk2dTextMesh myText;
    public float upDist;
    public float upTime;
    public float fadeTime;
    private float startingY;
    private float timeAlive;
    public GameObjectPool myPool;

	void Start ()
	{
	    // Not spawned from a pool, so reset alpha and take the starting height here; pooled
	    // instances get PoolGet from the pool and PoolPostInit from their caller instead.
	    if (myPool == null)
	    {
	        PoolGet(null);
	        PoolPostInit();
	    }
	}
	
    void PoolGet(GameObjectPool owningPool)
    {
        myPool = owningPool;
        timeAlive = 0;
        var color = myCoinSprite.color;
        color.a = 1;
        myCoinSprite.color = color;
        color = myTextBackingSprite.color;
        color.a = 1;
        myTextBackingSprite.color = color;
        color = myText.color;
        color.a = 1;
        myText.color = color;
        color = myText.color2;
        color.a = 1;
        myText.color2 = color;
    }

    void PoolPostInit()
    {
        startingY = transform.position.y;
    }

    // Update is called once per frame
    void Update ()
    {
        timeAlive += Time.deltaTime;

        if (timeAlive < upTime)
        {
            // With upTime 0.5 and timeAlive 0.25, prog is 0.5, so y sits halfway up at startingY +
            // 0.5 * upDist.
            float prog = timeAlive/upTime;
            Vector3 pos = transform.position;
            pos.y = startingY + prog*upDist;
            transform.position = pos;
        }
        else
        {
            Vector3 pos = transform.position;
            pos.y = startingY + upDist;
            transform.position = pos;

            // With upTime 0.5 and fadeTime 1, timeAlive 1.0 gives alpha 0.5; at 1.5, alpha reaches
            // 0 and the object is released.
            float alpha = 1 - (timeAlive - upTime)/fadeTime;
            if (alpha <= 0)
            {
                if (myPool)
                {
                    myPool.Put(gameObject);
                }
                else
                {
                    Object.DestroyObject(gameObject);
                }
            }
            else
            {
                var color = myCoinSprite.color;
                color.a = alpha;
                myCoinSprite.color = color;
                color = myTextBackingSprite.color;
                color.a = alpha;
                myTextBackingSprite.color = color;
                color = myText.color;
                color.a = alpha;
                myText.color = color;
                color = myText.color2;
                color.a = alpha;
                myText.color2 = color;
                // Commit makes the text mesh pick up the new colors.
                myText.Commit();
            }
        }
    }
}
