using UnityEngine;

public class GiantUFO : MonoBehaviour
{
	public AudioSource	mySoundLoop;
	
	void Start()
	{
		// Plays only if sound effects were enabled when it spawned.
		if( SoundManager.IsSFXEnabled())
		{
			// plays the audio loop
			mySoundLoop.Play();
		}
	}
	
	void Update()
	{
	}
	
	// triggereed when a creep hits me
	void OnTriggerStay( Collider other)
	{
		// Damage is applied every physics step while a creep overlaps.
		OnTriggerEnter( other);
	}
	
	void OnTriggerEnter( Collider other)
	{
		Creep oCreep = other.GetComponent< Creep>();

		if( oCreep)
		{
			oCreep.ApplyUFODamage();
		}
	}	
}
