/*
 * Turns drag events on the level list into scrolling. Each screen pixel position is re-centred on
 * the screen and divided by half the screen height, so vertical positions run from -1 to 1, and
 * the result goes to the controller's SetScrollPos. The clamped per-frame speed kept in lastSpeed
 * becomes the fling speed on release, and a release near the start point is passed on as a tap.
 */
using UnityEngine;

public class LevelSelectScroller : MonoBehaviour 
{
	private MotherBrain_LevelSelect motherBrain;
	private Vector3 initialPos;
	public static bool isDragging;
	
	void Awake()
	{
		isDragging = false;
		
		GameObject motherBrainObj = GameObject.Find("_MotherBrain_LevelSelect");
		motherBrain = motherBrainObj.GetComponent<MotherBrain_LevelSelect>();
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
		
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	Vector3 ConvertPixelCoordsToWorldCoords(Vector3 pixelPos)
	{
		// For example, on a 1920 by 1080 screen the pixel (1500, 540) becomes (1.0, 0).
		pixelPos.x -= Screen.width / 2f;
		pixelPos.y -= Screen.height / 2f;
		pixelPos.x /= Screen.height / 2f;
		pixelPos.y /= Screen.height / 2f;
		
		return pixelPos;
	}
	
	float calcSpeedThisFrame(Vector3 worldCoords)
	{
		Vector3 currPos = motherBrain.levelSelectPreviewAnchor.transform.position;
		
		Vector3 newPos = motherBrain.GetNewUncappedPreviewAnchorPos(worldCoords);
		
		float speed = (newPos.x - currPos.x) / Time.deltaTime;
		
		
		// Clamping keeps one jerky frame from launching the list faster than 20 units per second
		// in either direction.
		speed = Mathf.Max(speed, -20);
		speed = Mathf.Min(speed, 20);
		
		// whenever the finger holds perfectly still, reset the speed to some reasonable average lastSpeed
		if (speed == 0)
		{
			// Only the first still frame reuses lastSpeed. From the second still frame in a row
			// the speed is 0, so holding still before release ends with no fling.
			if (motherBrain.zeroFrames == 0)
				speed = motherBrain.lastSpeed;

			motherBrain.zeroFrames++;
		}
		else
			motherBrain.zeroFrames = 0;
				
		return speed;
	}
	
	void OnDragStart(Vector3 worldPos)
	{
		isDragging = true;
		
		motherBrain.levelSelectPreviewScrollSpeed = 0;
		motherBrain.lastSpeed = 0;
		motherBrain.zeroFrames = 0;
		
		Vector3 eventCoords = ConvertPixelCoordsToWorldCoords(worldPos);
		initialPos = eventCoords;
		// The offset between the anchor and the finger is kept, so the list moves with the finger
		// instead of jumping its anchor under it.
		motherBrain.initialOffset = motherBrain.levelSelectPreviewAnchor.transform.position - eventCoords;
		
		motherBrain.SetScrollPos(eventCoords);
	}
	
	public void OnDrag(Vector3 worldPos)
	{
		motherBrain.levelSelectPreviewScrollSpeed = 0;
		Vector3 eventCoords = ConvertPixelCoordsToWorldCoords(worldPos);
		motherBrain.lastSpeed = calcSpeedThisFrame(eventCoords);
		motherBrain.SetScrollPos(eventCoords);
	}
	
	void OnDragEnd(Vector3 worldPos)
	{
		isDragging = false;
		
		motherBrain.levelSelectPreviewScrollSpeed = motherBrain.lastSpeed;
		Vector3 eventCoords = ConvertPixelCoordsToWorldCoords(worldPos);
		motherBrain.SetScrollPos(eventCoords);
		
		// Haven't moved much?  Then assume it was meant to be tapped, not slid
		float tapFudgeDistanceForSelectingLevel = 0.08f;
		// A release within 0.08 converted units of the press, which is 4% of the screen height, is
		// sent as OnTap to this object's components, and no receiver is required.
		if ((initialPos - eventCoords).magnitude <= tapFudgeDistanceForSelectingLevel)
			gameObject.SendMessage("OnTap", SendMessageOptions.DontRequireReceiver);
	}
}
