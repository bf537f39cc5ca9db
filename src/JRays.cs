/*
 * Pulses its sprite with a white tint whose alpha follows a sine wave. With bias 0.4, alpha swings
 * between 0.6 and 1 at fadeSpeed radians per second.
 */
using UnityEngine;

public class JRays : MonoBehaviour {

    public float fadeSpeed;
    public float bias;
    private tk2dSprite mySprite;
    private float fadeLevel;

    // Use this for initialization
    void Start()
    {
        mySprite = GetComponent<tk2dSprite>();
        fadeLevel = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        fadeLevel += fadeSpeed*Time.deltaTime;

        float alpha = (1f - bias) + bias*0.5f*(1f + Mathf.Sin(fadeLevel));
        mySprite.color = new Color(1f, 1f, 1f, alpha);
    }
}
