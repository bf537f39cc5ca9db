using UnityEngine;

/// <summary>
/// Empty behaviour; it has no state or logic.
/// </summary>
public class MenuBar : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
