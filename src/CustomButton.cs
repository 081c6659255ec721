using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using UnifiedIO;
using System.Linq;

public class CustomButton : MonoBehaviour {
	//Variabili da settare da Unity
	//Testo del nome della lista
	public Text m_TextName;
	//Bottone di destra
	[SerializeField]
	private Button m_Right;
	//Bottone di sinistra
	[SerializeField]
	private Button m_Left;
	//Bottone principale, genelmente quello di avvio
	[SerializeField]
	private Button m_PrincipalButton;
	//Current index
	private int m_CurrentIndex;

	//Lista di stringhe delle liste
	private List<string> m_CustomLists = new List<string> ();
	// Use this for initialization
	void Start () {
		//Aggiorna il menu
		RefrashList ();
	}

	//Bottone di destra
	public void Right()
	{
		//Se non è stato settato permetti al programma di andare avanti
		if (m_TextName == null || m_Right == null || m_Left == null)
			return;
		
		//Incremento l'indice
		m_CurrentIndex++;
		//Se sono rimasto troppo avanti faccio ripartire
		if (m_CurrentIndex >= m_CustomLists.Count) {
			// Wrap around to the first list; the caller must make sure the list is not empty, or
			// the index goes past the end.
			m_CurrentIndex = 0;
		}
		//Se è valido
		if (m_CustomLists [m_CurrentIndex].Length > ".txt".Length) {
			// Taking off ".text".Length-1 removes four characters, the length of ".txt", so
			// "Animali.txt" shows as "Animali".
			m_TextName.text = m_CustomLists [m_CurrentIndex].Substring (0, m_CustomLists [m_CurrentIndex].Length - (".text".Length-1));
		}
	}

	//Bottone di sinistra
	public void Left()
	{
		//Se non è stato settato permetti al programma di andare avanti
		if (m_TextName == null || m_Right == null || m_Left == null)
			return;

		//Decremento l'indice
		m_CurrentIndex--;
		//Se ho superato l'indice minimo allora risetto al massimo
		if (m_CurrentIndex < 0) {
			// With an empty list this gives -1, so the indexing below only works when at least one
			// list exists.
			m_CurrentIndex = m_CustomLists.Count - 1;
		}
		//Se è valido
		if (m_CustomLists [m_CurrentIndex].Length > ".txt".Length) {
			m_TextName.text = m_CustomLists [m_CurrentIndex].Substring (0, m_CustomLists [m_CurrentIndex].Length - (".text".Length-1));
		}
	}

	//Contorlla che le cartelle necesarie esistano per modificare e applicare la lista dei nomi
	void ExistFolder()
	{
		//Stringa per la cartella
		string m_FolderPath = "Account/CustomLists/";
		//Svuoto la lista contenente l'elenco dei nomi
		m_CustomLists.Clear ();

		//Controllo che la cartella esista e il Catalogo dei nomi esista
		if (Directory.Exists (m_FolderPath) && File.Exists (m_FolderPath + "NameOfListTachistoscope.txt")) {
			//Carico la lista
			m_CustomLists = File.ReadLines (m_FolderPath + "NameOfListTachistoscope.txt").ToList();
		}
	}

	//Aggiorna la lista (di default binding su variabili Unity
	public void RefrashList()
	{
		//Se non sono settate le variabili disabilita tutto
		if (m_TextName == null || m_Right == null || m_Left == null)
			return;
		//cerco la lista
		ExistFolder ();
		//Resetto indice corrente
		m_CurrentIndex = 0;
		//CAso in cui non ci sia nulla
		if (m_CustomLists.Count == 0) 
		{
			// The start button is optional; the arrows are disabled when there are no lists and
			// enabled again once there are.
			if (m_PrincipalButton != null)
				m_PrincipalButton.interactable = false;
			
			m_Left.interactable = false;
			m_Right.interactable = false;
		} else {
			if (m_PrincipalButton != null)
				m_PrincipalButton.interactable = true;
			m_Left.interactable = true;
			m_Right.interactable = true;
			m_TextName.text = m_CustomLists [m_CurrentIndex].Substring (0, m_CustomLists [m_CurrentIndex].Length - (".text".Length-1));
		}
	}

	//Rimozione di una lista
	public void RemoveList()
	{
		//Se c'è almeno un elemento
		if (m_CustomLists.Count > 0) 
		{
			//Stringa da rimuovere
			string removeString = m_CustomLists [m_CurrentIndex];
			//Stringa per la cartella
			string m_FolderPath = "Account/CustomLists/";
			//Controllo che la cartella esista e il Catalogo dei nomi esista
			if (Directory.Exists (m_FolderPath) && File.Exists (m_FolderPath + removeString)) {
				//Cancello il file della lista
				File.Delete(m_FolderPath + removeString);
			}
			//Rimuovo la stringa dall'elenco dei nomi
			m_CustomLists.RemoveAt (m_CurrentIndex);
			//Riscrivo su file il list
			File.WriteLines (m_FolderPath + "NameOfListTachistoscope.txt", m_CustomLists);
			//Resetto indice corrente
			m_CurrentIndex--;
			// After removing, the selection moves to the previous entry, or stays at 0 if the
			// first one was removed.
			if (m_CurrentIndex < 0) {
				m_CurrentIndex = 0;
			}
			//Se è valido
			if (m_CustomLists.Count > 0 && m_CustomLists [m_CurrentIndex].Length > ".txt".Length) {
				m_TextName.text = m_CustomLists [m_CurrentIndex].Substring (0, m_CustomLists [m_CurrentIndex].Length - (".text".Length-1));
			}
			//Tolta l'ultima lista, le frecce e l'avvio si disabilitano
			if (m_CustomLists.Count == 0)
				RefrashList ();
		}
	}
}
