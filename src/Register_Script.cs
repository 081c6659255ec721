/*
 * Runs the registration form: the sex buttons store a choice, and the create button checks the
 * user name, the password pair, the full name and that choice in this order, logging and playing
 * the wrong sound at the first failure. A user name already found at an even line of
 * Account/login.txt is rejected. On success CreateAccount writes the files, ReadAccount parses the
 * new account file into Data as the current account, and broadcasts close the register screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine.UI;
using System;
using UnifiedIO;

public class Register_Script : MonoBehaviour {

	private GameObject DataObject;

	private Data_Script Data;

	public AudioClip SfxButtonRegisterCorrect;
	public AudioClip SfxButtonRegisterWrong;

	/// <summary>
	/// Empty until a sex button is pressed; registration is refused while it holds neither "Male"
	/// nor "Famale".
	/// </summary>
	string sex=string.Empty;

	// Use this for initialization
	void Start () {
		FindData();
		
		
	}


	// Update is called once per frame
	void Update () {


		
	}
	

	private void FindData() {
		Data=Data_Script.GetInstance();
	}

	/// <summary>
	/// Disables the pressed button and re-enables the other, so the disabled one marks the current
	/// choice.
	/// </summary>
	public void ButtonMan() {
		sex="Male";
		transform.FindChild ("Man").GetComponent<Button> ().interactable = false;
		transform.FindChild ("Woman").GetComponent<Button> ().interactable = true;
	}

	public void ButtonWoman() {
		sex="Famale";
		transform.FindChild ("Woman").GetComponent<Button> ().interactable = false;
		transform.FindChild ("Man").GetComponent<Button> ().interactable = true;
	}

	public void ButtonCreateAccount() {

		string user=transform.FindChild ("InputFieldUser").FindChild("Text").GetComponent<Text> ().text;
		string pass=transform.FindChild ("InputFieldPassword").GetComponent<InputField> ().text;
		string repPass=transform.FindChild ("InputFieldRepitPassword").GetComponent<InputField> ().text;
		string nameAndSurname=transform.FindChild ("InputFieldNmeSurname").FindChild("Text").GetComponent<Text> ().text;
		

		// The name must have at least two characters and no character that is invalid in a file
		// name, because it becomes part of the path Account/<user>Account.txt.
		if(user.Length>1 && user.IndexOfAny(System.IO.Path.GetInvalidFileNameChars())<0) {

			string path="Account/login.txt";
			// Even indexes hold user names and odd ones password hashes, so the loop steps by two;
			// the same list goes to CreateAccount, so the new pair is appended to the existing
			// contents.
			List<string> lines=File.ReadLines(path).ToList();
			bool userPresent=false;
			for(int i=0; i<lines.Count;i=i+2) {
				if(i%2==0 && lines[i].Equals(user)) {
					userPresent=true;
				}
			}
			if(userPresent) {
				
				UnityEngine.Debug.Log ("Error, username già esistente");
				SfxPlayer.Play(this.SfxButtonRegisterWrong);
			}
			else if(pass.Length>=1 && pass.Equals(repPass)) {
				
				if(nameAndSurname.Length>=1) {
					if(sex.Equals("Male") || sex.Equals("Famale")) {
						SfxPlayer.Play(this.SfxButtonRegisterCorrect);
						// CreateAccount must write the per-user file before ReadAccount reads it
						// back.
						CreateAccount (user, pass, nameAndSurname, sex, lines);
						ReadAccount(user);
						Messenger.Broadcast("DestroyRegister");
						Messenger.Broadcast("EnabledPickEgg");
					}
					else {
						UnityEngine.Debug.Log ("Error, sesso non inserito");
						SfxPlayer.Play(this.SfxButtonRegisterWrong);
					}
				}
				else {
					UnityEngine.Debug.Log ("Error, nome e cognome non validi");
					SfxPlayer.Play(this.SfxButtonRegisterWrong);
				}
			}
			else {
				UnityEngine.Debug.Log ("Error, pass non valida");
				SfxPlayer.Play(this.SfxButtonRegisterWrong);
			}
		}
		else {
			UnityEngine.Debug.Log ("Error, User non valido");
			SfxPlayer.Play(this.SfxButtonRegisterWrong);
		}
	}

	/// <summary>
	/// Writes six lines per user: name, hash, full name, sex, a tutor flag that is true when the
	/// name contains "#tutor", and the creation time, which ReadAccount later parses as
	/// dateOfBirth.
	/// </summary>
	private void CreateAccount(string user, string pass, string nameAndSurname, string sex, List<string> lines) {
		string path="Account/login.txt";
		//La password si salva solo come hash con un sale casuale
		pass=Account.HashPassword(pass, System.Security.Cryptography.RandomNumberGenerator.GetBytes(16));
		
		lines.Add (user);
		lines.Add (pass);
		File.WriteLines(path,lines);
		
		// A fresh list, so the per-user file gets none of the login.txt lines.
		lines=new List<string>();
		lines.Add (user);
		lines.Add (pass);
		path="Account/" + user + "Account.txt";
		lines.Add (nameAndSurname);
		lines.Add (sex);
		lines.Add (user.Contains("#tutor").ToString());
		lines.Add (DateTime.Now.ToLocalTime().ToString());
		File.WriteLines(path,lines);

		UnityEngine.Debug.Log ("Account creato");
	}

	/// <summary>
	/// Maps lines to fields by position; lines after the sixth match no case and are ignored. A
	/// missing file or an unparsable flag or date is only logged, and the current account then
	/// stays as it was.
	/// </summary>
	public void ReadAccount(string user) {

		try {
			string path="Account/" + user + "Account.txt";

			List<string> lines=File.ReadLines(path).ToList();
			
			
			
			Account account=new Account();
			int counter=0;
			foreach(string line in lines) {
				switch(counter) {
					
				case 0:
					account.user=line;
					account.settingsGame.ReadSpeed(line);
					counter++;
					continue;
					
				case 1:
					account.password=line;
					counter++;
					continue;
					
				case 2:
					account.nameAndSurname=line;
					counter++;
					continue;
					
					
				case 3:
					account.sex=line;
					counter++;
					continue;
					
				case 4:
					account.tutor=Boolean.Parse(line);
					counter++;
					continue;
					
				case 5:
					account.dateOfBirth=DateTime.Parse(line);
					counter++;
					continue;
				}
				
				
				
			}

			Data.setCurrentAccount(account);
		}
		catch(Exception e) {
			UnityEngine.Debug.Log (e.Message);
		}

	}
}
