/*
 * Gives every creep that touches this object's trigger the maximum slow.
 */
using UnityEngine;

public class GiantSpider : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	// triggereed when a creep hits me
	void OnTriggerStay( Collider other)
	{
		// Reruns the entry logic each physics step the creep stays inside.
		OnTriggerEnter( other);
	}
	
	void OnTriggerEnter( Collider other)
	{
		Creep oCreep = other.GetComponent< Creep>();

		if( oCreep)
		{
			oCreep.SetMaxSlow();
		}
	}	
}
