/*
 * A bed sprite that hops when Jump is called and shows its hit points on a text label. Update
 * integrates a simple vertical arc: speed starts at jumpSpeed 1.2 and loses gravity 4 per second.
 * A jump therefore rises about 0.18 units over 0.3 seconds, then falls and snaps back to
 * startingHeight.
 */
using UnityEngine;


public class FancyBed : MonoBehaviour
{
	public tk2dSprite mySprite;
	public tk2dTextMesh myHPText;
	
	public bool jumping;
	
	public float gravity;
	public float jumpSpeed;
	public float startingHeight;
	
	public float currentSpeed;
	
	private GameObject myNoSmokingSign;
	
	private GameManager gameManager;
	
	// Use this for initialization
	void Start ()
	{
		if( ! gameManager )
		{
			GameObject gameManagerGo = GameObject.Find("_Managers/GameManager");
			gameManager = gameManagerGo.GetComponent<GameManager>();
		}
		
		jumping = false;
		
		// Start overwrites any inspector values for these jump settings.
		startingHeight = transform.position.y;
		currentSpeed = 0;
		gravity = 4f;
		jumpSpeed = 1.2f;
		
		// The label's grandparent is moved to the scene root, so the label stops inheriting
		// transform changes from its former ancestors.
		myHPText.transform.parent.parent = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( jumping )
		{
			transform.Translate(0, currentSpeed * Time2.deltaTime, 0);
			
			// Once the bed drops below the ground height, it is clamped back to that height and
			// the jump ends. This avoids overshoot from the frame step.
			if( transform.position.y < startingHeight )
			{
				Vector3 v = transform.position;
				v.y = startingHeight;
				transform.position = v;
				
				jumping = false;
			}
			else
			{
				currentSpeed -= gravity * Time2.deltaTime;
			}
		}
	}
	
	public void Jump()
	{
		// Calls made while the bed is in the air are ignored, so jumps never stack.
		if( jumping )
			return;
		
		jumping = true;
		currentSpeed = jumpSpeed;
	}
	
	public void SetHealth(int newBedHP)
	{
		myHPText.text = "" + newBedHP;
		myHPText.Commit();
	}
	
	private void ShowNoSmoking()
	{
		// Any existing sign is destroyed first, so at most one sign is attached to the sprite.
		if( myNoSmokingSign )
		{
			GameObject.DestroyObject(myNoSmokingSign);
		}
		
		myNoSmokingSign = (GameObject)GameObject.Instantiate(gameManager.noSmokingPrefab);
		myNoSmokingSign.transform.parent = mySprite.transform;
		myNoSmokingSign.transform.localPosition = Vector3.zero;
		myNoSmokingSign.transform.Translate(0,0,-0.1f);
		myNoSmokingSign.transform.localScale = new Vector3(2,2,2);
	}
}
