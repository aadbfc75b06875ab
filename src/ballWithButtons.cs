/*
 * Pushes a Rigidbody ball using four on-screen direction flags, turning each direction into a
 * world X or Z force based on a camera angle read from the PlayerPrefs key "CamAngle". Update
 * respawns the ball at the stored ReSpawn coordinates when it drops below y = -20, sets the
 * "ChangeCamera" and "ResetObj" flags and spends one of five lives, then loads "gameOver" once
 * none remain. FixedUpdate uses the collision callbacks to build an airborne timer and applies
 * force only while that timer is under 0.5. It also publishes the vertical velocity as "yVel" on
 * every physics step.
 */
using UnityEngine;

public class ballWithButtons : MonoBehaviour {


    //Force variables for manual pressing or calibrating.
	private float maxSpeed = 40.0f;
	private float sensivity = 6; 
	public float ballSpeed = 10.0f;

	private float fingerTime;
	private Rigidbody rb;
	private int cameraAng;
	private bool isGrounded;
	private float escapedTime;
	private bool upButton;
	private bool downButton;
	private bool leftButton;
	private bool rightButton;

	private int health;

	void Start() {
		rb = GetComponent<Rigidbody>();

		// The respawn point starts at the origin with angle 0, so a fall before any checkpoint
		// returns the ball to (0,0,0); gameCheckpoint overwrites these same keys.
		PlayerPrefs.SetFloat ("ReSpawnX", 0.0f);
		PlayerPrefs.SetFloat ("ReSpawnY", 0.0f);
		PlayerPrefs.SetFloat ("ReSpawnZ", 0.0f);
		PlayerPrefs.SetInt ("ReSpawnAngle", 0);
		health = 5;
	}
	
	void Update () {

		// Read every frame; any value other than 0, 90, 180 or 270 matches no branch, so the
		// buttons apply no force.
		cameraAng = PlayerPrefs.GetInt ("CamAngle");
		//negative transform in y-axis gets ball back to planet if it falls off. ball has 5 lives mechanism
		if (transform.localPosition.y < -20.0f && health>0) {
			transform.localPosition = new Vector3(PlayerPrefs.GetFloat("ReSpawnX"),PlayerPrefs.GetFloat("ReSpawnY"),PlayerPrefs.GetFloat("ReSpawnZ"));
			// Clears the falling speed so the ball does not carry it into the respawn point.
			rb.velocity = new Vector3 (0.0f, 0.0f, 0.0f);
			PlayerPrefs.SetInt("ChangeCamera", 1);
			PlayerPrefs.SetInt ("ResetObj", 1);
			// With health starting at 5, the fifth fall brings it to 0 and the check below loads
			// gameOver in the same frame.
			health--;
		}
		//when 5 lives are up loads "ball is dead" scene
		if (health <=0) {
			Application.LoadLevel("gameOver");
		}


	}

	void FixedUpdate () {

		
		if (isGrounded) {
			escapedTime = 0.0f;
		}
		if (!(isGrounded)) {
			// Adds 0.02 per physics step without contact, so force stops after about 25
			// consecutive airborne steps.
			escapedTime = escapedTime + 0.02f;
		}


		PlayerPrefs.SetFloat ("yVel", rb.velocity.y);

		if (escapedTime < 0.5) {
			
			// F = ma for the grounded ball
			if (upButton == true && cameraAng==0) {
				
				rb.AddForce (0.0f, 0.0f, ballSpeed);
			}
			
			// Holding opposite buttons together adds equal and opposite forces that cancel.
			if (downButton == true && cameraAng==0) {
				
				rb.AddForce (0.0f, 0.0f, -ballSpeed);			
			}

			if (leftButton == true && cameraAng==0) {
				
				rb.AddForce (-ballSpeed, 0.0f, 0.0f);			
			}

			if (rightButton == true && cameraAng==0) {

				rb.AddForce (ballSpeed, 0.0f, 0.0f);			
			}

			// At 90 degrees the mapping is the 0 case rotated, so up pushes +X and left pushes +Z.
			if (upButton == true && cameraAng==90){
				
				rb.AddForce (ballSpeed, 0.0f, 0.0f);			
			}
			
			if (downButton == true && cameraAng==90) {
				
				rb.AddForce (-ballSpeed, 0.0f, 0.0f);			
			}
			
			if (leftButton == true && cameraAng==90) {
				
				rb.AddForce (0.0f, 0.0f, ballSpeed);			
			}
			
			if (rightButton == true && cameraAng==90) {
				
				rb.AddForce (0.0f, 0.0f, -ballSpeed);			
			}

			if (upButton == true && cameraAng==180){
				
				rb.AddForce (0.0f, 0.0f, -ballSpeed);			
			}
			
			if (downButton == true && cameraAng==180) {
				
				rb.AddForce (0.0f, 0.0f, ballSpeed);			
			}
			
			if (leftButton == true && cameraAng==180) {
				
				rb.AddForce (ballSpeed, 0.0f, 0.0f);			
			}
			
			if (rightButton == true && cameraAng==180) {
				
				rb.AddForce (-ballSpeed, 0.0f, 0.0f);			
			}

			if (upButton == true && cameraAng==270){
				
				rb.AddForce (-ballSpeed, 0.0f, 0.0f);			
			}
			
			if (downButton == true && cameraAng==270) {
				
				rb.AddForce (ballSpeed, 0.0f, 0.0f);			
			}
			
			if (leftButton == true && cameraAng==270) {
				
				rb.AddForce (0.0f, 0.0f, -ballSpeed);			
			}
			
			if (rightButton == true && cameraAng==270) {
				
				rb.AddForce (0.0f, 0.0f, ballSpeed);			
			}
		}

	}




	/// <summary>
	/// Contact with any collider, including walls, counts as grounded.
	/// </summary>
	void OnCollisionStay(){
			isGrounded = true;
		}
		
		void OnCollisionExit(){
			isGrounded = false;
		}

	//manual key pressing mechanism (as these are placed on touch screen the are called on pointer down and up events, not on mouse down&up some functions are the same anyway)
	public void UpButtonStay(){
		// The flag stays set until the matching Escape handler runs, so force is applied on every
		// physics step while the button is held.
		upButton = true;
	}
	
	public void UpButtonEscape(){
		upButton = false;
	}
	
	public void DownButtonStay(){
		downButton = true;
	}
	
	public void DownButtonEscape(){
		downButton = false;
	}
	
	public void RightButtonStay(){
		rightButton = true;
	}
	
	public void RightButtonEscape(){
		rightButton = false;
	}
	
	public void LeftButtonStay(){
		leftButton = true;
	}
	
	public void LeftButtonEscape(){
		leftButton = false;
	}

}
