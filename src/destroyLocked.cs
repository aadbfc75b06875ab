using UnityEngine;

//removes the lock object once the previous level has been passed
public class destroyLocked : MonoBehaviour {

	public string previousLevel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// A key that was never set reads 0, so the lock stays until the previous level is saved as
		// 1.
		if (PlayerPrefs.GetInt (previousLevel) == 1) {
			Destroy(gameObject);		
		}
	}

}
