/*
 * Times the reading of sentences: each click alternately shows the next sentence or stops the
 * timer, recording the sentence length and the milliseconds spent. Once all are used, the next
 * click turns the samples into seconds per character, stores that value as both reading speeds of
 * the current account, broadcasts EnabledMenu and destroys the canvas.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TakeReaderSpeed : MonoBehaviour {

	public GameObject text;
	public GameObject buttonText;
	public GameObject canvasTakeReaderSpeed;


	
	private Data_Script Data;
	private List<string> sentences=new List<string>();
	private bool isSentenceActive=false;
	/// <summary>
	/// Seconds accumulated by Update while a sentence is shown; reset to zero after each stop.
	/// </summary>
	private float deltaTime;
	/// <summary>
	/// times and charCount are filled together, so the same index refers to one sentence.
	/// </summary>
	private List<float> times=new List<float>();
	private List<int> charCount=new List<int>();



	// Use this for initialization
	void Start () {
		FindData();
		AddNewSentences();
		
		text.GetComponent<Text>().text="Premi il bottone AVVIA per fare apparire una frase e poi premi il bottone STOP quando hai finito di leggerla!";
	}

	// Update is called once per frame
	void Update () {


		if(isSentenceActive) {
			
			deltaTime+=Time.deltaTime;
			
		}
	}

	private void FindData() {
		Data=Data_Script.GetInstance();
	}


	private void AddNewSentences() {
		sentences.Add("Ad Andrea piacciono le cipolle");
		sentences.Add("Il cane durante il temporale si è nascosto sotto il letto del padrone");
		sentences.Add("Federica e Diletta mangiano sempre la pizza");
		sentences.Add ("Lorenzo mangia le pere seduto sul ramo del vecchio albero");
		sentences.Add("Il nonno scrive un libro");
		sentences.Add ("La penna ed i fogli sono stati tolti dal tavolo e messi in un cassetto");
		sentences.Add("Francesca va a casa delle amiche nel fine settimana");
		sentences.Add ("Mario si tolse la felpa e cominciò a giocare a pallone con i vecchi compagni di classe");
		sentences.Add("Il pesce nuota nel fiume");
		sentences.Add ("La nave non fece in tempo ad uscire dal porto che dovette rientrare per un guasto");
		sentences.Add("La lucertola prende il sole sul muro di mattoni");
		sentences.Add("Il bruco cammina lentamente sulla foglia di lattuga");
		sentences.Add ("Luca andò a fare la spesa al mercato ma dimenticò a casa il borsellino");

	}


	public void clickButton() {


		if(isSentenceActive==false) {
			isSentenceActive=true;
			if(sentences.Count>0) {
				text.GetComponent<Text>().text=sentences[0];
				buttonText.GetComponent<Text>().text="Stop";
			}
			else {
				// Mean of milliseconds per character, then divided by 1000: a 25-character
				// sentence read in 5000 ms gives 200, stored as 0.2.
				float time=0;
				for(int i=0; i<times.Count; i++) {
					time=time + (times[i]/charCount[i]);
				}
				time=time/times.Count;
				time=time/1000;

				Data.getCurrentAccount().settingsGame.ReadSpeed(Data.getCurrentUser());
				Data.getCurrentAccount().settingsGame.setTachistoscopeSpeed(time,Data.getCurrentUser());
				Data.getCurrentAccount().settingsGame.setSpeadReaderSpeed(time,Data.getCurrentUser());

				Messenger.Broadcast("EnabledMenu");
				Object.Destroy(canvasTakeReaderSpeed);

			}

		}
		else {
			isSentenceActive=false;
			// The count is checked before removal, so with 13 sentences the first three (counts
			// 13, 12, 11) are not measured and the last ten are.
			if(sentences.Count<=10) {
				charCount.Add(text.GetComponent<Text>().text.Length);
				times.Add(deltaTime*1000);
				
			}
			sentences.RemoveAt(0);
			text.GetComponent<Text>().text=string.Empty;
			
			deltaTime=0;
			if(sentences.Count>0) {
				buttonText.GetComponent<Text>().text="Inizia";
				
			}
			else {
				buttonText.GetComponent<Text>().text="Fine";
				
			}
			
		}





	}

}
