/*
 * Runs the main menu: it spawns the current account's monster, starts the games, opens the hero
 * screen and applies typed setting codes. Every game button snapshots the monster through
 * SaveOldMonster, which Hero_Script later compares against to animate experience gains. The
 * game-active flag links the games: speed reader and tachistoscope set it, which enables the
 * GameBubble button on the next Start, and GameBubble clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu_Script : MonoBehaviour {

    private GameObject DataObject;
    public GameObject Main;
    public GameObject PointMonster, PointEgg;
    private Data_Script Data;
    private GameObject Monster;
	// Use this for initialization
	void Start () {
        FindData();

        // The GameBubble button is usable only while the game-active flag is set.
        if (Data.getIsGameActive())
        {
            this.transform.FindChild("ButtonGameBubble").GetComponent<Button>().interactable=true;
        
        }
        else{

            this.transform.FindChild("ButtonGameBubble").GetComponent<Button>().interactable=false;
        
        }
    }

	// Update is called once per frame
	void Update () {
	
	}

    private void FindData()
    {
        Data = Data_Script.GetInstance();

    }

    public void ButtonSpeedReaderClick() {
        // Marks a game as played, unlocking GameBubble, and snapshots the monster before loading
        // the scene.
        Data.setIsGameActive(true);
        Data.SaveOldMonster();
        SceneManager.LoadScene("SpeedReaderPlay");
    }

    public void ButtonTachistoscopeClick() {
        Data.setIsGameActive(true);
        Data.SaveOldMonster();
        SceneManager.LoadScene("TachistoscopePlay");
    }

    public void ButtonGameBubbleClick() {
        //Disabilito la possibilità di giocare a GameBubble
        Data.setIsGameActive(false);
        Data.SaveOldMonster();
        SceneManager.LoadScene("GameBubblePlay");

    }

    public void ButtonGameVolphantClick() {

        //Disabilito la possibilità di giocare a GameBubble
        Data.setIsGameActive(false); 
        Data.SaveOldMonster();

    }

    public void ButtonHeroMenu()
    {

        // The menu's monster is destroyed before the hero screen spawns its own copy.
        DisabledMonster();
        Messenger.Broadcast("DisabledMenu");
        Messenger.Broadcast("EnabledHero");

    }

    public void EnabledMonster()
    {
       
        // Start refreshes Data and the GameBubble button before the monster is spawned.
        Start();
        MonsterData monster = Data.getCurrentAccount().monster;
        Monster = GenerateMonster(monster.selectedMonster, monster.levelMonster);

    }


    private void DisabledMonster()
    {

        Destroy(Monster);

    }

    /// <summary>
    /// Uses the same level-to-stage mapping as Hero_Script: below 1 egg, 1 to 4 stage 1, 5 to 11
    /// stage 2, 12 and above stage 3; eggs are parented here and scaled 0.5 for type 1 or 0.4
    /// otherwise.
    /// </summary>
    public GameObject GenerateMonster(int selectMonster, int lvl)
    {

        int l = 0;

        if (lvl < 1)
            l = 0;

        else if (lvl < 5)
            l = 1;
        
        else if (lvl < 12)
            l = 2;

        else
            l = 3;


        GameObject temp;

        if (lvl < 1)
        {
                temp = Main.GetComponent<MainCamera_Script>().GenerateMonster(selectMonster, l, PointEgg.transform.position);          
                temp.transform.parent = this.transform; 

                if (selectMonster == 1)
                    temp.transform.localScale = new Vector3(0.5f, 0.5f, 0f);
                else
                    temp.transform.localScale = new Vector3(0.4f, 0.4f, 0f);

                temp.transform.localPosition = PointEgg.transform.localPosition;
          
        }
        else
        {

            temp = Main.GetComponent<MainCamera_Script>().GenerateMonster(selectMonster, l, PointMonster.transform.localPosition);
             temp.transform.localPosition = PointMonster.transform.position;
        }


        return temp;
        
        
    }

    /// <summary>
    /// Parses a string of six-character codes each followed by a value, such as ##svel300##tspa2;
    /// values that fail to parse or fall outside their range are ignored.
    /// </summary>
    public void CodeSettings(GameObject input)
    {
        string text = input.GetComponent<InputField>().text;
        // A code needs more than six characters of text left, so a code with no value ends the
        // loop.
        while (text.Length > 6)
        {

            string code = text.Substring(0, 6);
            string value = string.Empty;
            text = text.Substring(6);
            // The value runs up to the next '#' or the end of the text.
            for (int i = 0; i < text.Length; i++)
            {

                if (text[i] == '#')
                    break;
                else
                    value = text.Substring(0, i + 1);
            }

            switch (code)
            {
                case "##svel":
                    try
                    {
                        // Speeds are entered in thousandths, so 300 becomes 0.3.
                        float speedReadSpeed = float.Parse(value);
                        Data.getCurrentAccount().settingsGame.setSpeadReaderSpeed(speedReadSpeed / 1000, Data.getCurrentUser());
                    }
                    catch (System.Exception) { }
                    break;
                case "##tvel":
                    try
                    {
                        float speedTachisSpeed = float.Parse(value);
                        // Tachistoscope speed must be at least 2 before dividing, so at least
                        // 0.002.
                        if (speedTachisSpeed >= 2)
                            Data.getCurrentAccount().settingsGame.setTachistoscopeSpeed(speedTachisSpeed / 1000, Data.getCurrentUser());
                    }
                    catch (System.Exception) { }
                    break;
                case "##tspa":
                    try
                    {
                        int tachisSpace = int.Parse(value);
                        if (tachisSpace >= 0 && tachisSpace <= 4)
                            Data.getCurrentAccount().settingsGame.setTachistoscopeSpace(tachisSpace, Data.getCurrentUser());
                    }
                    catch (System.Exception) { }
                    break;
                case "##tcol":
                    try
                    {
                        int tachisColor = int.Parse(value);
                        if (tachisColor >= 0 && tachisColor <= 5)
                            Data.getCurrentAccount().settingsGame.setTachistoscopeColor(tachisColor, Data.getCurrentUser());
                    }
                    catch (System.Exception) { }
                    break;
                case "##nses":
                    try
                    {
                        int match = int.Parse(value);
                        if (match > 0)
                            Data.getCurrentAccount().settingsGame.setMatchSession(match, Data.getCurrentUser());
                    }
                    catch (System.Exception) { }
                    break;


            }
            // The value is removed so the next code starts the text; this happens even for unknown
            // codes.
            text = text.Substring(value.Length);
        }
    }
}
