// Stand-in for 2D Toolkit's tk2dTextMesh: keeps the text; a committed change is printed as the shown text.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;
	[System.NonSerialized] string shown;

	// Prints the text when it differs from the one last shown; an inactive text waits until it is shown.
	public void Commit()
	{
		if (!gameObject.activeInHierarchy || text == shown) return;
		shown = text;
		string path = name;
		for (Transform t = transform.parent; t != null; t = t.parent)
			path = t.name + "/" + path;
		Engine.Print("text " + path + ": " + text);
	}

	// tk2d commits a changed text by itself once a frame.
	void Update()
	{
		Commit();
	}
}
