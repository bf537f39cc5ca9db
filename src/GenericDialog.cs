using UnityEngine;

/// <summary>
/// Shown and hidden only through messages, since Show and Hide are private.
/// </summary>
public class GenericDialog : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void Show()
    {
        gameObject.SetActiveRecursively(true);
    }

    void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }
}
