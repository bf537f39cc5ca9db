// Stand-in for 2D Toolkit's tk2dUIProgressBar: the value only, nothing drawn; its fill is printed in steps of a tenth.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value;
	[System.NonSerialized] int shown = -1;

	void Update()
	{
		int percent = (int)(Value * 10) * 10;	// in steps of a tenth
		if (percent == shown) return;
		shown = percent;
		Engine.Print("progress " + name + ": " + percent + "%");
	}
}
