using UnityEngine;

public class ShowTower_Script : MonoBehaviour {


	public GameObject CanvasSpeakPick;


	// Use this for initialization
	void Start () {
		// On its first frame this shows the pick canvas and hides itself.
		CanvasSpeakPick.SetActive(true);
		gameObject.SetActive(false);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
