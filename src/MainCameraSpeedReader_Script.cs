using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using UnifiedIO;

public class MainCameraSpeedReader_Script : MonoBehaviour
{

	//Oggetti che devono essere assegnati nell'editor di Unity. 
	public GameObject startMenu;
	public GameObject textSentence;
	public GameObject ButtonAnswer;
	public GameObject FeedbackScreen;

	//Oggetti per recuperare valori necessari
	private Data_Script Data;
	private Text textBox;


	//Stringa per il current user
	private string currentUser;
	//Frase corrent
	private SentenceBox currentSentence;
	//Indice della frase corrente, per la statistica
	private int indexCurrentSentence;
	//Dimensione dello spazio tra le lettere.
	private int sizeSpace = 5;
	//Intervallo di attesa prima di mostrare il carattere #
	private float timeWaitBlackScreen = 0.5f;
	//Intervallo di attesa prima di mostrare la frase
	private float timeWaitCharShow = 0.5f;
	//Intervallo di attesa prima di nascondere le risposte
	private float timeWaitColorButton = 0.5f;
	//Numero di frasi bersaglio consecutive esatte.
	private int nLastCorrectSentence;
	//Numero di frasi bersaglio consecutive sbagliate.
	private int nLastErrorSentence;
	//Conto delle frasi bersaglio indovinate.
	private int countCorrectSentence;
	//Conto delle frasi bersaglio sbagliate.
	private int countErrorSentence;
	//Numero di frasi della partita corrente
	private int nSession;

	//Stato del gioco
	private enum State { inputWaiting = 1, blakWaiting, charShow, showingSentence,
		waitingChooseAnswer, waitingForInputFinish };
	private State state = State.inputWaiting;

	//Variabile per il trascorrere del tempo.
	private float deltaTime;
	//Indica se è stata scelta una risposta
	private bool isAnswer;

	//velocità con il quale viene mostrata la frase
	private float speed = 1f;
	//Indice del seguente car
	private int countSentenceSpeedReader;
	//Spazi per consentire la lettura mostrati ogni secondo di visualizzazione frase
	private int nSpace;

	//Insieme degli indici delle frasi ancora da mostrare
	private List<int> listIndexSentencesRemain = new List<int>();
	//Insieme delle frasi in ordine di indice
	private List<SentenceBox> listAllSentences = new List<SentenceBox>();

	//Sprite delle risposte normali per ripristinare il normale
	private Sprite normalSprite;
	//Sprite corretto di risposta
	private Sprite corretSprite;
	//Sprite sbagliato di risposta
	private Sprite errorSprite;

	// Use this for initialization
	void Start ()
	{
		//Cerca dati necessari
		FindData();
		//Disabilita i pulsanti delle risposte
		ButtonAnswer.SetActive(false);
		//Attiva il menu di gioco
		startMenu.SetActive(true);

		//Inizializzazione degli sprite
		normalSprite = ButtonAnswer.transform.FindChild("Answer1").GetComponent<Image>().sprite;
		// The correct and wrong feedback sprites are read from the disabled sprite of Answer1 and
		// Answer4, so those two buttons must have them set in the editor.
		corretSprite = ButtonAnswer.transform.FindChild("Answer1").GetComponent<Button>().spriteState.disabledSprite;
		errorSprite = ButtonAnswer.transform.FindChild("Answer4").GetComponent<Button>().spriteState.disabledSprite;

		//Raccolta delle frasi bersaglio
		ReadSentences ();
		//recupero l'utente corrente
		currentUser = Data.getCurrentUser();
		//Rimuove le frasi bersaglio gia mostrate in passato
		RemuveSentencesOut ();

		//Recupero i parametri speedreader
		SettingsGame settings = new SettingsGame();
		settings.ReadSpeed(currentUser);
		speed = settings.getSpeedReaderSpeed();
		nSession = settings.getMatchSession();

		//Inizializzazione del componente
		textBox = textSentence.GetComponent<Text>();

		//incremento del numero di sessioni
		Data.getCurrentAccount().generalStatistics.incrementNSessionSpeedReader (currentUser);
	}

	// Update is called once per frame
	void Update ()
	{
		//Aggiorna lo stato del gioco
		ChackState();
	}


	//Lanci del gioco
	public void ButtonStart()
	{
		//Dissabilito
		startMenu.SetActive(false);
		//Ottengo la prima frase bersaglio.
		NextSentence ();

		//Inizio il gioco con il while pre frase
		state = State.blakWaiting;
		// deltaTime is reset here because it keeps building up while waiting for input.
		deltaTime = 0;
		textBox.text = string.Empty;
	}

	//Check dello stato del sistema
	private void ChackState()
	{
		switch (state)
		{
			//Leggo l'input dell'utente
		case State.inputWaiting:
			break;

		case State.blakWaiting:
			if (deltaTime > timeWaitBlackScreen) {
				state = State.charShow;
				deltaTime = 0;
				// The sentence is coloured like the background so only the # shows, keeping the
				// layout fixed before the reveal starts.
				textBox.text = "#<color=#0f2655>" + currentSentence.sentence
					+ "</color>";
			}
			break;		  

		case State.charShow:
			if (deltaTime > timeWaitCharShow) {
				state = State.showingSentence;
				deltaTime = 0;
				// Here the # is hidden and the whole sentence is visible, as a short preview
				// before characters begin to vanish.
				textBox.text = currentSentence.sentence + "<color=#0f2655>#</color>";
			}
			break;

		case State.showingSentence:
			// The cursor starts at 0 from NextSentence and advances one character per step, so a
			// sentence of length L takes about L * speed seconds after the initial waits.
			if (countSentenceSpeedReader < currentSentence.sentence.Length) {
				// speed is seconds per character, so a smaller value reveals faster; with 0.05 a
				// 40-character sentence takes about 2 seconds.
				if (deltaTime > speed) {
					countSentenceSpeedReader++;
					// The revealed prefix is wrapped in the background-coloured tag so read
					// characters disappear while the rest stays visible, with a hidden # kept at
					// the end.
					string charRead = currentSentence.sentence.Substring (0, countSentenceSpeedReader);
					string restOfSentence = currentSentence.sentence.Substring
									(countSentenceSpeedReader, currentSentence.sentence.Length - countSentenceSpeedReader);
					textBox.text = "<color=#0f2655>" + charRead + "</color>" + restOfSentence
									+ "<color=#0f2655>#</color>";
					deltaTime = 0;
				}
			} else {       
				state = State.waitingChooseAnswer;
				deltaTime = 0;
				textBox.text = currentSentence.question;
				isAnswer = false;
				GenerateAnswer ();
			}
			break;

		case State.waitingChooseAnswer:
			// The answer stays coloured for timeWaitColorButton seconds before the buttons are
			// hidden.
			if (isAnswer && deltaTime > timeWaitColorButton) {
				textBox.text = string.Empty;
				ButtonAnswer.SetActive(false);
				// The match ends once the answers given reach nSession; if nSession is 0 or less,
				// it ends after the first answer.
				if ( countCorrectSentence + countErrorSentence >= nSession ) {
					state = State.waitingForInputFinish;
					GenerateFeedback ();
				} else {
					startMenu.SetActive(true);
					state = State.inputWaiting;
				}
			}
			break;


		case State.waitingForInputFinish:
			//Attendo l'imput del giocatore per uscire
			if (Input.GetButton ("Fire1") || Input.GetButton ("Jump")) {
				SceneManager.LoadScene("MainMenu");
			}
			break;

		default:
			break;
		}

		//Aggiorno un frame
		deltaTime += Time.deltaTime;
	}

	//Input risposta
	public void ButttonAnswerClick(int n)
	{
		//Una risposta già data non si conta di nuovo finché i pulsanti restano a vista
		if (isAnswer)
			return;
		// The correct answer is found by comparing button text, so if a distractor has the same
		// text as the answer, it also counts as correct.
		if (ButtonAnswer.transform.FindChild ("Answer" + n).FindChild ("Text").GetComponent<Text> ().text.Equals (
			    currentSentence.answer)) {
			ButtonAnswer.transform.FindChild ("Answer" + n).GetComponent<Button> ().image.sprite = corretSprite;
			CorrectSentence ();
			//statistica
			WriteStatisticMatchSpeedReader(true);
		} else {
			ButtonAnswer.transform.FindChild ("Answer" + n).GetComponent<Button> ().image.sprite = errorSprite;
			ErrorSentence ();
			//statistica
			WriteStatisticMatchSpeedReader(false);
		}
		deltaTime = 0f;
		//Risposta data, setto il flag a true.
		isAnswer = true;
	}


	//Lettura delle frase totali
	private void ReadSentences()
	{
		//Carico il file delle frasi
		TextAsset text = Resources.Load ("Speedreader") as TextAsset;
		using (StringReader stringReader = new StringReader(text.text))
		{
			string riga;
			int countRiga = 0;
			riga = stringReader.ReadLine ();
			// Each block starts with a line holding exactly "Frase" followed by six lines in fixed
			// order: sentence, question, answer and three wrong answers. A short final block
			// leaves the missing fields null.
			SentenceBox sentenceBox = new SentenceBox ();
			while (riga != null) {
				//inzio di un nuova frase
				if (riga.Equals ("Frase")) {
					sentenceBox = new SentenceBox();
					sentenceBox.sentence = stringReader.ReadLine ();
					sentenceBox.question = stringReader.ReadLine ();
					sentenceBox.answer = stringReader.ReadLine ();
					sentenceBox.error1 = stringReader.ReadLine ();
					sentenceBox.error2 = stringReader.ReadLine ();
					sentenceBox.error3 = stringReader.ReadLine ();
					// nOfSentence matches the position in listAllSentences, and that index is what
					// gets saved in the shown-sentences file.
					sentenceBox.nOfSentence = countRiga;
					countRiga++;
					listAllSentences.Add (sentenceBox);
				}

				riga = stringReader.ReadLine ();
			}
		}
	}

	//Dalla parola ricava la parola con gli spaziw
	private string WordWithSpace(string str)
	{
		// Every character gets nSpace spaces at font size sizeSpace after it; with nSpace 0 the
		// word is returned unchanged.
		string ret = string.Empty;
		for (int i = 0; i < str.Length; i++) {
			ret += str [i];
			if (nSpace > 0) {
				ret += "<size=" + sizeSpace + ">";
				int count;
				for (count = 0; count < nSpace; count++) {
					ret += " ";
				}
				ret += "</size>";
			}
		}
		return ret;
	}

	//file di in numbert di quale frasi bersaglio e sono state mostrate.
	private void RemuveSentencesOut()
	{
		//path del files che contiente i numeri delle frasi bersaglio gia mostrate
		string path = "Account/" + currentUser + "SpeedReaderListOut.txt";
		//Non esiste il file
		if (!UnifiedIO.File.Exists(path))
		{
			//Creo il file
			UnifiedIO.File.CreateEmpty(path);
		}

	
		//Leggo le righe del file
		List<string> lines = UnifiedIO.File.ReadLines(path).ToList();
		//Riempito il cassetto delle frasi ancora da mostrare
		for (int i = 0; i < listAllSentences.Count; i++)
		{
			listIndexSentencesRemain.Add(i);
		}

		//Scorro ogni riga delle frasi gia mostrate
		foreach (string l in lines)
		{
			//Provo a convertire in un numero, se non funziona è perché non c'è niente o non è un numero
			try
			{
				// Lines that are empty or not numbers are skipped; indexes that no longer exist
				// are just not found when removed.
				int n = Int32.Parse(l);
				//Rimuovo frase gia mostrata
				listIndexSentencesRemain.Remove(n);
			}
			catch { }
		}
	}

	private void RestartListOut()
	{
		//path del files che contiente i numeri delle frasi bersaglio gia mostrate
		string path = "Account/" + currentUser + "SpeedReaderListOut.txt";
		//Creo il file
		UnifiedIO.File.CreateEmpty(path);
	}

	//Passo alla frase successiva
	private void NextSentence()
	{
		//Controllare se ho mostrato tutte le frasi, in caso affermativo ricrea la lista
		if (listIndexSentencesRemain.Count <= 0) {
			// Once every sentence has been shown, the pool is refilled and the user's file
			// cleared, so sentences repeat only after a full cycle.
			for (int i = 0; i < listAllSentences.Count; i++) {
				listIndexSentencesRemain.Add (i);
			}
			RestartListOut ();
		} 
		//Indice corrente (viene scelto a caso)
		indexCurrentSentence = listIndexSentencesRemain.ElementAt(UnityEngine.Random.Range(0,
			listIndexSentencesRemain.Count));
		//Scrivo la frase che sto per mostrare.
		WriteSentenceOut (indexCurrentSentence);
		//Rimuovo frase dalla lista delle frasi ancora da mostrare
		listIndexSentencesRemain.Remove (indexCurrentSentence);
		//Ottengo la frase corrente
		currentSentence = listAllSentences.ElementAt (indexCurrentSentence);
		//Il carattere mostrato corrente è il primo
		countSentenceSpeedReader = 0;
	}

	private void WriteSentenceOut(int n)
	{
		//path del files che contiente i numeri delle frasi bersaglio gia mostrate
		string path = "Account/" + currentUser + "SpeedReaderListOut.txt";
		//Stream di scrittura di fine
		Stream stream = UnifiedIO.File.GetAppendStream (path);
		using (StreamWriter writer = new StreamWriter(stream)) {
			writer.WriteLine (n);
		}
	}

	private void GenerateAnswer()
	{
		ButtonAnswer.SetActive(true);
		string c1;
		string c2;
		string c3;
		string c4;

		// Range with integers excludes the upper bound, so the result is 0 to 3, one per button.
		int correctButtonNumber = UnityEngine.Random.Range(0, 4);

		if(correctButtonNumber == 0) {
			c1 = currentSentence.answer;
			c2 = currentSentence.error1;
			c3 = currentSentence.error2;
			c4 = currentSentence.error3;
		} else if ( correctButtonNumber == 1) {
			c1 = currentSentence.error1;
			c2 = currentSentence.answer;
			c3 = currentSentence.error2;
			c4 = currentSentence.error3;
		} else if ( correctButtonNumber == 2) {
			c1 = currentSentence.error2;
			c2 = currentSentence.error1;
			c3 = currentSentence.answer;
			c4 = currentSentence.error3;
		} else {
			c1 = currentSentence.error3;
			c2 = currentSentence.error1;
			c3 = currentSentence.error2;
			c4 = currentSentence.answer;
		}
		ButtonAnswer.transform.FindChild("Answer1").FindChild("Text").GetComponent<Text>().text = c1;
		ButtonAnswer.transform.FindChild("Answer2").FindChild("Text").GetComponent<Text>().text = c2;
		ButtonAnswer.transform.FindChild("Answer3").FindChild("Text").GetComponent<Text>().text = c3;
		ButtonAnswer.transform.FindChild("Answer4").FindChild("Text").GetComponent<Text>().text = c4;
		//Rimetto lo spite normale
		ButtonAnswer.transform.FindChild("Answer1").GetComponent<Image>().sprite = normalSprite;
		ButtonAnswer.transform.FindChild("Answer2").GetComponent<Image>().sprite = normalSprite;
		ButtonAnswer.transform.FindChild("Answer3").GetComponent<Image>().sprite = normalSprite;
		ButtonAnswer.transform.FindChild("Answer4").GetComponent<Image>().sprite = normalSprite;
	}

	/************************************************************************
	 * 
	 * INCREMENTO/DECREMENTO STATISTICHE CORRETTO/SBAGLIATO
	 * 
	 ************************************************************************/
	void CorrectSentence()
	{
		//Incremento contatori servizio della conclusione del gioco
		countCorrectSentence ++;
		nLastCorrectSentence ++;
		nLastErrorSentence = 0;

		//Ogni tre frasi consecutive esatte aumenta la velocità
		if( nLastCorrectSentence % 3 == 0 && speed > 0.0035f )
		{
			//Aumento velocità
			speed -= 0.0035f;
			// The new speed is saved straight away, so the next match starts at the adjusted
			// value.
			Data.getCurrentAccount().settingsGame.setSpeadReaderSpeed(speed, currentUser);
			//resetto il contaore
			nLastCorrectSentence = 0;
		}

		//statistica: incremento game vinti
		Data.getCurrentAccount().generalStatistics.incrementNGameWin(currentUser);
		Data.getCurrentAccount().generalStatistics.incrementNGameTotal(currentUser);
		//incremento experience del mostro
		Data.IncreseMonsterExp(20);
	}

	void ErrorSentence()
	{
		//Incremento contatori servizio della conclusione del gioco
		nLastErrorSentence++;
		countErrorSentence++;
		nLastCorrectSentence = 0;

		//Ogni tre frasi sbagliate diminuisce la velocità
		if( nLastErrorSentence % 3 == 0 )
		{
			//Diminuisco velocità
			speed += 0.0035f;
			Data.getCurrentAccount().settingsGame.setSpeadReaderSpeed(speed, currentUser);
			//resetto il contaore
			nLastErrorSentence = 0;
		}

		//statistica: incremento game totali
		Data.getCurrentAccount().generalStatistics.incrementNGameTotal(currentUser);
		//incremento experience del mostro
		Data.IncreseMonsterExp(10);
	}

	/************************************************************************
	 * 
	 * FUNZIONI DI SERVIZIO
	 * 
	 ************************************************************************/
	//Recupera l'oggetto che contiene tutte le informazioni sul utente e sulle sue statistiche.
	void FindData()
	{
		Data = Data_Script.GetInstance();
	}

	void GenerateFeedback()
	{
		//Istanzio la casella di feedback (relativo gioco + immagine)
		GameObject feedbackTemp = (GameObject)Instantiate(FeedbackScreen, new Vector3(0,0,0), Quaternion.identity);

		//Scelgo cosa commentare e con quante stelle in base al reultato
		if(countCorrectSentence <= (countCorrectSentence+countErrorSentence)/10f*3){
			feedbackTemp.GetComponent<FeedbackScreen_Script>().SetCommentText("Quasi");
			feedbackTemp.GetComponent<FeedbackScreen_Script>().ActiveStar(1);
		}else if(countCorrectSentence >= (countCorrectSentence+countErrorSentence)/10f*9){
			feedbackTemp.GetComponent<FeedbackScreen_Script>().SetCommentText("Grande");
			feedbackTemp.GetComponent<FeedbackScreen_Script>().ActiveStar(3);
		}else{
			feedbackTemp.GetComponent<FeedbackScreen_Script>().SetCommentText("Bravo");
			feedbackTemp.GetComponent<FeedbackScreen_Script>().ActiveStar(2);
		}

		feedbackTemp.GetComponent<FeedbackScreen_Script>().SetRightWrongAnswersText(countCorrectSentence, countErrorSentence);
	}

	//Write statistic
	private void WriteStatisticMatchSpeedReader(bool win)
	{
		string path = "Account/" + currentUser + "SpeedReaderStatisticGame.txt";
		if (!UnifiedIO.File.Exists(path)) {
			UnifiedIO.File.CreateEmpty (path);
		}
		//Stream di scrittura
		Stream stream = UnifiedIO.File.GetAppendStream (path);
		// Each value is written as a length-prefixed string from BinaryWriter, so the file must be
		// read back with a matching BinaryReader, field by field and in this order.
		using (BinaryWriter writer = new BinaryWriter(stream)) {
			//Data
			writer.Write (DateTime.Now.ToLocalTime().ToString());
			//vinto/perso
			writer.Write (win.ToString());
			//Velocità
			writer.Write (((int)(speed*1000f)).ToString());
			//Lunghezza della frase
			writer.Write (currentSentence.sentence.Length.ToString());
			//Numero della frase corrente
			writer.Write (indexCurrentSentence.ToString());
			//Numero di match
			writer.Write (Data.getCurrentAccount().generalStatistics.getNSessionSpeadReader().ToString());
		}
	}
}
