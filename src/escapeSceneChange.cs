using UnityEngine;

//simple level change on escape key
public class escapeSceneChange : MonoBehaviour {

	public string levelToLoad;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	if (Input.GetKeyUp (KeyCode.Escape)) {
			// On Android the back key arrives as Escape; it acts once, on release.
			Application.LoadLevel(levelToLoad);
		}
	}

}
