/*
 * Plays an explosion that grows from half size to full size over scaleUpTime, then fades its
 * sprite's alpha to zero over fadeLastFrameSeconds. At that point it goes back to its pool if it
 * has one, or is destroyed if not. The rest of the prefab goes with it when topLevelObj is set.
 * PoolGet resets sound, alpha, scale and phase, so one object can be reused from a pool.
 */
using UnityEngine;

public class C1Explosion : MonoBehaviour
{
    public bool ignoreScale;
    public float scaleUpTime;
    public float fadeLastFrameSeconds;
    public GameObject topLevelObj;
    public AudioClip explosionSound;
    public float explosionVolume;

    private float currentScaleUpTime;
    private bool fading;
    private float currentFadeTime;
    [HideInInspector]
    public GameObjectPool myPool;
    private tk2dSprite mySprite;

    void Start()
    {
        // An explosion with no pool at Start sets itself up with a null pool, so it is destroyed
        // at the end instead of being returned.
        if (myPool == null)
        {
            PoolGet(null);
        }
    }

    void PoolGet(GameObjectPool owningPool)
    {
        myPool = owningPool;
        if (explosionSound != null)
        {
            SoundManager.PlayOneShot(explosionSound, explosionVolume, 1.0f, null, null, 0.12f);
        }
        mySprite = gameObject.GetComponent<tk2dSprite>();
        Color temp = mySprite.color;
        temp.a = 1;
        mySprite.color = temp;
        fading = false;
        currentScaleUpTime = 0;
        if (!ignoreScale)
        {
            transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// Sent down a creep that dies: a pooled one-shot riding on it goes back to its pool first.
    /// </summary>
    void PutOneShotAnims()
    {
        if (myPool != null)
        {
            myPool.Put(topLevelObj ? topLevelObj : gameObject);
        }
    }

    void Update()
    {
        if (fading)
        {
            currentFadeTime -= Time.deltaTime;
            if (currentFadeTime <= 0)
            {
                if (myPool != null)
                {
                    if (topLevelObj)
                    {
                        myPool.Put(topLevelObj);
                    }
                    else
                    {
                        myPool.Put(gameObject);
                    }
                }
                else
                {
                    if (topLevelObj)
                    {
                        DestroyObject(topLevelObj);
                    }
                    else
                    {
                        DestroyObject(gameObject);
                    }
                }
            }
            else
            {
                //fade alpha
                Color temp = mySprite.color;
                // Alpha falls linearly: with fadeLastFrameSeconds 0.3 and 0.15 seconds left, alpha
                // is 0.5.
                temp.a = currentFadeTime / fadeLastFrameSeconds;
                mySprite.color = temp;
            }
        }
        else
        {
            if (currentScaleUpTime > scaleUpTime)
            {
                fading = true;
                currentFadeTime = fadeLastFrameSeconds;
                // Capping the elapsed time at scaleUpTime makes this frame's scale exactly full
                // size before fading starts.
                currentScaleUpTime = scaleUpTime;
            }
            //scale up
            if (!ignoreScale)
            {
                // For example, with scaleUpTime 0.2 and 0.1 seconds elapsed, scale is 0.5 + 0.5 *
                // 0.5 = 0.75.
                float scale = 0.5f + (0.5f * (currentScaleUpTime / scaleUpTime));
                transform.localScale = new Vector3(scale, scale, scale);
            }
            currentScaleUpTime += Time.deltaTime;
        }
    }
}
