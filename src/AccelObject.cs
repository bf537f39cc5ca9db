using UnityEngine;

/// <summary>
/// Moves the object in the world XY plane by device tilt and keeps it inside a fixed box of ±1.25
/// by ±0.75.
/// </summary>
public class AccelObject : MonoBehaviour
{
    public bool useExperimentalInitialOrientation;
    public float speedPerSecond;
    private GameObject initialOrientationObj;
    public bool shouldFaceMovementDirection;
    private float maxX;
    private float maxY;

    void Awake()
    {
        maxY = 0.75f;
        maxX = 1.25f;
    }

    void Start()
    {
        if (Input.acceleration.sqrMagnitude > 0f)
        {
            // The reference orientation is taken from the first nonzero accelerometer reading, here
            // or in Update; the experimental mode needs it.
            initialOrientationObj = new GameObject("InitialOrientation");
            initialOrientationObj.transform.forward = Input.acceleration;
            initialOrientationObj.transform.right = -initialOrientationObj.transform.right;
        }
    }

    void Update()
    {
        if (Input.acceleration.sqrMagnitude == 0f)
        {
            return;
        }

        Vector3 accelOrientation = Input.acceleration;
        if (useExperimentalInitialOrientation)
        {
            if (initialOrientationObj == null)
            {
                Start();
            }
            accelOrientation = initialOrientationObj.transform.InverseTransformDirection(accelOrientation);
        }

        // Double the acceleration to make the game more playable
        accelOrientation = accelOrientation * 2;

        //clamp Orientation axes to -1 to 1 range
        accelOrientation.x = Mathf.Min(accelOrientation.x, 1);
        // After doubling, each axis saturates beyond a tilt of 0.5 g, capping speed at one world
        // unit per second per axis.
        accelOrientation.x = Mathf.Max(accelOrientation.x, -1);
        accelOrientation.y = Mathf.Min(accelOrientation.y, 1);
        accelOrientation.y = Mathf.Max(accelOrientation.y, -1);
        accelOrientation.z = Mathf.Min(accelOrientation.z, 1);
        accelOrientation.z = Mathf.Max(accelOrientation.z, -1);

        // Move the object
        transform.Translate(accelOrientation.x * Time2.deltaTime, accelOrientation.y * Time2.deltaTime, 0, Space.World);
        // Facing direction is the negated tilt.
        Vector3 unaccelerated_velocity = new Vector3(-accelOrientation.x, -accelOrientation.y, 0);

        //Set my velocity to match the direction I want to face if I should be facing that way
        if(shouldFaceMovementDirection && unaccelerated_velocity.sqrMagnitude > .04f/*didn't move if only .2 threshold*/)
        {
            gameObject.transform.right = unaccelerated_velocity;
        }

        // Clamp our position to the edges of the screen
        Vector3 newPos = transform.position;
        newPos.x = Mathf.Min(maxX, newPos.x);
        newPos.x = Mathf.Max(-maxX, newPos.x);
        newPos.y = Mathf.Min(maxY, newPos.y);
        newPos.y = Mathf.Max(-maxY, newPos.y);
        transform.position = newPos;
    }
}
