/*
 * Lazily created singleton clock that survives scene loads and measures frame time from
 * realtimeSinceStartup, so Time.timeScale does not affect it, then scales that time by its own
 * timeScale.
 */
using UnityEngine;

public class Time2 : MonoBehaviour
{
	private static Time2 _instance;

	private float _lastTimeStamp;
	private float _currentTimeStamp;
	private float _deltaTime;
	
	public float _timeScale;

	void Start()
	{
		 _lastTimeStamp = Time.realtimeSinceStartup;
		 _currentTimeStamp = Time.realtimeSinceStartup;
		 _deltaTime = 0;
	}

	void Update()
	{
		_lastTimeStamp = _currentTimeStamp;
		_currentTimeStamp = Time.realtimeSinceStartup;
		// Capped at 1/30 second, so a 0.1 second hitch reports about 0.033.
		_deltaTime = Mathf.Min( _currentTimeStamp - _lastTimeStamp, 1/30f );
	}

	private static void Init()
	{
		_instance._timeScale = 1;
	}

	public static Time2 instance
	{
		get 
		{
			if (_instance == null) 
			{
				_instance = new GameObject( "_Time2").AddComponent<Time2>();
				DontDestroyOnLoad( _instance );
				// Only objects made here start with timeScale 1.
				Init();
			}
			return _instance;

		}
	}

	public static float deltaTime
	{
		get 
		{
			return instance._deltaTime * instance._timeScale;
		}
	}
	public static float timeScale
	{
		get 
		{
			return instance._timeScale;
		}
		set
		{
			instance._timeScale = value;
		}
	}
}
