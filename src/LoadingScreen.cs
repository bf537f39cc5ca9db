/*
 * Loads GlobalData._sceneToLoad asynchronously, shows its progress on the bar, and destroys itself
 * when done.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	private AsyncOperation op;
	public tk2dUIProgressBar progressBar;
	
	void Start()
	{
		op = Application.LoadLevelAsync(GlobalData._sceneToLoad);
	}
	
	void Update()
	{
		progressBar.Value = op.progress;
		
		if(op.isDone)
		{
			DestroyObject(gameObject);
		}
	}
}
