/*
 * Drives one level pack's cover on the level select screen. Start finds the level select
 * controller by object name, selects this pack in GlobalData and counts wins and gold stars across
 * the pack's survival, endurance and doorbuster levels. It then shows either those counts or the
 * buy button, depending on whether the pack is unlocked. A tap on a locked pack goes through store
 * setup to the purchase dialog, while a tap on an unlocked pack opens its level list. Once
 * doUnlockSequence is set, Update plays a timed unlock animation: the buy button shakes and
 * explodes, then the win icon and star icon appear with a puff and a sound.
 */
using UnityEngine;

public class LevelPackCover : MonoBehaviour 
{
	public int levelPackID;
	public LEVEL_TYPE startingType;
	private MotherBrain_LevelSelect motherBrain;
	public GameObject winIcon;
	public GameObject starIcon;
	public tk2dTextMesh winsText;
	public tk2dTextMesh starsText;
	public GameObject buyButton;
	public GameObject buyLevelPackDialog;
	public GameObject explosionPrefab;
	public GameObject pinkPuffPrefab;
	public AudioClip poofSound;
		
	private bool doUnlockSequence;
	public float secondsToShake;
	public float shakeMagnitude;
	public float shakeSpeedTheta;
	public float secondsToWaitBeforePoof1;
	public float secondsToWaitBeforePoof2;
	
	private float shakeTheta;
	private Vector3 buyButtonInitialLocalPosition;
	
	/// <summary>
	/// Badge bits for one difficulty. Each level's stored flags hold three such groups 10 bits
	/// apart, so the same mask is also tested at shifts of 10 and 20.
	/// </summary>
	private static uint BADGE_FLAGS_EARNED_GOLD_STAR = (1 << 6);
	private static uint BADGE_FLAGS_YOU_WON = (1 << 7);
	
	private int[] _survivalLevelIDs;
	private int[] _enduranceLevelIDs;
	private int[] _doorbusterLevelIDs;
			
	/// <summary>
	/// Awake resets the animation timings, so any inspector values for these fields are replaced
	/// before the first Update.
	/// </summary>
	void Awake()
	{
		doUnlockSequence = false;
		shakeTheta = 0.0f;
		// The rest position is captured before any shaking, so each shake offset is applied to it
		// instead of accumulating.
		buyButtonInitialLocalPosition = buyButton.transform.localPosition;
		
		secondsToShake = 1.5f;
		shakeMagnitude = 0.05f;
		shakeSpeedTheta = 90;
		secondsToWaitBeforePoof1 = 0.6f;
		secondsToWaitBeforePoof2 = 0.6f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (doUnlockSequence)
		{
			if (secondsToShake > 0)
			{
				// Mathf.Cos works in radians. With the defaults, theta advances 90 radians per
				// second and the button swings up to 0.05 units either side of its rest x.
				float xOffset = Mathf.Cos(shakeTheta) * shakeMagnitude;
				shakeTheta += shakeSpeedTheta * Time.deltaTime;
				buyButton.transform.localPosition = new Vector3(buyButtonInitialLocalPosition.x + xOffset, buyButtonInitialLocalPosition.y, buyButtonInitialLocalPosition.z);
				
				secondsToShake -= Time.deltaTime;
				
				// On the frame the shake timer reaches zero or below, the explosion replaces the
				// button. The next frame moves on to the first poof timer, and because no timer is
				// reset afterwards, each phase fires once.
				if (secondsToShake <= 0)
				{
					GameObject explosion = (GameObject)(Instantiate(explosionPrefab, buyButton.transform.position, Quaternion.identity));
					explosion.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
					explosion.transform.parent = transform;
					
					buyButton.SetActive(false);
				}
			}
			else if (secondsToWaitBeforePoof1 > 0)
			{
				secondsToWaitBeforePoof1 -= Time.deltaTime;
				if (secondsToWaitBeforePoof1 <= 0)
				{
					winIcon.SetActive(true);
					winsText.gameObject.SetActive(true);
					
					GameObject pinkPuff = (GameObject)(Instantiate(pinkPuffPrefab, winIcon.transform.position, Quaternion.identity));
					pinkPuff.transform.parent = transform;
					
					SoundManager.PlayOneShot(poofSound);
			    }
			}
			else if (secondsToWaitBeforePoof2 > 0)
			{
				secondsToWaitBeforePoof2 -= Time.deltaTime;
				if (secondsToWaitBeforePoof2 <= 0)
				{
					starIcon.SetActive(true);
					starsText.gameObject.SetActive(true);
					
					GameObject pinkPuff = (GameObject)(Instantiate(pinkPuffPrefab, starIcon.transform.position, Quaternion.identity));
					pinkPuff.transform.parent = transform;
					
					SoundManager.PlayOneShot(poofSound);
			    }
			}
		}
	}
	
	// Assumption: the bits in the flag are spaced out by 10
	// Eg: 0001 0000 0000 0001 would == 2 if you meant to find the EARNED_GOLD_STAR: FLAG
	int GetNumMatchingBadgeFlags(uint badgeFlags, uint flagToFind)
	{
		int numMatches = 0;
		if ((badgeFlags & flagToFind) != 0)
			numMatches += 1;

		badgeFlags >>= 10;
		if ((badgeFlags & flagToFind) != 0)
			numMatches += 1;
		
		badgeFlags >>= 10;
		if ((badgeFlags & flagToFind) != 0)
			numMatches += 1;
					
		return numMatches;
	}
	
	void MaybeStartUnlockVisuals()
	{
		// Starts the animation only while the buy button is still shown and the pack is now
		// unlocked, so a cover already shown as unlocked does not replay it.
		if (buyButton.activeSelf && Creeps1FileIO.IsLevelPackUnlocked(levelPackID))
			doUnlockSequence = true;
	}
	
	void UpdateDisplay()
	{
		if (Creeps1FileIO.IsLevelPackUnlocked(levelPackID))
		{
			winsText.gameObject.SetActive(true);
			starsText.gameObject.SetActive(true);
			winIcon.SetActive(true);
			starIcon.SetActive(true);
			buyButton.SetActive(false);
		}
		else
		{
			winsText.gameObject.SetActive(false);
			starsText.gameObject.SetActive(false);
			winIcon.SetActive(false);
			starIcon.SetActive(false);
			buyButton.SetActive(true);
		}		
	}
	
	// Use this for initialization
	void Start () 
	{
		GameObject motherBrainObj = GameObject.Find("_MotherBrain_LevelSelect");
		motherBrain = motherBrainObj.GetComponent<MotherBrain_LevelSelect>();
		
		GlobalData.SetLevelPack( levelPackID );

		_survivalLevelIDs = GlobalData.GetSurvivalIDs();
		_enduranceLevelIDs = GlobalData.GetEnduranceIDs ();
		_doorbusterLevelIDs = GlobalData.GetDoorbusterIDs ();
		// Each level adds three possible badges of each kind, one per difficulty, and a null ID
		// list counts as empty. For example, 4 survival, 2 endurance and 2 doorbuster levels give
		// 24, which is the denominator for both wins and stars.
		int numPossibleBadges = 3*((_survivalLevelIDs != null ? _survivalLevelIDs.Length : 0) + (_enduranceLevelIDs != null ? _enduranceLevelIDs.Length : 0) + (_doorbusterLevelIDs != null ? _doorbusterLevelIDs.Length : 0));
		
		int winsCount = 0;
		int starsCount = 0;

		int numLevels;
		numLevels = _survivalLevelIDs != null ? _survivalLevelIDs.Length : 0;
		uint badgeFlags = 0;
		for (int i = 0; i < numLevels; ++i)
		{
			badgeFlags = Creeps1FileIO.GetBadgeFlagsForLevel(_survivalLevelIDs[i]);
			winsCount += GetNumMatchingBadgeFlags(badgeFlags, BADGE_FLAGS_YOU_WON);
			starsCount += GetNumMatchingBadgeFlags(badgeFlags, BADGE_FLAGS_EARNED_GOLD_STAR);
		}
		numLevels = (_enduranceLevelIDs != null ? _enduranceLevelIDs.Length : 0);
		for (int i = 0; i < numLevels; ++i)
		{
			badgeFlags = Creeps1FileIO.GetBadgeFlagsForLevel(_enduranceLevelIDs[i]);
			winsCount += GetNumMatchingBadgeFlags(badgeFlags, BADGE_FLAGS_YOU_WON);
			starsCount += GetNumMatchingBadgeFlags(badgeFlags, BADGE_FLAGS_EARNED_GOLD_STAR);
		}
		numLevels = (_doorbusterLevelIDs != null ? _doorbusterLevelIDs.Length : 0);
		for (int i = 0; i < numLevels; ++i)
		{
			badgeFlags = Creeps1FileIO.GetBadgeFlagsForLevel(_doorbusterLevelIDs[i]);
			winsCount += GetNumMatchingBadgeFlags(badgeFlags, BADGE_FLAGS_YOU_WON);
			starsCount += GetNumMatchingBadgeFlags(badgeFlags, BADGE_FLAGS_EARNED_GOLD_STAR);
		}
		
		
		winsText.text = "" + winsCount + "/" + numPossibleBadges;
		winsText.Commit();
		starsText.text = "" + starsCount + "/" + numPossibleBadges;
		starsText.Commit();

		UpdateDisplay();
	}	
	
	/// <summary>
	/// Re-runs OnTap after payment setup. With the manager now ready, a still-locked pack reaches
	/// the branch that shows the purchase dialog.
	/// </summary>
	void OnPaymentManagerInitialized()
	{
		Debug.Log("OnPaymentManagerInitialized, calling OnTap");
		OnTap ();
	}
	
	void OnTap()
	{
		Debug.Log ("OnTap");
		if (!Creeps1FileIO.IsLevelPackUnlocked( levelPackID ))
		{
			Debug.Log ("Level pack is locked");
			
			if (!GPaymentManager.isInited)
			{
				Debug.Log("Payment manager not initialized");
				// Without network access, store setup is not attempted and a message is shown
				// instead.
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					AndroidMessage.Create("Internet Required", "This feature requires an internet connection. Please check your connection and try again.");
					return;
				}

				Debug.Log ("Getting ready to init, enable connecting dialog");
				// This object is registered for notification before init starts, and the
				// connecting dialog stays visible until the ready branch below hides it.
				GPaymentManager._notifyThisObjectOnceInitialized = this.gameObject;
				motherBrain.connectingToStoreDialog.SetActive(true);

				Debug.Log ("Initing");
				GPaymentManager.init();
			}
			else
			{
				Debug.Log ("Show level pack dialog");
				motherBrain.connectingToStoreDialog.SetActive(false);
				Debug.Log ("buyLevelPackDialog = " + buyLevelPackDialog);
				buyLevelPackDialog.SetActive(true);
			}
		}
		else
		{
			Debug.Log ("Level pack is unlocked, show level select");
			// The stored preview anchor offset is zeroed before the level list for this pack and
			// starting type is shown.
			GlobalData._levelSelectPreviewAnchorOffset = 0;
			motherBrain.ShowLevelSelect(levelPackID, startingType);
		}
	}
}
