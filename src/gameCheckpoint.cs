using UnityEngine;

//checkpoint stores the player's position and angle as the respawn point
public class gameCheckpoint : MonoBehaviour {

	public int angle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//once the player has run through the checkpoint it sets the relevant data for respawning
	void OnTriggerEnter(Collider other) { // Box Collider component has Is Trigger enabled
		if (other.gameObject.tag == ("Player")) { // Only triggers from the player object
			// Stores the ball's local position at entry, not the checkpoint's, since
			// ballWithButtons restores it as localPosition.
			PlayerPrefs.SetFloat ("ReSpawnX", other.transform.localPosition.x);
			PlayerPrefs.SetFloat ("ReSpawnY", other.transform.localPosition.y);
			PlayerPrefs.SetFloat ("ReSpawnZ", other.transform.localPosition.z);
			// The angle is set per checkpoint and saved alongside the position.
			PlayerPrefs.SetInt ("ReSpawnAngle", angle);
			// Destroyed after one use, so passing back through it cannot move the respawn point.
			Destroy(gameObject); //the checkpoint itself is destroyed once used
			}
	}
}
