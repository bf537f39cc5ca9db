using UnityEngine;

/// <summary>
/// Bar over a creep: its fill sprite is scaled in x to the health left. Hidden until shown, and
/// hidden again a while after the last Show(false).
/// </summary>
public class HealthBar : MonoBehaviour
{
	public tk2dSprite barSprite;
	public float secondsShown = 2.0f;
	
	private float secondsLeftShown;
	private bool stayShown;
	
	public void SetPercent(float percent)
	{
		barSprite.scale = new Vector3(percent, 1, 1);
	}
	
	public void Show(bool alwaysShown)
	{
		stayShown = alwaysShown;
		secondsLeftShown = secondsShown;
		gameObject.SetActiveRecursively(true);
	}
	
	void Update()
	{
		if (stayShown)
		{
			return;
		}
		
		secondsLeftShown -= Time2.deltaTime;
		if (secondsLeftShown <= 0)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
