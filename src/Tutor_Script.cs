/*
 * Drives the tutor panel: Start lists every user of Account/login.txt as a button, and a button
 * click calls SelectUser, which fills the input fields from that account's settings. Each end-edit
 * handler parses its field and saves the new value for the selected user. The export methods read
 * a user's binary statistics files into the two shared lists and turn them into CSV files on the
 * desktop, either a pair per user or one summary file per game for all users. email_send mails a
 * file as an attachment over SMTP.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnifiedIO;
using System.IO;
using System;
using System.Net.Mail;
using System.Net;
using File = UnifiedIO.File;
using Path = UnifiedIO.SystemIO.Path;

public class Tutor_Script : MonoBehaviour {


	/// <summary>
	/// Prefab instantiated once per user by LoadUser; its object name and caption become the user
	/// name.
	/// </summary>
	public GameObject ButtonTutor;

	//Server SMTP per l'invio delle statistiche
	public string smtpHost="smtp.gmail.com";
	public int smtpPort=587;

	GameObject scrollBox;

	/// <summary>
	/// Null until SelectUser runs; the edit handlers and the single-user export do nothing while it
	/// is null.
	/// </summary>
	Account accountUser;

	InputField speedReaderSpeed;
	InputField tachistoscopeSpeed;
	InputField tachistoscopeSpace;
	InputField tachistoscopeColor;
	InputField sessionNumber;

	/// <summary>
	/// Replaced by each ReadFile call for one user; the Write and summary methods use whatever the
	/// last read left, so every write must follow the read for the same user.
	/// </summary>
	List<DataGameTachistoscope> listDataTachistoscope;
	List<DataGameSpeedReader> listDataSpeedReader;

	/// <summary>
	/// User names in login.txt order, filled by LoadUser; the all-user exports iterate over it.
	/// </summary>
	List<string> allUsers=new List<string>();


	// Use this for initialization
	void Start () {

		scrollBox=transform.FindChild ("ScrollBox").FindChild ("Panel").gameObject;

		// LoadUser parents the buttons to scrollBox, so it must run after scrollBox is found.
		LoadUser ();

		speedReaderSpeed=transform.FindChild ("SpeedReaderSpeed").GetComponent<InputField>();
		tachistoscopeSpeed=transform.FindChild ("TachistoscopeSpeed").GetComponent<InputField>();
		tachistoscopeSpace=transform.FindChild ("TachistoscopeSpace").GetComponent<InputField>();
		tachistoscopeColor=transform.FindChild ("TachistoscopeColor").GetComponent<InputField>();
		sessionNumber=transform.FindChild ("SessionNumber").GetComponent<InputField>();
	}

	void LoadUser() {

		string path="Account/login.txt";
		List<string> lines=File.ReadLines(path).ToList();
		for(int i=0; i<lines.Count; i=i+2) {

			// Even indexes hold names and odd ones hashes; a name without a following hash line
			// gets no button.
			if(i+1 < lines.Count) {

				GameObject buton=(GameObject)Instantiate(ButtonTutor, new Vector3(0,0,0), Quaternion.identity);
				buton.name=lines[i];
				buton.transform.FindChild ("Text").GetComponent<Text>().text=lines[i];
				buton.transform.SetParent(scrollBox.transform);
				buton.transform.localScale=new Vector3(1,1,1);
				// Row k = i/2 sits at y = -60 - 100k, so the third user (i = 4) is at -260; each
				// button also lowers the panel's bottom offset by 50 to lengthen the scroll area.
				buton.GetComponent<RectTransform>().anchoredPosition= new Vector3(250, - 60 - (i/2)*100, 0);
				scrollBox.GetComponent<RectTransform>().offsetMin=new Vector2(scrollBox.GetComponent<RectTransform>().offsetMin.x, scrollBox.GetComponent<RectTransform>().offsetMin.y - 50);

				allUsers.Add(lines[i]);
			}
		}
	}


	public void SelectUser(Account account) {

		accountUser=account;
		accountUser.settingsGame.ReadSpeed(accountUser.user);

		transform.FindChild ("User").GetComponent<Text>().text=accountUser.user;
		transform.FindChild ("Name").GetComponent<Text>().text=accountUser.nameAndSurname;

		// Speeds are stored in seconds and shown as truncated milliseconds: 0.2549 appears as 254.
		int value= (int)(accountUser.settingsGame.getSpeedReaderSpeed()*1000);
		speedReaderSpeed.text=value.ToString();

		value= (int)(accountUser.settingsGame.getTachistoscopeSpeed()*1000);
		tachistoscopeSpeed.text=value.ToString();

		value=accountUser.settingsGame.getTachistoscopeSpace();
		tachistoscopeSpace.text=value.ToString();

		value=accountUser.settingsGame.getTachistoscopeColor();
		tachistoscopeColor.text=value.ToString();

		value=accountUser.settingsGame.getMatchSession();
		sessionNumber.text=value.ToString();

	}
	public void EndEditTachistoscopeSpeed() {
		// Non-numeric input is ignored. The value is saved through a fresh SettingsGame loaded
		// with ReadSpeed for the user, and the milliseconds are divided by 1000.0f, so 250 is
		// saved as 0.25.
		if(accountUser!=null && Int32.TryParse(tachistoscopeSpeed.text, out int tempSpeed)) {
			
			SettingsGame s=new SettingsGame();
			s.ReadSpeed(accountUser.user);
			s.setTachistoscopeSpeed(tempSpeed/1000.0f,accountUser.user);
		}
	}

	public void EndEditSpeedReaderSpeed() {

		if(accountUser!=null && Int32.TryParse(speedReaderSpeed.text, out int tempSpeed)) {
			
			SettingsGame s=new SettingsGame();
			s.ReadSpeed(accountUser.user);
			s.setSpeadReaderSpeed(tempSpeed/1000.0f,accountUser.user);
		}
	}
	
	public void EndEditTachistoscopeSpace() {

		// Space, color and session are saved as entered, without scaling.
		if(accountUser!=null && Int32.TryParse(tachistoscopeSpace.text, out int space)) {
			
			SettingsGame s=new SettingsGame();
			s.ReadSpeed(accountUser.user);
			s.setTachistoscopeSpace(space,accountUser.user);
		}
	}
	
	public void EndEditTachistoscopeColor() {
		if(accountUser!=null && Int32.TryParse(tachistoscopeColor.text, out int color)) {
			
			SettingsGame s=new SettingsGame();
			s.ReadSpeed(accountUser.user);
			s.setTachistoscopeColor(color,accountUser.user);
		}
	}
	
	public void EndEditSession() {

		if(accountUser!=null && Int32.TryParse(sessionNumber.text, out int session)) {
			
			SettingsGame s=new SettingsGame();
			s.ReadSpeed(accountUser.user);
			s.setMatchSession(session,accountUser.user);
		}
	}

	public void ExportOneUser(){
		if(accountUser!=null) {
			// Each read is followed at once by its write because the write uses the shared list.
			ReadFileTachistoscope(accountUser.user);
			WriteSelectedUserTachistoscope(accountUser.user);
			ReadFileSpeedReader(accountUser.user);
			WriteSelectedUserSpeedReader(accountUser.user);
			UnityEngine.Debug.Log("File creati con successo!");
		}
		
	}

	public void ExportAllUser(){
		
		
		foreach(string user in allUsers) {
			ReadFileTachistoscope(user);
			WriteSelectedUserTachistoscope(user);
			ReadFileSpeedReader(user);
			WriteSelectedUserSpeedReader(user);
		}
		UnityEngine.Debug.Log("File creati con successo!");

	}

	/// <summary>
	/// Builds one line per user that has any record, made of one block per session: first date and
	/// list, session number, win and loss counts, first and last speed, space and color. Blocks are
	/// appended to the same line, each ending with a semicolon.
	/// </summary>
	public void ExportAllUserInOneFileTachistoscope() {

		List<string> lines=new List<string> ();
		lines.Add ("utente;data;lista;n sessione;corrette;sbagliate;vel iniziale;vel finale;n space iniziale;n space finale;colore iniziale;colore finale");

		string line=string.Empty;
		DateTime date;//data iniziale
		string listName=string.Empty; //lista utilizzata
		int win; //numero partite vinte
		int loses; //numero partite perse
		int sInit; //speed inizile
		int sEnd; //speed finale
		int nSpaceInit; //nSpace iniziale
		int nSpaceEnd; //nSpace finale
		int colorInit; //colorNum iniziale
		int colorEnd; //colorNum finale
		bool init; //Servie per salvare le variabili iniziali

		int numSession;//numero sessione

		foreach(string user in allUsers) {

			line=user + ";";
			date=DateTime.Now;
			listName=string.Empty;
			win=0;
			loses=0;
			// Reset values kept until the first record of a session overwrites them.
			sInit=-9999;
			sEnd=-9999;
			nSpaceInit=-9999;
			nSpaceEnd=-9999;
			colorInit=0;
			colorEnd=0;
			numSession=1;

			init=true;

			ReadFileTachistoscope(user);
			
			if(listDataTachistoscope.Count>0) {
				foreach(DataGameTachistoscope d in listDataTachistoscope) {
					
					// Records are grouped in file order: a change of nSession closes the current
					// block. With sessions 1, 1, 2, the third record writes the block for session
					// 1 with two results, then starts a new block from itself.
					if(numSession==d.nSession) {
						if(d.win) {
							win++;
						}
						else {
							loses++;
						}
						if(init) {
							sInit=d.speed;
							nSpaceInit=d.nSpace;
							colorInit=d.colorNum;
							listName=d.listName;
							date=d.date;
							init=false;
						}
						sEnd=d.speed;
						nSpaceEnd=d.nSpace;
						colorEnd=d.colorNum;
					}
					else {
						// When the first record is not of session 1, nothing has been counted yet
						// and no block is written for session 1.
						if(loses>0 || win>0) {
							line +=  date + ";" + listName + ";" + numSession + ";" + win + ";" + loses + ";" + sInit + ";" + sEnd + ";" + nSpaceInit + ";" + nSpaceEnd + ";" + colorInit + ";" + colorEnd + ";";
						}
						//Le sessioni lasciate senza risposte non hanno righe nel file
						numSession=d.nSession;
						date=DateTime.Now;
						listName=string.Empty;
						win=0;
						loses=0;
						sInit=-9999;
						sEnd=-9999;
						nSpaceInit=-9999;
						nSpaceEnd=-9999;
						colorInit=0;
						colorEnd=0;

						if(d.win) {
							win++;
						}
						else {
							loses++;
						}

						sInit=d.speed;
						nSpaceInit=d.nSpace;
						colorInit=d.colorNum;
						listName=d.listName;
						date=d.date;
						init=false;

						sEnd=d.speed;
						nSpaceEnd=d.nSpace;
						colorEnd=d.colorNum;
					}
				}
				if(loses>0 || win>0) {
					line +=  date + ";" + listName + ";" + numSession + ";" + win + ";" + loses + ";" + sInit + ";" + sEnd + ";" + nSpaceInit + ";" + nSpaceEnd + ";" + colorInit + ";" + colorEnd + ";";
				}
				// Users without records are skipped, since the line is only added inside this
				// check.
				lines.Add(line);
			}
			

		}
		string path="AllUsersTachistoscope.csv";
		// Written to the desktop through WriteLinesOnPc rather than under Account.
		File.WriteLinesOnPc(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)+"/"+path,lines);
		UnityEngine.Debug.Log("File creato con successo!");

	
	}

	public void ExportAllUserInOneFileSpeedReader() {
		

		List<string> lines=new List<string> ();
		lines.Add ("utente;data;n sessione;corrette;sbagliate;vel iniziale;vel finale;num lettere medio");
		
		string line=string.Empty;
		DateTime date;
		int win; //numero partite vinte
		int loses; //numero partite perse
		int sInit; //speed inizile
		int sEnd; //speed finale
		int nChar=0;
		int numSession;//numero sessione
		bool init; //Servie per salvare le variabili iniziali
		
		foreach(string user in allUsers) {
			
			line=user + ";";
			date=DateTime.Now;
			win=0;
			loses=0;
			sInit=-9999;
			sEnd=-9999;
			nChar=0;
			numSession=1;
			
			init=true;
			
			ReadFileSpeedReader(user);
			
			if(listDataSpeedReader.Count>0) {
				foreach(DataGameSpeedReader d in listDataSpeedReader) {
					
					if(numSession==d.nSession) {
						if(d.win) {
							win++;
						}
						else {
							loses++;
						}
						if(init) {
							sInit=d.speed;
							date=d.date;
							init=false;
						}
						sEnd=d.speed;
						nChar+=d.nCharSentence;

					}
					else {

						if(loses>0 || win>0) {
							// Average letters per answer with integer division: three answers of
							// 20, 25 and 31 letters give 76/3 = 25.
							nChar=nChar/(win+loses);

							line += date + ";" + numSession + ";" + win + ";" + loses + ";" + sInit + ";" + sEnd + ";" + nChar + ";";
						}
						//Le sessioni lasciate senza risposte non hanno righe nel file
						numSession=d.nSession;
						date=DateTime.Now;
						win=0;
						loses=0;
						sInit=-9999;
						sEnd=-9999;
						nChar=0;

						if(d.win) {
							win++;
						}
						else {
							loses++;
						}
						
						sInit=d.speed;
						date=d.date;
						init=false;
						
						sEnd=d.speed;
						nChar+=d.nCharSentence;

					}
				}
				if(loses>0 || win>0) {
					nChar=nChar/(win+loses);
					line += date + ";" + numSession + ";" + win + ";" + loses + ";" + sInit + ";" + sEnd + ";" + nChar + ";";
				}
				lines.Add(line);
			}
			
			
		}
		string path="AllUsersSpeedReader.csv";
		File.WriteLinesOnPc(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)+"/"+path,lines);
		UnityEngine.Debug.Log("File creato con successo!");
		
		
		
	}


	/// <summary>
	/// The statistics file is a sequence of length-prefixed strings read with ReadString, eight per
	/// record in the order of the cases; counter%8 picks the field and the eighth completes the
	/// record. The loop ends when a guarded ReadString throws at the end of the stream, dropping an
	/// incomplete last record; the first ReadString and every Parse are outside the guard and throw
	/// out of the method.
	/// </summary>
	private void ReadFileTachistoscope(string user) {

		listDataTachistoscope=new List<DataGameTachistoscope>();

		if(File.Exists("Account/" + user + "TachistoscopeStatisticGame.txt")) {

			int counter=0;
			Stream s = File.GetReadStream("Account/" + user + "TachistoscopeStatisticGame.txt");
			using (BinaryReader reader = new BinaryReader(s)) {
				String fileString=reader.ReadString();
				DataGameTachistoscope data=new DataGameTachistoscope();
				// ReadString never returns null, so only the catch below ends the loop.
				while(fileString != null) {
					switch(counter%8) {
						
					case 0:
						data.date=DateTime.Parse(fileString);
						break;
						
					case 1:
						data.listName=fileString;
						break;
						
					case 2:
						data.win= Boolean.Parse(fileString);
						break;
						
					case 3:
						data.speed= Int32.Parse(fileString);							
						break;
						
					case 4:
						data.nSpace= Int32.Parse(fileString);
						break;
						
					case 5:
						data.colorNum= Int32.Parse(fileString);
						break;
						
					case 6:
						data.word=fileString;
						
						break;
					
					case 7:
						data.nSession= Int32.Parse(fileString);
						
						listDataTachistoscope.Add(data);
						data=new DataGameTachistoscope();
						break;
						
					}
					
					
					try {
						fileString = reader.ReadString();
					}
					catch(Exception e) {
						UnityEngine.Debug.Log(e.Message);
						fileString=null;
						
					}
					counter++;
					
				}
			}
		}
	}

	private void WriteSelectedUserTachistoscope(string u) {

		if(u!=null && u != string.Empty) {
			
			// One CSV per user on the desktop, headed by the user name and the full name read from
			// the account file, then one row per record of the last read.
			string path=u + "Tachistoscope.csv";
			List<string> lines=new List<string>();
			Account account=new Account();
			account.ReadAccount(u);

			lines.Add ("Utente:;" + u + ";" + account.nameAndSurname);
			lines.Add (" ");
			lines.Add ("Data;lista;corretta;velocità;n space;colore;parola;n sessione");

			foreach(DataGameTachistoscope d in listDataTachistoscope) {

				string tempTexr=d.date + ";" + d.listName + ";" + d.win + ";" + d.speed + ";" + d.nSpace + ";" + d.colorNum + ";" + d.word + ";" + d.nSession;

				lines.Add(tempTexr);
			}
			
			File.WriteLinesOnPc(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)+"/"+path,lines);

		}


	}

	private void WriteSelectedUserSpeedReader(string u) {
		
		if(u!=null && u != string.Empty) {
			
			string path=u + "SpeadReader.csv";
			List<string> lines=new List<string>();
			Account account=new Account();
			account.ReadAccount(u);
			
			lines.Add ("Utente:;" + u + ";" + account.nameAndSurname);
			lines.Add (" ");
			lines.Add ("Data;corretta;velocità;n lettere;frase;n sessione");
			
			foreach(DataGameSpeedReader d in listDataSpeedReader) {
				
				string tempTexr=d.date + ";" + d.win + ";" + d.speed + ";" + d.nCharSentence + ";" + d.nSentence + ";" + d.nSession;
				
				lines.Add(tempTexr);
			}

			File.WriteLinesOnPc(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) +"/"+ path, lines);

		}
	}

	/// <summary>
	/// Same scheme as ReadFileTachistoscope with six strings per record.
	/// </summary>
	private void ReadFileSpeedReader(string user) {
		
		listDataSpeedReader=new List<DataGameSpeedReader>();
		
		if(File.Exists("Account/" + user + "SpeedReaderStatisticGame.txt")) {
			
			int counter=0;
			Stream s = File.GetReadStream("Account/" + user + "SpeedReaderStatisticGame.txt");
			using (BinaryReader reader = new BinaryReader(s)) {
				String fileString=reader.ReadString();
				DataGameSpeedReader data=new DataGameSpeedReader();
				while(fileString != null) {
					switch(counter%6) {
						
					case 0:
						data.date=DateTime.Parse(fileString);
						break;


					case 1:
						data.win= Boolean.Parse(fileString);
						break;
						
					case 2:
						data.speed= Int32.Parse(fileString);							
						break;
						
					case 3:
						data.nCharSentence= Int32.Parse(fileString);
						break;
						
					case 4:
						data.nSentence= Int32.Parse(fileString);
						break;
						
					case 5:
						data.nSession= Int32.Parse(fileString);
						
						listDataSpeedReader.Add(data);
						data=new DataGameSpeedReader();
						break;
						
					}
					
					
					try {
						fileString = reader.ReadString();
					}
					catch(Exception e) {
						UnityEngine.Debug.Log(e.Message);
						fileString=null;
						
					}
					counter++;
					
				}
			}
		}
	}

	/// <summary>
	/// Sends the file at path as an attachment over SMTP with SSL on smtpHost and smtpPort, naming
	/// user u in the body. Only SmtpException is caught and logged; other failures, such as a
	/// missing file, propagate. The using declaration disposes the message when the method returns.
	/// </summary>
	public void email_send(string path, string u)
	{
		using MailMessage mail =new MailMessage();
		
		SmtpClient SmtpServer=new SmtpClient(smtpHost);
		
		mail.From= new MailAddress("library.stats@mail.example");
		
		mail.To.Add("library.stats@mail.example");

		mail.Subject= "The Library Tower";

		mail.Body="File excel di statistica dell'app The Library Tower. \nUtente: " +u;

		Attachment attachment=new Attachment(Path.GetFullPath(path));
		
		mail.Attachments.Add(attachment);

		SmtpServer.Port=smtpPort;

		SmtpServer.UseDefaultCredentials = false;

		SmtpServer.Credentials=new NetworkCredential("library.stats@mail.example","YOUR_SMTP_PASSWORD");
		
		SmtpServer.EnableSsl=true;
		try
		{
			SmtpServer.Send (mail);
		}
		catch (SmtpException ex)
		{
			UnityEngine.Debug.Log ("Expection: \n" + ex.ToString());
			
		}
		
	}


}
