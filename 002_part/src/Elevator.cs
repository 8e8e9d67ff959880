using System.Collections;
using UnityEngine;

public class Elevator : MonoBehaviour 
{
	public float speed = 1;						// speed of movement
	public Moving moving = Moving.Stop;			// defines moving: forward, backward, stop

	private Inventory settings;					// reference to settings script
	public Transform saddlePivot;				// the trasnform a player should be attached to while riding

	private GameObject player;					// reference to player
	private CharacterAttributeScaled health;	// reference to players health
	private CharacterMotor playerMotor;			// reference to players motor
	private CameraEffect effect;				// reference to players camera effects

	private int lastMoveState = 1;				// state of moving last time

    public bool mounted { get { return PlayerMounted.mounted == gameObject; } }
    
    private bool isMoving = false;						// when the elevator search for path and if the elevator has found a pipe for it, it starts moving
    Blocksters.Terrain.chunk.IWorld world;				// The world in where the elevator gone, used to get current block's type
    private string forward, left, right, back, up, down;// variables with the type of block for each side
	private Vector3 forwardDir, backDir, leftDir, rightDir, upDir, downDir, direction;  // variables with directions to each side

	// moving options
	public enum Moving
	{
		Forward,
		Backward,
		Stop
	}

	public void Start()
	{
		settings = GameObject.FindGameObjectWithTag("Settings").GetComponent<Inventory>();
		player = GameObject.FindGameObjectWithTag("Player");
		health = GameObject.FindGameObjectWithTag("PlayerHealth").GetComponent<CharacterAttributeScaled>();
		world = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>().world;
		playerMotor = player.GetComponent<CharacterMotor>();
		effect = Camera.main.GetComponent<CameraEffect>();
		StartCoroutine (FindWay ());
	}

	private void OnClick()
	{
		OnMount();
	}

	public void OnMount()
	{
		// return if already mounted
		if (mounted) return;
        
        // disable player's motor
        playerMotor.enabled = false;
		PlayerMounted.mounted = gameObject;

		effect.PositionOffset = new Vector3(0, -0.5f, 0);
		effect.RefreshSettings();

		health.OnValueChanged += CheckHealth;

		// disable fly and jump buttons
		settings.JumpButton.SetActive (false);
		settings.FlyButton.SetActive (false);
		// disable player flight
		settings.flight.StopFlying();
		// enable elevator settings
		settings.ElevatorButtons.gameObject.SetActive (true);
		settings.ElevatorButtons.activated = this;
	}

    public void UnMount()
	{
		if (!mounted)
		{
			return;
		} else {
		    playerMotor.enabled = true;
			PlayerMounted.mounted = null;

			effect.PositionOffset = new Vector3(0, 0.05f, 0);
			effect.RefreshSettings();
			
			health.OnValueChanged -= CheckHealth;
		
		    settings.FlyButton.SetActive (true);
			settings.JumpButton.SetActive (true);

			settings.ElevatorButtons.gameObject.SetActive (false);
			settings.ElevatorButtons.activated = null;
		} 
	}

	private void CheckHealth(float adj)
	{
		if(health.value <= 0) {
			UnMount ();
		}
	}

	public void MoveForward ()
	{
		moving = Moving.Forward;
		Notify.Notification(T.UI("Elevator move forward"), Color.green, 2);
	}

	public void MoveBackward ()
	{
		moving = Moving.Backward;
		Notify.Notification (T.UI("Elevator move backward"), Color.green, 2);
	}

	public void Stop ()
	{
		moving = Moving.Stop;
		isMoving = false;
		Notify.Notification (T.UI("Elevator stopped"), Color.green, 2);
	}

    // checks for the block type for each side and if meets electric pipe marks the direction
	private IEnumerator FindWay ()
	{
		while (true) {
			SetOrientation ();
			UpdateDir ();			// update directions
			right = world [Current (rightDir)].type.name;	// get right block type
			forward = world [Current (forwardDir)].type.name;// get forward block type
			back = world [Current (backDir)].type.name;		// get back block type
			left = world [Current (leftDir)].type.name;		// get left block type
			up = world [Current (upDir)].type.name;			// get up block type
			down = world [Current (downDir)].type.name;		// get down block type

            // if moving and found generator - stop
			if (isMoving) {
				if (right == "Generator" || left == "Generator") {
					Stop ();
				}
			}

            // check if path is available
			if (forward == "Electric Pipe" && moving == Moving.Forward) {
				direction = forwardDir;
				isMoving = true;
			} else if (back == "Electric Pipe" && moving == Moving.Backward) {
				direction = backDir;
				isMoving = true;
			} else {
				isMoving = false;
			}

            // wait before next check of surround blocks
			yield return new WaitForSeconds (1 / speed);
		}
	}

    // changes orientation of the elevator
	private void SetOrientation ()
	{
		if (moving == Moving.Forward) {
			if (forward == "Electric Pipe") {
				return;
			} else if (up == "Electric Pipe") {
				transform.Rotate(Vector3.forward, -90);
			} else if (right == "Electric Pipe") {
				transform.Rotate(Vector3.up, 90);
			} else if (left == "Electric Pipe") {
				transform.Rotate(Vector3.up, -90);
			} else if (down == "Electric Pipe") {
				transform.Rotate (Vector3.forward, 90);
			}
		} else if (moving == Moving.Backward) {
			if (back == "Electric Pipe") {
				return;
			}
			if (up == "Electric Pipe") {
				transform.Rotate (Vector3.forward, 90);
			} else if (right == "Electric Pipe") {
				transform.Rotate(Vector3.up, -90);
			} else if (left == "Electric Pipe") {
				transform.Rotate(Vector3.up, 90);
			} else if (down == "Electric Pipe") {
				transform.Rotate (Vector3.forward, -90);
			}
		}
	}

	// returns block position by pos within the world
	private Blocksters.MathLib.Vector3i Current (Vector3 pos)
	{
		return Blocksters.MathLib.Vector3i.Floor (pos);
	}

	// update directions from the current position to each side
	private void UpdateDir ()
	{
		forwardDir = - ( transform.right ) 	  + transform.position;
		backDir = 	 ( transform.right )      + transform.position;
		leftDir = 	 ( -transform.forward ) 	 + transform.position;
		rightDir = 	 ( transform.forward )	 + transform.position;
		upDir = 	 ( transform.up )		  + transform.position;
		downDir = 	 ( -transform.up )		  + transform.position;
	}

	public void Update()
	{
		if (isMoving) {			// if moving update transform position
			transform.position = Vector3.MoveTowards (transform.position, direction, Time.deltaTime * speed);
		}
	}

	public void LateUpdate()
	{
		if(!mounted) return;
		
		Vector3 newPos = Vector3.zero;
		newPos.x = saddlePivot.position.x;
		newPos.y = saddlePivot.position.y;
		newPos.z = saddlePivot.position.z;
		player.transform.position = Vector3.Slerp (player.transform.position, newPos, Time.time);
	}
}
