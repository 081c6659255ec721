/*
 * Checks typed credentials against the saved account list and routes the player: a special tutor
 * login opens the Tutor scene, a known user with a monster goes to the menu, and a known user
 * without one goes to egg picking. Other buttons switch to registration or load the Credits and
 * EditorList scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using UnifiedIO;
using UnityEngine.SceneManagement;

public class Login_Script : MonoBehaviour
{
    private GameObject DataObject;
    private Data_Script Data;
    public AudioClip SfxButtonEnterCorrect, SfxButtonEnterWrong;
    // Use this for initialization
    void Start()
    {
        FindData();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void FindData()
    {

        Data = Data_Script.GetInstance();

    }


    public void ButtonLogin()
    {
        //Lettura di tutti gli utenti salvati
        string userLogin = "Account/login.txt";
        // login.txt holds alternating lines: a username followed by its stored password entry.
        List<string> list = File.ReadLines(userLogin).ToList<string>();

        string user = this.transform.FindChild("InputFieldUser").FindChild("Text").GetComponent<Text>().text;
        string pass = this.transform.FindChild("InputFieldPassword").GetComponent<InputField>().text;


        //Installazione tutor
        if (user.Equals("#tutor") && string.Compare(pass,"TUTOR_PASSWORD",true)==0) {

            SfxPlayer.Play(SfxButtonEnterCorrect);
            SceneManager.LoadScene("Tutor");
            return;
        
        }
        
        //Controllo se l'utente è contenuto nel file
        bool trovato = false;
        // Steps through the list in pairs; the i+1 check ignores a trailing username with no
        // password line.
        for (int i = 0; i < list.Count; i=i+2)
        {
          
            if(i+1 < list.Count && list[i].Equals(user) && Account.CheckPassword(pass, list[i+1]))
                trovato = true;

        }

        if (trovato)
        {
            Debug.Log("Username e Password ok");
            SfxPlayer.Play(SfxButtonEnterCorrect);

            //Carica account
            Data.ReadAccount(user);

            //Carica monster
            if (Data.ReadMonster(user))
            {

                Debug.Log("loggato");

                Messenger.Broadcast("DestroyLogin");
                Messenger.Broadcast("DestroyPickEgg");
                Messenger.Broadcast("DestroyRegister");
                
                Messenger.Broadcast("EnabledMenu");

            }
            else
            {

                Messenger.Broadcast("DestroyLogin");
                Messenger.Broadcast("EnabledPickEgg");
            }

        }
        else
        {
            Debug.Log("Username o Password errate");
            SfxPlayer.Play(SfxButtonEnterWrong);
        }
    }

    public void ButtonRegister()
    {

        Messenger.Broadcast("DisabledLogin");
        Messenger.Broadcast("EnabledRegister");

    }

    public void ButtonCredits() {

        SceneManager.LoadScene("Credits");
    }

    public void ButtonCreateList() {

        SceneManager.LoadScene("EditorList");
    
    }

}
