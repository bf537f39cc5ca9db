/*
 * Sways its object in local space on two independent sine waves each frame. When it receives
 * OnDropPassengers, it releases a child Creep back under the game manager's creeps group. The
 * creep gets a stun time drawn from the parent Tornado's counter and is placed on whichever of the
 * tornado's one or two tiles is nearer. The GameManager found in Awake is used only by the drop
 * path.
 */
using UnityEngine;

public class CreepHook : MonoBehaviour
{
    public float amp_h;
    public float amp_v;

    public float speed_h;
    public float speed_v;

    public bool useRegularTime;

    float theta_h;
    float theta_v;

	GameManager gameManager;

	void Awake()
	{
		var managerObj = GameObject.Find("GameManager");
		gameManager = managerObj.GetComponent<GameManager>();
	}

    // Use this for initialization
	void Start ()
	{
	    // The horizontal phase starts at a random point in [0, 10) radians, so separate instances
	    // sway out of step; the vertical phase always starts at zero.
	    theta_h = Random.Range(0f, 10f);
	    theta_v = 0f;
	}
	
	// Update is called once per frame
	void Update ()
    {
        float deltaTime = useRegularTime ? Time.deltaTime : Time2.deltaTime;

        theta_h += speed_h*deltaTime;
        theta_v += speed_v*deltaTime;

        Vector3 position = transform.localPosition;
        // Only x and y are overwritten and z is kept. For example, amp_v = 0.1 keeps y between 0.1
        // and 0.3 around the 0.2 offset.
        position.x = Mathf.Sin(theta_h)*amp_h;
        position.y = Mathf.Sin(theta_v)*amp_v + 0.2f;
        transform.localPosition = position;
    }

    void OnDropPassengers()
    {
        // drop the creep
        Creep creep = GetComponentInChildren<Creep>();
        if (creep)
        {
            creep.isRidingTornado = false;
            // set the parent back to the creeps folder
            creep.transform.parent = gameManager.creepsGroup.transform;

            Tornado myTornado = transform.parent.gameObject.GetComponent<Tornado>();

            // The creep takes the tornado's current value and the counter then goes up by one, so
            // creeps dropped in turn by one tornado get 3, then 4, and so on.
            creep.stunTimeRemaining = myTornado.nextStunTime;
            myTornado.nextStunTime++;

            // snap him to the center of his nearest tile
            bool onTile1 = true;
            Vector3 tile1Pos = gameManager.GetGameTilePos(myTornado.tile1_X, myTornado.tile1_Y);
            Vector3 tile2Pos = Vector3.zero;
            // A negative tile2_X means there is no second tile, so tile1 is kept. Otherwise the
            // nearer tile by world distance wins, and a tie goes to tile2 because the test is
            // strict.
            if (myTornado.tile2_X >= 0)
            {
                tile2Pos = gameManager.GetGameTilePos(myTornado.tile2_X, myTornado.tile2_Y);
                var distVec1 = tile1Pos - myTornado.transform.position;
                var distVec2 = tile2Pos - myTornado.transform.position;
                if (distVec1.magnitude < distVec2.magnitude)
                {
                    onTile1 = true;
                }
                else
                {
                    onTile1 = false;
                }
            }
            if (onTile1)
            {
                // The creep is set to the tile both logically and by world position.
                creep.SnapToTile(myTornado.tile1_X, myTornado.tile1_Y);
                creep.transform.position = tile1Pos;
            }
            else
            {
                creep.SnapToTile(myTornado.tile2_X, myTornado.tile2_Y);
                creep.transform.position = tile2Pos;
            }
        }
    }
}
