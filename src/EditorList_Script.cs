using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using UnifiedIO;
using UnityEngine.SceneManagement;

//Scena EditorList: crea le liste di parole del tachistoscopio lette da CustomButton
public class EditorList_Script : MonoBehaviour {

	public AudioClip SfxButtonSaveCorrect, SfxButtonSaveWrong;

	//Salva la lista scritta: il nome e le parole, una per riga
	public void ButtonSave() {

		string name=transform.FindChild ("InputFieldName").GetComponent<InputField> ().text.Trim();
		List<string> words=transform.FindChild ("InputFieldWords").GetComponent<InputField> ().text.Split('\n').Select(w => w.Trim()).Where(w => w.Length>0).ToList();

		string folder="Account/CustomLists/";
		string catalogue=folder + "NameOfListTachistoscope.txt";
		List<string> lists=new List<string>();
		if(File.Exists(catalogue))
			lists=File.ReadLines(catalogue).ToList();

		if(name.Length<1 || name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars())>=0) {
			Debug.Log ("Error, nome della lista non valido");
			SfxPlayer.Play(SfxButtonSaveWrong);
		}
		else if(lists.Contains(name + ".txt")) {
			Debug.Log ("Error, lista già esistente");
			SfxPlayer.Play(SfxButtonSaveWrong);
		}
		else if(words.Count==0) {
			Debug.Log ("Error, lista senza parole");
			SfxPlayer.Play(SfxButtonSaveWrong);
		}
		else {
			//Creo la cartella, aggiungo il nome al catalogo e scrivo la lista
			if(!Directory.Exists(folder))
				Directory.Create(folder);
			lists.Add(name + ".txt");
			File.WriteLines(catalogue, lists);
			File.WriteLines(folder + name + ".txt", words);
			Debug.Log ("Lista " + name + " salvata");
			SfxPlayer.Play(SfxButtonSaveCorrect);
		}
	}

	//Torna al menu
	public void ButtonBack() {

		SceneManager.LoadScene("MainMenu");
	}
}
