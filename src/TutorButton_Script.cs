using UnityEngine;
using UnifiedIO;

public class TutorButton_Script : MonoBehaviour {

	//Classe che mi serve per estrarre dal file il suo non e richiamare la funzione della classe Tutor_Script

	GameObject canvas;

	// Use this for initialization
	void Start () {
		// Uses the first object tagged "Canvas"; it must carry Tutor_Script for clickButton.
		GameObject[] objs=GameObject.FindGameObjectsWithTag("Canvas");
		if(objs.Length>0) {
			canvas=objs[0];
		}
		
		else {
			UnityEngine.Debug.Log("Error: non riesco a caricare la classe statica Data.");
		}
		

	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// The object name is the username that Tutor_Script.LoadUser gave the button.
	/// </summary>
	public void clickButton() {
		Account account=new Account();
		account.ReadAccount(this.name);
		canvas.GetComponent<Tutor_Script>().SelectUser(account);

	}
}
