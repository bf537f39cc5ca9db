/*
 * Scales the object uniformly to 1 plus sine times pulseRange, so a range of 0.1 swings between
 * 0.9 and 1.1.
 */
using UnityEngine;

public class Pulsate : MonoBehaviour
{
	public float pulseSpeed;
	public float pulseRange;
	
	private float currentTheta;
	
	void Start()
	{
		currentTheta = 0f;
	}

	void Update()
	{
		float scale = 1f + Mathf.Sin(currentTheta) * pulseRange;
		transform.localScale = new Vector3(scale, scale, scale);
		
		currentTheta += pulseSpeed * Time.deltaTime;
	}
}
