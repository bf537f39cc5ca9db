// Stand-in for 2D Toolkit's tk2dUIProgressBar: the value only, nothing drawn.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value;
}
