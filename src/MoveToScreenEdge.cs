/*
 * Pins the object to one camera edge, setting x to ±aspect or y to ±orthographicSize while keeping
 * its other coordinates. Only the first set flag applies, checked in the order right, left, top,
 * bottom.
 */
using UnityEngine;

public class MoveToScreenEdge : MonoBehaviour
{
	public Camera gameCamera;

	public bool leftEdge;
	public bool rightEdge;
	public bool topEdge;
	public bool bottomEdge;

    // Use this for initialization
    void Start()
    {
		if (gameCamera == null) 
		{
			gameCamera = Object.FindObjectOfType<Camera>();
		}

		// Running once in Start places the object before the first frame; Update then repeats the
		// move every frame.
		MoveIt();
    }

    // Update is called once per frame
    void Update()
    {
		MoveIt();
    }

	void MoveIt()
	{
		if (rightEdge) 
		{
			// Aspect times 1 equals the view's half-width when orthographicSize is 1; a 16:9
			// camera gives x ≈ 1.78.
			transform.position = new Vector3(gameCamera.aspect * 1f, transform.position.y, transform.position.z);		
		}
		else if (leftEdge) 
		{
			transform.position = new Vector3(-gameCamera.aspect * 1f, transform.position.y, transform.position.z);
		}
		else if (topEdge) 
		{
			transform.position = new Vector3(transform.position.x, gameCamera.orthographicSize, transform.position.z);
		}
		else if (bottomEdge) 
		{
			transform.position = new Vector3(transform.position.x, -gameCamera.orthographicSize, transform.position.z);
		}
	}
}
