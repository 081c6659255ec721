/*
 * Shows, hides or destroys the title screen's panels in answer to named Messenger broadcasts.
 * Start prepares the sound and music players, registers one handler per message, and, when
 * Data_Script already holds an account with a monster, removes the login steps and opens the menu
 * with music at once.
 */
using UnityEngine;

public class CanvasController : MonoBehaviour {

    public GameObject Logo, Login, Register, PickEgg, Menu, Hero, Music;

    // Use this for initialization
    void Start () {
        SfxPlayer.Initialize();
        MusicPlayer.Instance.Init();

        // Each handler is an instance method, so Messenger drops it once this component is
        // destroyed, for example by a scene load.
        Messenger.AddListener("EnabledLogin", EnabledLogin);
        Messenger.AddListener("DisabledLogin", DisabledLogin);
        Messenger.AddListener("DestroyLogin", DestroyLogin);
        Messenger.AddListener("EnabledRegister", EnabledRegister);
        Messenger.AddListener("DestroyRegister", DestroyRegister);
        Messenger.AddListener("EnabledPickEgg", EnabledPickEgg);
        Messenger.AddListener("DestroyPickEgg", DestroyPickEgg);
        Messenger.AddListener("EnabledMenu", EnabledMenu);
        Messenger.AddListener("DisabledMenu", DisabledMenu);
        Messenger.AddListener("EnabledHero", EnabledHero);
        Messenger.AddListener("DisabledHero", DisabledHero);
        Messenger.AddListener("EnabledMusic", EnabledMusic);

        // Tornando al menu da un gioco l'utente e' gia' entrato: si mostra subito il menu
        if (Data_Script.GetInstance().getCurrentAccount() != null && Data_Script.GetInstance().getCurrentMonster() != null)
        {
            // Logo has no message of its own, so it is destroyed here; the other panels go through
            // the same handlers the messages call.
            Destroy(Logo);
            DestroyLogin();
            DestroyRegister();
            DestroyPickEgg();
            EnabledMusic();
            EnabledMenu();
        }
    }

    void EnabledLogin() { Login.SetActive(true); }
    void DisabledLogin() { Login.SetActive(false); }
    void DestroyLogin() { Destroy(Login); }
    void EnabledRegister() { Register.SetActive(true); }
    void DestroyRegister() { Destroy(Register); }
    void EnabledPickEgg() { PickEgg.SetActive(true); }
    void DestroyPickEgg() { Destroy(PickEgg); }
    void EnabledMusic() { Music.SetActive(true); }

    void EnabledMenu()
    {
        // The panel is activated before Menu_Script.EnabledMonster runs on it.
        Menu.SetActive(true);
        Menu.GetComponent<Menu_Script>().EnabledMonster();
    }

    void DisabledMenu() { Menu.SetActive(false); }

    void EnabledHero()
    {
        Hero.SetActive(true);
        Hero.GetComponent<Hero_Script>().EnabledAnimation();
    }

    void DisabledHero() { Hero.SetActive(false); }
}
