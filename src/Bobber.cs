/*
 * Moves the object up and down around its starting local position along a sine wave, advancing the
 * phase by bobSpeed radians per second.
 */
using UnityEngine;

public class Bobber : MonoBehaviour
{
    public float bobSpeed;
    public float bobRange;
	public float bobCycleOffset = 0.0f;
    public Vector3 initialPosition;
    float theta;

    // Use this for initialization
    void Start()
    {
        initialPosition = transform.localPosition;
		theta = bobCycleOffset;
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 temp = initialPosition;
        // The offset is bobRange times sin(theta), so y stays within plus or minus bobRange of the
        // start.
        temp.y = initialPosition.y + Mathf.Sin(theta) * bobRange;

        transform.localPosition = temp;

        theta += Time.deltaTime * bobSpeed;
    }
}
