/*
 * Moves a slider thumb along x between zeroPoint.x and -zeroPoint.x in its parent's space, so the
 * track is centred on 0 and zeroPoint.x must be negative. Pixel positions from press, hold and
 * release are converted and clamped onto the track. The resulting fraction is sent to
 * objectToNotify.
 */
using UnityEngine;

public class SliderThumb : MonoBehaviour
{
	public GameObject objectToNotify;
	public string sliderNotificationFunctionName;
	public Vector3 zeroPoint;

	void Start()
	{
		zeroPoint = transform.localPosition;
	}

	void Update()
	{
	}

	void SetThumbPositionByPercentage(float newPosPercent)
	{
		// With zeroPoint.x -1, a fraction of 0.25 puts the thumb at -1 + 0.25 * 2 = -0.5.
		transform.localPosition = new Vector3(zeroPoint.x + (newPosPercent * (2*-zeroPoint.x)),
										   zeroPoint.y,
										   zeroPoint.z);
	}

	void SetThumbPos(Vector3 worldPos)
	{
		Vector3 localPos = transform.parent.InverseTransformPoint(worldPos);
		
		if( localPos.x < zeroPoint.x)
		{
			localPos.x = zeroPoint.x;
		}
		if( localPos.x > -zeroPoint.x)
		{
			localPos.x = -zeroPoint.x;
		}
		
		localPos.y = zeroPoint.y;
		localPos.z = zeroPoint.z;
		
		transform.localPosition = localPos;
		
		// This reverses SetThumbPositionByPercentage: with zeroPoint.x -1, localPos.x -0.5 gives
		// (-0.5 + 1) / 2 = 0.25.
		float sliderPosPercent = (localPos.x + -zeroPoint.x) / (2*-zeroPoint.x);
		if( objectToNotify)
		{
			objectToNotify.SendMessage(sliderNotificationFunctionName, sliderPosPercent);
		}
	}

	Vector3 ConvertPixelCoordsToWorldCoords(Vector3 pixelPos)
	{
		pixelPos.x -= Screen.width/2f;
		pixelPos.y -= Screen.height/2f;
		pixelPos.x /= (Screen.height/2f);
		pixelPos.y /= (Screen.height/2f);
		return( pixelPos);
	}

	/// <summary>
	/// The argument is a pixel position, which is converted before use.
	/// </summary>
	void OnThumbPress(Vector3 worldPos)
	{
		SetThumbPos( ConvertPixelCoordsToWorldCoords(worldPos));
	}

	public void OnThumbHold(Vector3 worldPos)
	{
		SetThumbPos( ConvertPixelCoordsToWorldCoords(worldPos));
	}

	void OnThumbRelease(Vector3 worldPos)
	{
		SetThumbPos( ConvertPixelCoordsToWorldCoords(worldPos));
	}
}
