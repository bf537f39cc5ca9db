/*
 * A button that shrinks back and swaps sprites around a press, and forwards press, hold and
 * release to targetObject as named messages carrying the pixel position. HandleButtonPress records
 * the start point and sets the pressed state. HandleButtonRelease sends its message only if the
 * pointer stayed near that point, then always returns to idle. Second-touch handlers send their
 * messages without arguments.
 */
using UnityEngine;

public class rui_instantbutton3 : MonoBehaviour
{
    public enum ButtonState
    {
        eIdle,  //haven't been clicked recently
        ePressed,
    }

    public ButtonState eCurrentState = ButtonState.eIdle;
    public string buttonDownSprite = string.Empty;
    public string buttonUpSprite = string.Empty;
    private int buttonDownSpriteID = -1;
    private int buttonUpSpriteID = -1;

    public AudioClip buttonPressedSound;
    public AudioClip buttonReleasedSound;

    public GameObject targetObject;
    public string pressMessageName = string.Empty;
    public string holdMessageName = string.Empty;
    public string releaseMessageName = string.Empty;
    public string press2MessageName = string.Empty;
    public string hold2MessageName = string.Empty;
    public string release2MessageName = string.Empty;

    private tk2dSprite sprite;
    public float targetScale;
    private Vector2 initialTouchPoint;
    private Vector2 currentTouchPoint;
    private Vector3 defaultScale;

    public bool allowInputEvenIfMovedTooFar;

    void Start()
    {
        // A targetScale left at 0 becomes 1.1, so a press enlarges the button by ten percent.
        if (targetScale == 0)
        {
            targetScale = 1.1f;
        }

        eCurrentState = ButtonState.eIdle;
        defaultScale = transform.localScale;
        // A zero starting scale would make the button invisible after release, so one is used
        // instead.
        if (defaultScale == Vector3.zero)
        {
            defaultScale = Vector3.one;
        }
        sprite = GetComponent<tk2dSprite>();
        if (sprite)
        {
            if (buttonDownSprite.Length > 0)
            {
                buttonDownSpriteID = sprite.GetSpriteIdByName(buttonDownSprite);
            }
            if (buttonUpSprite.Length > 0)
            {
                buttonUpSpriteID = sprite.GetSpriteIdByName(buttonUpSprite);
            }
        }
        // A button with no collider gets a box collider, giving it something for a raycast to hit;
        // its z extent is set to 0.2.
        if (collider == null)
        {
            BoxCollider box = gameObject.AddComponent<BoxCollider>();
            box.extents = new Vector3(box.extents.x, box.extents.y, 0.2f);
        }
    }

    //Take position in pixels
    public void HandleButtonHold(Vector3 pos3)
    {
        // Only x and y are kept, so the z of the incoming position is dropped.
        Vector2 pos = pos3;

        currentTouchPoint = pos;
        if (holdMessageName.Length > 0 && targetObject && targetObject.active)
        {
            targetObject.SendMessage(holdMessageName, new Vector3(currentTouchPoint.x, currentTouchPoint.y, 0f));
        }
    }

    //Take position in pixels
    public void HandleButtonRelease(Vector3 pos3)
    {
        Vector2 pos = pos3;

        currentTouchPoint = pos;

        if (targetObject && releaseMessageName.Length > 0)
        {
            Vector3 delta = initialTouchPoint - currentTouchPoint;
            // Each axis is measured as a fraction of screen height; the z difference is always 0
            // because both points are two-dimensional.
            float fxDelta = Mathf.Abs(delta.x / (float)Screen.height);
            float fyDelta = Mathf.Abs(delta.y / (float)Screen.height);
            float fzDelta = Mathf.Abs(delta.z / (float)Screen.height);
            // On a 768-pixel-high screen the limit is about 61 pixels on each axis.
            float THRESHOLD = 0.08f;

            // The interface normal cases should have normal release
            // For the dialog boxes we may want to allow input outside button actually, say for closing the dialog
            if (allowInputEvenIfMovedTooFar || ((fxDelta < THRESHOLD && fyDelta < THRESHOLD) && fzDelta < THRESHOLD))
            {
                SoundManager.PlayOneShot(buttonReleasedSound, 1.0f, 1.0f, null, null);
                if (releaseMessageName.Length > 0 && targetObject && targetObject.active)
                {
                    targetObject.SendMessage(releaseMessageName, new Vector3(currentTouchPoint.x, currentTouchPoint.y, 0f));
                }
            }
        }

        // The button returns to idle, up sprite and normal scale even when no release message was
        // sent.
        eCurrentState = ButtonState.eIdle;
        if (sprite && buttonUpSpriteID >= 0)
        {
            sprite.spriteId = buttonUpSpriteID;
        }
        transform.localScale = defaultScale;
    }


    //Take position in pixels
    public void HandleButtonPress(Vector3 pos3)
    {
        Vector2 pos = pos3;

        // A second press while already pressed is ignored, so the start point is not overwritten.
        if (eCurrentState != ButtonState.eIdle)
        {
            return;
        }

        initialTouchPoint = pos;
        currentTouchPoint = pos;

        if (sprite && buttonDownSpriteID >= 0)
        {
            sprite.spriteId = buttonDownSpriteID;
        }
        // The scale comes from defaultScale captured in Start, so repeated presses do not grow it
        // further.
        transform.localScale = defaultScale * targetScale;

        SoundManager.PlayOneShot(buttonPressedSound, 1.0f, 1.0f, null, null);

        eCurrentState = ButtonState.ePressed;
        if (pressMessageName.Length > 0 && targetObject && targetObject.active)
        {
            targetObject.SendMessage(pressMessageName, new Vector3(initialTouchPoint.x, initialTouchPoint.y, 0f));
        }
    }

    public void HandleSecondTouchBegan()
    {
        if (press2MessageName.Length > 0)
        {
            targetObject.SendMessage(press2MessageName);
        }
    }

    public void HandleSecondTouchHold()
    {
        // Reading touches[1] requires at least two active touches; the message is sent only when
        // either of the first two is moving.
        if (Input.touches[1].phase == TouchPhase.Moved || 
            Input.touches[0].phase == TouchPhase.Moved)
        {
            if (hold2MessageName.Length > 0)
            {
                targetObject.SendMessage(hold2MessageName);
            }
        }
    }

    public void HandleSecondTouchRelease()
    {
        if (release2MessageName.Length > 0)
        {
            targetObject.SendMessage(release2MessageName);
        }
    }

    void Update()
    {
    }
}
