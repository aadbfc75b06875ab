using UnityEngine;

	//  the ball is constantly being forced in the direction the player sweeps on the screen

	
public class ball : MonoBehaviour {

    //Limits the maximum speed of the ball 
	private float maxSpeed = 40.0f;
	/// <summary>
	/// Scales the swipe axis delta, e.g. Mouse X of 2 gives a force of 12 before the ±40 clamp.
	/// </summary>
	private float sensivity = 6; 
	
	private float fingerTime;
	private Rigidbody rb;
	private int cameraAng;
	private bool isGrounded;
	private float escapedTime; 

	void Start() {
		rb = GetComponent<Rigidbody>();

	}
	
	void Update () {

        //Exits game to main manu if escape/back key is pressed
		if (Input.GetKeyUp (KeyCode.Escape)) {
			Application.LoadLevel("mainMenu");
		}


		//determines swipe control i.e checks wheter user has touch the screen long enough to be a swipe, doesn't work with dragging! 
		if (Input.GetKey ((KeyCode.Mouse0))) {
			// Grows 0.02 per rendered frame while held, so the 0.06 threshold depends on frame
			// count rather than on elapsed time.
			fingerTime = fingerTime + 0.02f;
		}

		if (Input.GetKeyUp ((KeyCode.Mouse0))) {
			// Reset on release, so every new touch must be held again before it steers.
			fingerTime =  0.0f;
		}

        //gets current camera angle from another script
		cameraAng = PlayerPrefs.GetInt ("CamAngle");
		
		//just hard braking if player uses two fingers on the screen (could be better!)
		if (Input.touchCount > 1) {
		// Horizontal motion is zeroed but vertical velocity is kept, so a falling ball keeps
		// falling.
		rb.velocity = new Vector3(0, rb.velocity.y, 0);
		fingerTime = 0.0f;
		}

        //checks is the player falls from the level, reloads the level if they do - also prevents player from going forever in the void
			if (transform.localPosition.y < -20) {
				// Reloading the current scene restarts the level; this script has no lives.
				Application.LoadLevel(Application.loadedLevelName);
			}
		}
		
		 /// <summary>
		 /// Physics-step input: force while counted as grounded, torque while airborne.
		 /// </summary>
		 void FixedUpdate () {

        //checks is the player on ground or in the air
		if (isGrounded) {
			escapedTime = 0.0f;
		}
		if (!(isGrounded)) {
			// Adds 0.02 per physics step off the ground; below 0.5 (about 25 steps) the ball still
			// counts as grounded, so short bounces keep force control.
			escapedTime = escapedTime + 0.02f;
		}

        //seperate part of physics system to determine the motion of the ball is if they are in the air
		if (escapedTime < 0.5) {
			
			// F = ma for the grounded ball
			if (fingerTime >= 0.06f && cameraAng == 0) {
				
				// Only angles 0, 90, 180 and 270 apply input; any other value ignores swipes. Axes
				// are swapped or negated so a swipe follows the screen for each camera turn.
				rb.AddForce (Mathf.Clamp ((Input.GetAxis ("Mouse X")) * sensivity, -maxSpeed, maxSpeed), 0.0f, 
		             Mathf.Clamp ((Input.GetAxis ("Mouse Y"))  *sensivity, -maxSpeed, maxSpeed));
			}

			if (fingerTime >= 0.06f && cameraAng == 180) {
				rb.AddForce (Mathf.Clamp (-(Input.GetAxis ("Mouse X")) * sensivity, -maxSpeed, maxSpeed), 0.0f, 
		             Mathf.Clamp (-(Input.GetAxis ("Mouse Y"))  *sensivity, -maxSpeed, maxSpeed));
			}

			if (fingerTime >= 0.06f && cameraAng == 270) {
				rb.AddForce (Mathf.Clamp (-(Input.GetAxis ("Mouse Y"))  *sensivity, -maxSpeed, maxSpeed), 0.0f, 
		             Mathf.Clamp ((Input.GetAxis ("Mouse X")) * sensivity, -maxSpeed, maxSpeed));
			}

			if (fingerTime >= 0.06f && cameraAng == 90) {
				rb.AddForce (Mathf.Clamp ((Input.GetAxis ("Mouse Y"))  *sensivity, -maxSpeed, maxSpeed), 0.0f, 
		             Mathf.Clamp (-(Input.GetAxis ("Mouse X")) * sensivity, -maxSpeed, maxSpeed));
			}
		}

        //same thing now for the airborne ball
		if (escapedTime > 0.5) {
			
			// F = ma for the airborne ball
			if (fingerTime >= 0.06f && cameraAng == 270) {
				
				// In the air the torque axes sit a quarter turn from the force axes used for the
				// same camera angle.
				rb.AddTorque (Mathf.Clamp ((Input.GetAxis ("Mouse X")) * sensivity, -maxSpeed, maxSpeed), 0.0f, 
		             Mathf.Clamp ((Input.GetAxis ("Mouse Y"))  *sensivity, -maxSpeed, maxSpeed));
			}
			
			if (fingerTime >= 0.06f && cameraAng == 90) {
				rb.AddTorque (Mathf.Clamp (-(Input.GetAxis ("Mouse X")) * sensivity, -maxSpeed, maxSpeed), 0.0f, 
		             Mathf.Clamp (-(Input.GetAxis ("Mouse Y"))  *sensivity, -maxSpeed, maxSpeed));
			}
			
			if (fingerTime >= 0.06f && cameraAng == 0) {
				rb.AddTorque (Mathf.Clamp ((Input.GetAxis ("Mouse Y"))  *sensivity, -maxSpeed, maxSpeed), 0.0f, 
		             Mathf.Clamp (-(Input.GetAxis ("Mouse X")) * sensivity, -maxSpeed, maxSpeed));
			}
			
			if (fingerTime >= 0.06f && cameraAng == 180) {
				rb.AddTorque (Mathf.Clamp (-(Input.GetAxis ("Mouse Y"))  *sensivity, -maxSpeed, maxSpeed), 0.0f, 
		             Mathf.Clamp ((Input.GetAxis ("Mouse X")) * sensivity, -maxSpeed, maxSpeed));
			}
		}

        //sends the current Y velocity to another script which will determine the movement of the platforms accordingly 
		PlayerPrefs.SetFloat ("yVel", rb.velocity.y);
		}

        //function to determine if player touches the ground in order to implement "cheat-proof" mechanism
		void OnCollisionStay(){
			// Any contact counts as ground, walls included.
			isGrounded = true;
		}
		
		void OnCollisionExit(){
			isGrounded = false;
		}

    
	}
