using UnityEngine;

public class StartLogo_Script : MonoBehaviour {

	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {

		// Any click or key broadcasts both events, then removes the logo.
		if(Input.GetMouseButtonDown(0) || Input.anyKeyDown) {
			Messenger.Broadcast("EnabledLogin");
			Messenger.Broadcast("EnabledMusic");
			Object.Destroy(this.gameObject);

		}
	
	}
}
