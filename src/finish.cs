using UnityEngine;

//checks if ball has reached the finish line and a bit beyound it, if so saves the level as passed and loads "next level?"scene

public class finish : MonoBehaviour {

	private float timeAfterReached;
	private bool reached;
	public string currentLevelName;

	// Use this for initialization
	void Start () {
		timeAfterReached = 0.0f;
		reached = false;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	if (reached) {
			// Once reached stays true, so leaving the trigger does not stop the count; 2.0 is
			// about 100 physics steps.
			timeAfterReached = timeAfterReached + 0.02f;
		}

	if (timeAfterReached > 2.0f) {
			print ("finish");
			// Saved under the level's name, the key that destroyLocked checks as previousLevel.
			PlayerPrefs.SetInt(currentLevelName, 1);
			Application.LoadLevel("levelPassed");
		}
	}

	void OnTriggerEnter(Collider other) { // Box Collider component has Is Trigger enabled
		if (other.gameObject.tag == ("Player")) { // Only triggers from the player object
			reached = true;
		}
	}
}
