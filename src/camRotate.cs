/*
 * Keeps the camera rig on the ball and turns its yaw in 90-degree steps. Each FixedUpdate snaps
 * ang and clears finished turn flags when the yaw is within 0.1 of a quarter angle, sets a turn
 * flag from A or D, then steps each set flag 10 degrees. LeftArrowUp and RightButtonUp set the
 * same flags from buttons. Escape sets timeScale to 0, which OnGUI reads to draw the pause menu.
 */
using UnityEngine;

public class camRotate : MonoBehaviour {

	/// <summary>
	/// Quarter angle the yaw last settled at (0, 90, 180 or 270); starts at 0.
	/// </summary>
	int ang;
	/// <summary>
	/// Each turn flag moves the yaw 10 degrees per tick toward one quarter angle until that angle's
	/// snap check clears it.
	/// </summary>
	bool moveZtN;
	bool moveNtO;
	bool moveOtT;
	bool moveTtZ;
	bool moveNtZ;
	bool moveOtN;
	bool moveTtO;
	bool moveZtT;
	bool moving;

	public Transform ball;
	public Texture leftTurn;
	public Texture rightTurn;
	public GUISkin pSkin;

	void Start () {
		
	}
	
	void LateUpdate () {
		transform.localPosition= new Vector3 (ball.transform.position.x, ball.transform.position.y, ball.transform.position.z);

		PlayerPrefs.SetInt ("CamAngle", ang);
		// A ChangeCamera value of 1 requests a one-time yaw reset, and writing 0 back stops it
		// from reapplying every frame.
		if (PlayerPrefs.GetInt ("ChangeCamera") == 1) {
			transform.localEulerAngles = new Vector3 (0, PlayerPrefs.GetInt ("ReSpawnAngle"), 0);
			PlayerPrefs.SetInt("ChangeCamera", 0);
		}
	}

	void FixedUpdate () {

		if (transform.localEulerAngles.y >=89.9) {
			if(transform.localEulerAngles.y<=90.1){
				ang=90;
				moveZtN=false;
				moveOtN=false;
			}
		}

		if (transform.localEulerAngles.y >=179.9) {
			if(transform.localEulerAngles.y<=180.1){
				ang=180;
				moveNtO=false;
				moveTtO=false;
			}
		}

		if (transform.localEulerAngles.y >=269.9) {
			if(transform.localEulerAngles.y<=270.1){
				ang=270;
				moveOtT=false;
				moveZtT=false;
			}
		}
		
		// localEulerAngles reports 360 as 0, so a turn from 270 that reaches 360 is caught by this
		// band.
		if (transform.localEulerAngles.y >=0) {
			if(transform.localEulerAngles.y<=0.1){
				ang=0;
				moveTtZ=false;
				moveNtZ=false;
			}
		}
		
		if (ang==0 && !moveZtT && Input.GetKey(KeyCode.D)){
			moveZtN=true;
		}
		
		if (ang==90 && !moveNtZ && Input.GetKey(KeyCode.D)){
			moveNtO=true;
		}

		if (ang==180 && !moveOtN && Input.GetKey(KeyCode.D)){
			moveOtT=true;
		}
		if (ang==270 && !moveTtO && Input.GetKey(KeyCode.D)){
			moveTtZ=true;
		}

		
		if (ang==90 && !moveNtO && Input.GetKey(KeyCode.A)){
			moveNtZ=true;
		}
		
		if (ang==180 && !moveOtT && Input.GetKey(KeyCode.A)){
			moveOtN=true;
		}

		if (ang==270 && !moveTtZ && Input.GetKey(KeyCode.A)){
			moveTtO=true;
		}
		if (ang==0 && !moveZtN && Input.GetKey(KeyCode.A)){
			moveZtT=true;
		}

		// Example: from yaw 0, nine ticks of +10 reach 90, and the next snap check sets ang to 90
		// and clears this flag.
		if (moveZtN) {
			if(transform.localEulerAngles.y!=90){
				transform.localEulerAngles+= new Vector3(0,10,0);
			}
		}

		if (moveNtO) {
			if(transform.localEulerAngles.y!=180){
				transform.localEulerAngles+= new Vector3(0,10,0);
			}
		}

		if (moveOtT) {
			if(transform.localEulerAngles.y!=270){
				transform.localEulerAngles+= new Vector3(0,10,0);
			}
		}

		if (moveTtZ) {
			if(transform.localEulerAngles.y!=360){
				transform.localEulerAngles+= new Vector3(0,10,0);
			}
		}


		if (moveNtZ) {
			if(transform.localEulerAngles.y!=0){
				transform.localEulerAngles+= new Vector3(0,-10,0);
			}
		}
		
		if (moveOtN) {
			if(transform.localEulerAngles.y!=90){
				transform.localEulerAngles+= new Vector3(0,-10,0);
			}
		}

		if (moveTtO) {
			if(transform.localEulerAngles.y!=180){
				transform.localEulerAngles+= new Vector3(0,-10,0);
			}
		}
		
		// From 0, the first -10 step wraps the yaw to 350, and eight more reach 270.
		if (moveZtT) {

			if(transform.localEulerAngles.y!=270){
				transform.localEulerAngles+= new Vector3(0,-10,0);
			}
		}
	}

	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape)){
			Time.timeScale=0;
		}
	}

	void OnGUI() {
		if (Time.timeScale == 0) {
			GUI.Box (new Rect (0, 0, 1f * Screen.width, 1f * Screen.height), "Pause Menu");
			GUI.skin = pSkin;
			GUI.Box (new Rect (.05f * Screen.width, .35f * Screen.height, .9f * Screen.width, .6f * Screen.height), "PAUSED");
			if (GUI.Button (new Rect (.1f * Screen.width, .5f * Screen.height, .8f * Screen.width, .2f * Screen.height), "Resume")) {
				Time.timeScale = 1;
			}
			if (GUI.Button (new Rect (.1f * Screen.width, .75f * Screen.height, .8f * Screen.width, .15f * Screen.height), "Main Menu")) {
				Time.timeScale = 1;
				// timeScale is reset first because it stays at 0 across the scene load otherwise.
				Application.LoadLevel("loadBeforeMain");
			}
		}
	}

	/// <summary>
	/// Button version of key A, ignored while paused or while the opposite turn runs.
	/// </summary>
	public void LeftArrowUp(){
		if (Time.timeScale == 1) {
			if (ang == 0 && !moveZtN) {
				moveZtT = true;
			}
			if (ang == 90 && !moveNtO) {
				moveNtZ = true;
			}

			if (ang == 180 && !moveOtT) {
				moveOtN = true;
			}

			if (ang == 270 && !moveTtZ) {
				moveTtO = true;
			}
		}
	}

	public void RightButtonUp(){
		if (Time.timeScale == 1) {
			if (ang == 0 && !moveZtT) {
				moveZtN = true;
			}
			if (ang == 90 && !moveNtZ) {
				moveNtO = true;
			}

			if (ang == 180 && !moveOtN) {
				moveOtT = true;
			}

			if (ang == 270 && !moveTtO) {
				moveTtZ = true;
			}
		}
	}
}
