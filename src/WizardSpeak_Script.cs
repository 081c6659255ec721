/*
 * Plays the introductory dialogue: Start shows the first of six sentences, and each click or key
 * press in Update shows the next one and swaps the wizard, scroll and enemy images according to
 * how many sentences remain. After the last sentence, the next press activates CanvasPick and
 * deactivates this object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class WizardSpeak_Script : MonoBehaviour {
	
	//Classe che fa parlare il mago anziano allo starte del gioco
	
	
	
	public GameObject Text;

	public GameObject WizardHappy;
	
	public GameObject WizardEmbarassed;
	
	public GameObject WizardSpeak;

	public GameObject WizardClosed;
	
	public GameObject EnemyCutPages;
	
	public GameObject EnemyNormal;

	public GameObject CanvasPick;

	public GameObject Scroll;


	/// <summary>
	/// Consumed from the front; its count after each removal selects the images.
	/// </summary>
	List<string> boxSentences;

	private Data_Script Data;


	// Use this for initialization
	void Start () {
		// Data must be set before FillBoxSentences, whose first line uses the current account's
		// name.
		FindData();
		
		FillBoxSentences();
		Text.GetComponent<Text>().text=boxSentences[0];
		boxSentences.RemoveAt (0);
	}
	
	// Update is called once per frame
	void Update () {
		chackState ();
		
	}

	private void FindData() {
		Data=Data_Script.GetInstance();
	}
	
	void FillBoxSentences() {
		boxSentences = new List<String>();
		boxSentences.Add ("Ciao " + Data.getCurrentAccount().nameAndSurname + ". Qui i maghetti come te imparano a controllare la propria magia!");
		boxSentences.Add ("Devi sapere che ognuno di noi ha un aiutante magico che viene chiamato Wizlie...");
		boxSentences.Add ("Sono contento di avere un nuovo apprendista, così potrai aiutarmi con un problemino...");
		boxSentences.Add ("Io ho fatto arrabbiare il mio Wizlie e adesso sta combinando un sacco di guai...");
		boxSentences.Add ("Se mi aiuterai a ristabilire l'ordine e a proteggere i miei libri ti insegnerò quello che so!");
		boxSentences.Add ("Avrai bisogno di aiuto in questa impresa! Ti affido il tuo primo Wizle! Scegli l'uovo che più ti piace!");
	}
	
	void chackState() {		

			// Input is checked every frame, so each press advances one sentence.
			if(Input.GetMouseButtonDown(0) || Input.anyKeyDown) {

				if(boxSentences.Count>0) {
				
					Text.GetComponent<Text>().text=boxSentences[0];	
					boxSentences.RemoveAt (0);

					// The count after removal tells which sentence is shown: 4 left means the
					// second of six and 0 the sixth, because Start has already removed the first.
					if(boxSentences.Count==0) {
						WizardSpeak.SetActive(false);
						WizardHappy.SetActive(true);	
					}
					else if(boxSentences.Count==1) {
						WizardEmbarassed.SetActive(false);
						Scroll.SetActive(false);
						EnemyCutPages.SetActive(false);
						WizardSpeak.SetActive(true);
					}
					else if(boxSentences.Count==2) {
						WizardHappy.SetActive(false);
						WizardEmbarassed.SetActive(true);	
						Scroll.SetActive(true);
						EnemyCutPages.SetActive(true);
					}
					else if(boxSentences.Count==3) {
						Scroll.SetActive(false);
						EnemyNormal.SetActive(false);
						WizardSpeak.SetActive(false);
						WizardHappy.SetActive(true);
					}
					else if(boxSentences.Count==4) {
						WizardClosed.SetActive(false);
						WizardSpeak.SetActive(true);
						Scroll.SetActive(true);
						EnemyNormal.SetActive(true);
					}
					else if(boxSentences.Count==5) {
						WizardClosed.SetActive(true);
					}


				}
				else {

					// Reached on the press after the sixth sentence, when the list is empty.
					CanvasPick.SetActive(true);
					gameObject.SetActive (false);
				}
				

			}
	}
}
