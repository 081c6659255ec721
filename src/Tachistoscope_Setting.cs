/*
 * Runs a timed word-reading exercise: a Start button loads a word list, then each round flashes a
 * random word, covers it letter by letter and asks for it to be typed back. Update advances the
 * rounds through boolean phase flags, timed by the shared deltaTime and moved on by taps or Enter.
 * After sessione answers a feedback screen grades the run, and another tap loads the SettingTuning
 * scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Tachistoscope_Setting : MonoBehaviour
{
	public GameObject Canvas;
	/// <summary>
	/// Seconds the full word stays shown; change() overwrites it from a millisecond field.
	/// </summary>
	public float speed = 1f;
	public GameObject SnorlaxPref;
	public GameObject InputField;
	public GameObject FeedbackScreen; //schermata per mostrare le riposte giusta e sbagliate e il loro conto finale
	public int expForCorrect;
	public int expForError;
	public int sizeFontSpace;
	public AudioClip sfxCorretSound;
	public AudioClip sfxErrorSound;
	public AudioClip sfxFinishSound;

	public GameObject snorlax;
	public GameObject inputNSpace;
	public GameObject inputNSpeed;
	public GameObject inputNSpeed2;
	public GameObject inputNSession, inputColor, inputFont;
	GameObject InputWordBox;
	/// <summary>
	/// Update steps through these in order: isInputWaiting, isInBlakWaiting, isInCharShow,
	/// isShowingWord, isWaitingWritting, then back to isInputWaiting or on to
	/// isWaitingForInputFinish.
	/// </summary>
	bool isPlaying = false, isInputWaiting = false, isInBlakWaiting = false, isInCharShow = false, isShowingWord = false, isWaitingWritting = false, isWaitingForInputFinish = false;
	string typeOfList;
	/// <summary>
	/// Inserted raw into rich-text color tags, so it needs a form such as #ff0000.
	/// </summary>
	string colorText = "#ffffff";
	List<string> listWordsRemain;
	List<string> listAllWords;
	string currentWord;
	int indexCurrentWord = 0, countCorrectWord = 0, countErrorWord = 0;
	public int sessione = 0;
	int countTapWaitingForInputFinish;
	/// <summary>
	/// Seconds spent in the current phase; each transition zeroes it.
	/// </summary>
	float deltaTime;
	/// <summary>
	/// Time toward covering the next letter, gathered only after speed seconds of full display.
	/// </summary>
	float deltaTimeSpeedReader;
	float speed2;
	/// <summary>
	/// Number of leading letters currently covered.
	/// </summary>
	int countWordSpeedReader = 0;
	int nSpace; //Dichiarazione var per indicare quanti spazi vuoti tra una lettera e l'atra

	/// <summary>
	/// Parses the settings early and hides the character until a round begins.
	/// </summary>
	void Start()
	{
		change();
		DisabledParticle();
		snorlax.SetActive(false);
	}
	// Update is called once per frame
	void Update()
	{
		if (isPlaying)
		{
			if (isInputWaiting)
			{
				if (Input.GetButton("Fire1") || Input.GetButton("Jump"))
				{
					DisabledText();
					isInputWaiting = false;
					isInBlakWaiting = true;
					deltaTime = 0;
					// The word is drawn now, during the blank pause, before it is first rendered.
					NextWord();
					snorlax.GetComponent<Animator>().SetBool("Pause", true);
					DisabledParticle();
				}
			}
			else if (isInBlakWaiting)
			{
				if (deltaTime >= 0.5)
				{
					isInBlakWaiting = false;
					isInCharShow = true;
					deltaTime = 0;
					EnabledText("<color=" + colorText + ">#</color><color=#0f2655>" + WordWithSpace(currentWord) + "</color>"); //Stampo la prima parola con gli spazi, il cancelletto e il colore choosen
				}
			}
			else if (isInCharShow)
			{
				if (deltaTime >= 0.5)
				{
					isInCharShow = false;
					isShowingWord = true;
					deltaTime = 0;
					EnabledText("<color=" + colorText + ">" + WordWithSpace(currentWord) + "</color><color=#0f2655>#</color>"); //Stampo la prima parola con gli spazi, il cancelletto e il colore choosen
				}
			}
			else if (isShowingWord)
			{
				// deltaTime keeps growing in this phase, so once it passes speed this test stays
				// true.
				if (deltaTime >= speed)
				{
					//Codice per la speedReader
					if (deltaTimeSpeedReader > speed2)
					{
						if (countWordSpeedReader < currentWord.Length)
						{
							countWordSpeedReader++;

							//dividi la parola in due parti e stampa l seconda parte
							string firstPart = WordWithSpace(currentWord.Substring(0, countWordSpeedReader));
							// The spaced halves join to form the spaced whole word, so the letters
							// stay in place.
							string secondPart = WordWithSpace(currentWord.Substring(countWordSpeedReader, currentWord.Length - countWordSpeedReader));

							//stampo la parola fino alla lettera indicata, con il colore del foreColor e tutto il resto con il foreColorHighlight
							EnabledText(
							"<color=#0f2655>" + firstPart + "</color><color=" + colorText + ">" + secondPart + "</color><color=#0f2655>#</color>");
						}
						else
						{
							countWordSpeedReader = 0;
							deltaTimeSpeedReader = 0;
							EnabledInputWord();
							DisabledText();

							//faccio reset alle var
							isShowingWord = false;
							isWaitingWritting = true;
							deltaTime = 0;
						}
						deltaTimeSpeedReader = 0;
					}
					else
					{
						deltaTimeSpeedReader = deltaTimeSpeedReader + Time.deltaTime;
					}
				}
			}
			else if (isWaitingWritting && (Input.GetKeyDown(KeyCode.Return) || FinishKeyboard()))
			{
				Canvas.transform.Find("Antipanico").GetComponent<Button>().Select();
				string inputWord = RemoveNewLineAtString(GetInputWord());
				// An exact, case-sensitive match; any other text counts as an error.
				if (currentWord.Equals(inputWord))
				{
					CorrectWord();
				}
				else
				{
					ErrorWord();
				}
				DisabledInputWord();
				// With sessione at 0 or 1 the run ends after the first answer.
				if (countCorrectWord + countErrorWord < sessione)
				{
					isWaitingWritting = false;
					isInputWaiting = true;
					DisabledInputWord();
					deltaTime = 0;
				}
				else
				{
					isWaitingWritting = false;
					isInputWaiting = false;
					isWaitingForInputFinish = true;
					DisabledInputWord();
					EnabledText("Bravissimo, hai finito!\n Premi per conoscere il risultato");
					deltaTime = 0;
				}
			}
			else if (isWaitingForInputFinish)
			{
				// GetButton stays true while held, so the second branch waits over a second to
				// keep the tap that opened the feedback from also leaving the scene.
				if (Input.GetButton("Fire1") || Input.GetButton("Jump"))
				{
					if (countTapWaitingForInputFinish == 0)
					{
						countTapWaitingForInputFinish = countTapWaitingForInputFinish + 1;
						DisabledText();
						GenerateFeedback();
						deltaTime = 0;
						SfxPlayer.Play(sfxFinishSound);
					}
					else if (deltaTime > 1)
					{
						SceneManager.LoadScene("SettingTuning");
					}
				}
			}
			deltaTime = deltaTime + Time.deltaTime;
		}
	}
	/// <summary>
	/// int.Parse and float.Parse throw FormatException on empty or non-numeric fields. Speeds are
	/// typed in milliseconds: 500 becomes 0.5 s.
	/// </summary>
	public void change() 
	{ 
		sessione = int.Parse(inputNSession.GetComponent<InputField>().text);
		speed = float.Parse(inputNSpeed.GetComponent<InputField>().text) / 1000f;
		speed2 = float.Parse(inputNSpeed2.GetComponent<InputField>().text) / 1000f;
		nSpace = int.Parse(inputNSpace.GetComponent<InputField>().text);
		sizeFontSpace = int.Parse(inputFont.GetComponent<InputField>().text);
		colorText = inputColor.GetComponent<InputField>().text;
	}

	/// <summary>
	/// Drops the first newline and joins the text around it: for ca\nsa, newStr is ca, then 2
	/// characters from index 3 of the re-read input add sa, giving casa.
	/// </summary>
	string RemoveNewLineAtString(string str){

		string newStr = str;

		if (newStr.Contains('\n'))
		{
			newStr = newStr.Substring(0, newStr.IndexOf('\n'));

			//se la lunghezza della stringa che compare ? maggiore dell'indice dell'a-capo
			if (str.Length > newStr.Length + 1)
			{
				//aggiungo quel che manca dopo l'a-capo
				newStr = newStr + GetInputWord().Substring(str.IndexOf('\n') + 1, str.Length - (newStr.Length + 1));
			}
		}

		return newStr;
	}

	//Metodo per aggiungere lo spazio tra le parole + gestione dimensione del font dello spazio
	string WordWithSpace(string str) { 

		// Spacing follows every letter, the last one too: ab with nSpace 2 and sizeFontSpace 20
		// gives a<size=20>  </size>b<size=20>  </size>; with nSpace 0 or less the word comes back
		// unchanged.
		string strWithSpace = string.Empty;

		//Metto uno spazio per ogni char, quindi tra le due lettere
		for (int i = 0; i < str.Length; i++)
		{
			strWithSpace = strWithSpace + str[i];
			if (nSpace > 0)
			{
				strWithSpace = strWithSpace + "<size=" + sizeFontSpace + ">";
				for (int j = 0; j < nSpace; j++)
				{
					strWithSpace = strWithSpace + " ";
				}
				strWithSpace = strWithSpace + "</size>";
			}
		}
		return strWithSpace;
	}

	/// <summary>
	/// Treats a newline in the typed text as submitting the answer: it removes the first newline
	/// from the field and returns true; with no newline it returns false and leaves the text alone.
	/// </summary>
	public bool FinishKeyboard()
	{

		InputField inputField = InputWordBox.GetComponent<InputField>();

		//definisco a capo con '\n'
		//se c'è '\n'
		if (inputField.text.Contains('\n'))
		{
			//rimuovo il carattere a capo

			inputField.text = inputField.text.Remove(inputField.text.IndexOf('\n'), 1);

			return true;
		}
		return false;
	}

	void CorrectWord()
	{
		SfxPlayer.Play(sfxCorretSound);
		snorlax.GetComponent<Animator>().SetBool("Happy", true);
		// Clears the Pause flag set when the word appeared; ErrorWord does the same.
		snorlax.GetComponent<Animator>().SetBool("Pause", false);
		EnabledParticle();
		EnabledText("Bravissimo, Tocca per andare avanti");
		countCorrectWord++;
	}

	void ErrorWord()
	{
		SfxPlayer.Play(sfxErrorSound);
		snorlax.GetComponent<Animator>().SetBool("Happy", false);
		snorlax.GetComponent<Animator>().SetBool("Pause", false);
		DisabledParticle();
		EnabledText("Hai sbagliato la parola corretta era: " + currentWord + "\n Tocca per andare avanti");
		countErrorWord++;
	}

	void FillListWords(string listName)
	{
		listAllWords = new List<string>();


		if (listName.Equals("Bisillabe"))
		{
			LoadFile("BisillabeTachistoscopeList");
		}
		else if (listName.Equals("Trisillabe"))
		{
			LoadFile("TrisillabeTachistoscopeList");
		}
		else if (listName.Equals("PrimoVocabolario"))
		{
			LoadFile("PrimoVocabolarioTachistoscopeList");
		}
		else
		{
			// Any other list name falls back to this list.
			LoadFile("LessicoElementareTachistoscopeList");
		}


		// NextWord drains this copy, while listAllWords keeps the full list.
		listWordsRemain = new List<string>();

		for (int i = 0; i < listAllWords.Count; i++)
		{
			listWordsRemain.Add(listAllWords[i]);
		}
	}

	/// <summary>
	/// Draws without repeats; once the list is empty, currentWord keeps its last value and that
	/// word is shown again.
	/// </summary>
	void NextWord()
	{
		if (listWordsRemain.Count > 0)
		{
			int i = Random.Range(0, listWordsRemain.Count);
			currentWord = listWordsRemain[i];
			listWordsRemain.RemoveAt(i);
		}
	}

	/// <summary>
	/// The four Start buttons differ only in list name: each re-reads the settings, hides Start,
	/// waits for a tap and loads a fresh list.
	/// </summary>
	public void ButtonStartBisillabe()
	{
		change();
		DisabledButtonStart();
		EnabledText("Tocca per andare avanti");
		isPlaying = true;
		isInputWaiting = true;
		isInBlakWaiting = false;
		isInCharShow = false;
		isShowingWord = false;
		typeOfList = "Bisillabe";
		FillListWords(typeOfList);
		snorlax.SetActive(true);
	}

	public void ButtonStartTrisillabe()
	{
		change();
		DisabledButtonStart();
		EnabledText("Tocca per andare avanti");
		isPlaying = true;
		isInputWaiting = true;
		isInBlakWaiting = false;
		isInCharShow = false;
		isShowingWord = false;
		typeOfList = "Trisillabe";
		FillListWords(typeOfList);
		snorlax.SetActive(true);
	}

	public void ButtonStartPrimoVocabolario()
	{
		change();
		DisabledButtonStart();
		EnabledText("Tocca per andare avanti");
		isPlaying = true;
		isInputWaiting = true;
		isInBlakWaiting = false;
		isInCharShow = false;
		isShowingWord = false;
		typeOfList = "PrimoVocabolario";
		FillListWords(typeOfList);
		snorlax.SetActive(true);
	}
	public void ButtonStartLessicoElementare()
	{
		change();
		DisabledButtonStart();
		EnabledText("Tocca per andare avanti");
		isPlaying = true;
		isInputWaiting = true;
		isInBlakWaiting = false;
		isInCharShow = false;
		isShowingWord = false;
		typeOfList = "LessicoElementare";
		FillListWords(typeOfList);
		snorlax.SetActive(true);
	}

	void EnabledText(string s)
	{
		Canvas.transform.Find("Text").GetComponent<Text>().text = s;
		Canvas.transform.Find("Text").GetComponent<Text>().enabled = true;
	}

	void EnabledInputWord()
	{
		InputWordBox = Instantiate(InputField, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		InputWordBox.transform.parent = Canvas.transform;
		// Assigning transform.parent keeps the world scale, so the local scale is set back to 1
		// under the canvas.
		InputWordBox.transform.localScale = new Vector3(1, 1, 1);
		InputWordBox.GetComponent<InputField>().Select();
	}

	void DisabledInputWord()
	{
		Destroy(InputWordBox);
	}

	void DisabledText()
	{
		Canvas.transform.Find("Text").GetComponent<Text>().enabled = false;
	}

	string GetInputWord()
	{
		// Reads the displayed child Text, not the InputField value.
		return InputWordBox.transform.Find("Text").GetComponent<Text>().text;
	}

	void DisabledButtonStart()
	{
		Canvas.transform.Find("Start").gameObject.SetActive(false);
	}

	void EnabledButtonStart()
	{
		Canvas.transform.Find("Start").gameObject.SetActive(true);
	}

	public void GenerateSnorlax()
	{
		snorlax = Instantiate(SnorlaxPref, new Vector3(4.31f, -2.91f, 0), Quaternion.identity) as GameObject;
	}

	void EliminateSnorlax()
	{
		Destroy(snorlax);
	}

	/// <summary>
	/// Adds every line of the Resources text asset, blank lines included; if the asset is missing,
	/// textAsset is null and reading .text throws.
	/// </summary>
	void LoadFile(string nameFile)
	{
		TextAsset textAsset = Resources.Load(nameFile) as TextAsset;

		using (System.IO.StringReader reader = new System.IO.StringReader(textAsset.text))
		{
			string line = reader.ReadLine();
			while (line != null)
			{
				listAllWords.Add(line);
				line = reader.ReadLine();
			}
		}

	}

	/// <summary>
	/// Grades the correct share with integer products: 30% or less gives one star, 90% or more
	/// gives three, and anything between gives two; 7 of 10 gives 70, which lies between 30 and 90,
	/// so two stars.
	/// </summary>
	void GenerateFeedback()
	{
		GameObject theScreen = Instantiate(FeedbackScreen, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		if (countCorrectWord * 10 <= (countCorrectWord + countErrorWord) * 3)
		{
			theScreen.GetComponent<FeedbackScreen_Script>().SetCommentText("Quasi");
			theScreen.GetComponent<FeedbackScreen_Script>().ActiveStar(1);
		}
		else if (countCorrectWord * 10 >= (countCorrectWord + countErrorWord) * 9)
		{
			theScreen.GetComponent<FeedbackScreen_Script>().SetCommentText("Grande");
			theScreen.GetComponent<FeedbackScreen_Script>().ActiveStar(3);
		}
		else
		{
			theScreen.GetComponent<FeedbackScreen_Script>().SetCommentText("Bravo");
			theScreen.GetComponent<FeedbackScreen_Script>().ActiveStar(2);
		}

		theScreen.GetComponent<FeedbackScreen_Script>().SetRightWrongAnswersText(countCorrectWord, countErrorWord);
	}

	void DisabledParticle()
	{
		// Setting maxParticles to 0 stops new particles from showing; EnabledParticle raises it to
		// 100 after a correct word.
		snorlax.transform.Find("ToonMagic - BubbleSlime Small PS").GetComponent<ParticleSystem>().maxParticles = 0;
	}
	void EnabledParticle()
	{
		snorlax.transform.Find("ToonMagic - BubbleSlime Small PS").GetComponent<ParticleSystem>().maxParticles = 100;
	}
}
