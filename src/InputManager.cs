/*
 * Turns the first mouse button or first touch into press, hold and release messages for
 * rui_instantbutton3 buttons. A press raycasts from the view camera against layer 13 and remembers
 * the button it hits. Later hold and release frames go only to that remembered button. Input is
 * ignored for the first second after Awake.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public Camera viewCamera;
    public GameObject buttonObj;

    private bool gameIsFinishedLoading;
    private float timeSinceAwake;

    void Start()
    {
        // Start clears any button set in the Inspector, so only a press can choose a target.
        buttonObj = null;
        if (viewCamera == null)
        {
            Transform t = transform;
            // Walks up the parent chain to the nearest camera; Camera.main is used only when no
            // ancestor has one.
            while(t && t.camera == null)
            {
                t = t.parent;
            }
            if (t && t.camera != null)
            {
                viewCamera = t.camera;
            }
            if (viewCamera == null)
            {
                viewCamera = Camera.main;
            }
        }
    }

    void Awake()
    {
        gameIsFinishedLoading = false;
        timeSinceAwake = 0;
    }

    void Update()
    {
        //hack: don't even check for input until
        //  we have gotten through level loading
        //  because something gets kinda messed 
        //  up with how the 2D and 3D objects
        //  get projected/unprojected and hit
        if (!gameIsFinishedLoading)
        {
            timeSinceAwake += Time.deltaTime;
            // The one-second delay counts Time.deltaTime from Awake, so it restarts whenever Awake
            // runs again.
            if (timeSinceAwake >= 1)
            {
                gameIsFinishedLoading = true;
            }
        }
        if (!gameIsFinishedLoading)
        {
            return;
        }

        // Branches are checked in order, so a frame where the button goes down counts as a press
        // and not as a hold.
        int touchPhase = 0; //0 = none, 1 = began, 2 = moved/stationary, 3 = ended
        if (Input.GetMouseButtonDown(0) ||
            (Input.touchCount > 0 && Input.touches[0].phase ==
             TouchPhase.Began))
        {
            touchPhase = 1;
        }
        else if (Input.GetMouseButton(0) ||
                 (Input.touchCount > 0 && (Input.touches[0].phase ==
                                           TouchPhase.Stationary ||
                                           Input.touches[0].phase ==
                                           TouchPhase.Moved)))
        {
            touchPhase = 2;
        }
        else if (Input.GetMouseButtonUp(0) ||
                 (Input.touchCount > 0 && (Input.touches[0].phase ==
                                           TouchPhase.Ended ||
                                           Input.touches[0].phase ==
                                           TouchPhase.Canceled)))
        {
            touchPhase = 3;
        }

        if (touchPhase == 0)
        {
            return;
        }

        if (touchPhase == 1)
        {
            Ray r = viewCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit ray_hit = new RaycastHit();
            // The mask limits the raycast to colliders on layer 13.
            LayerMask layer_mask = (1 << 13);
            // A press that hits no button leaves no target from an earlier press.
            buttonObj = null;
            if (Physics.Raycast(r, out ray_hit, 100000000f, layer_mask))
            {
                buttonObj = ray_hit.collider.gameObject;
                // A hit object without rui_instantbutton3 is dropped, so buttonObj only ever holds
                // an object that had one when pressed.
                rui_instantbutton3 button = buttonObj.GetComponent("rui_instantbutton3") as rui_instantbutton3;
                if (button != null)
                {
                    buttonObj.SendMessage("HandleButtonPress", Input.mousePosition);
                }
                else
                {
                    buttonObj = null;
                }
            }
        }
        else if (buttonObj && buttonObj.activeSelf)
        {
            if (touchPhase == 2)
            {
                rui_instantbutton3 button = buttonObj.GetComponent("rui_instantbutton3") as rui_instantbutton3;
                if (button != null)
                {
                    buttonObj.SendMessage("HandleButtonHold", Input.mousePosition, SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (touchPhase == 3)
            {
                rui_instantbutton3 button = buttonObj.GetComponent("rui_instantbutton3") as rui_instantbutton3;
                if (button != null)
                {
                    buttonObj.SendMessage("HandleButtonRelease", Input.mousePosition, SendMessageOptions.DontRequireReceiver);
                    buttonObj = null;
                }
            }
        }
    }
}
