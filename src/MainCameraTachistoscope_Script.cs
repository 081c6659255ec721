/*
 * Runs a tachistoscope reading game. A start button loads a word list, then Update moves through
 * one boolean state per frame: wait for click or space, a 0.5 s blank, a "#" mark, the word
 * flashed for speed seconds per letter, an optional left-to-right colour sweep, then a typed
 * answer compared ignoring case. Each answer adapts speed, letter spacing and colour, saves them
 * to the account settings and appends a statistics record. Drawn words are logged by index to a
 * per-list out file, so later sessions skip them until the list runs out. After sessione answers a
 * feedback screen rates the match.
 */
using UnityEngine;
using System.IO;


/*
 * This class contains the logic of Tachistoscope game.
 * */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#endregion

/// <summary>
/// Nothing plays until one of the public Button* methods sets isPlaying; snorlax must already be
/// assigned when Start runs, because Start reaches into its children.
/// </summary>
public class MainCameraTachistoscope_Script : MonoBehaviour {

    #region Fields

    /// <summary>
    /// Children are found by name: "Text" for messages, "Start" removed when a match begins,
    /// "Antipanico" selected after each answer; answer fields are parented here.
    /// </summary>
    public GameObject Canvas;

    public GameObject SnorlaxPref;

    /// <summary>
    /// Prefab instantiated anew for every answer and destroyed once the answer is checked.
    /// </summary>
    public GameObject InputField;

    public GameObject FeedbackScreen;

    // Monster experience gain
    public int expForCorrect, expForError;

    /// <summary>
    /// Rich-text size applied to the runs of spaces that WordWithSpace puts after each letter.
    /// </summary>
    public int sizeFontSpace;

    [Header("SoundFX")]
    public AudioClip sfxCorretSound;
    public AudioClip sfxErrorSound;
    public AudioClip sfxFinishSound;

    /// <summary>
    /// Custom list name; it selects both the list file under Account/CustomLists and the Custom out
    /// file, and is reused when the custom button has no text box.
    /// </summary>
    private string m_NameList = string.Empty;

    // Account data
    private Data_Script Data;

    public CustomButton m_CustomButton;

    // Model
    public GameObject snorlax;

    // Write text box
    private GameObject InputWordBox;

    // State of game
    private bool isPlaying;
    /// <summary>
    /// Update tests these flags in an else-if chain, so only the first true flag acts each frame;
    /// each transition clears one flag and sets the next.
    /// </summary>
    private bool isInputWaiting;
    private bool isInBlakWaiting;
    private bool isInCharShow;
    private bool isShowingWord;
    private bool isWaitingWritting;
    private bool isWaitingForInputFinish;

    /// <summary>
    /// Set by the start buttons before any loading, because LoadFile, RemuveWordOut and every
    /// out-file path read this field rather than a parameter.
    /// </summary>
    private string typeOfList;

    /// <summary>
    /// False except in automatic mode, where it comes from saved settings; while true, words are
    /// drawn in list order instead of at random.
    /// </summary>
    private bool isFirstRound;

    // Number of words in a single match
    private int sessione = 40;

    // Speed of words
    private float speed = 1.0f;
    /// <summary>
    /// speed is display time per letter in seconds; speed2 is the sweep step per letter, kept at
    /// speed / SCALE_OF_SPEED2 whenever speed changes, so speed 0.1 gives 0.01.
    /// </summary>
    private float speed2 = 0.0f;
    private float SCALE_OF_SPEED2 = 10.0f;

    // Words
    private List<string> listWordsRemain;
    /// <summary>
    /// Holds the whole list as loaded; listWordsRemain is the copy that each draw shrinks.
    /// </summary>
    private List<string> listAllWords;
    private string currentWord;
    private int indexCurrentWord;

    // For adaptation
    private int nLastCorrectWord;
    /// <summary>
    /// Streak counters for adaptation: a correct answer zeroes nLastErrorWord and an error zeroes
    /// nLastCorrectWord.
    /// </summary>
    private int nLastErrorWord;

    // Statistics match
    private int countCorrectWord;
    private int countErrorWord;
    /// <summary>
    /// Counts presses on the closing screen: the first press shows feedback, a later one leaves the
    /// scene.
    /// </summary>
    private int countTapWaitingForInputFinish;

    // Time intervallo for change writting of game
    private float deltaTime;
    /// <summary>
    /// deltaTime is time spent in the current state and is reset at each transition;
    /// deltaTimeSpeedReader times one sweep step, and countWordSpeedReader counts the letters the
    /// sweep has passed.
    /// </summary>
    private float deltaTimeSpeedReader;
    private int countWordSpeedReader;

    // Adaption
    private int nSpace;

    // Adaption var for restart
    private int numColor = 1;

    private float startSpeed;
    private int startNSpace;
    private int startColorText;

    #endregion

    /// <summary>
    /// FindData must come first because every later line reads settings through Data; calling
    /// CalcolateColor here forces numColor to 0 at once if the loaded speed is too high for
    /// coloured text.
    /// </summary>
    private void Start() {
        //Load data
        FindData();

        // View settings
        sessione = Data.getCurrentAccount().settingsGame.getMatchSession();
        speed = Data.getCurrentAccount().settingsGame.getTachistoscopeSpeed();
        speed2 = speed / SCALE_OF_SPEED2;
        nSpace = Data.getCurrentAccount().settingsGame.getTachistoscopeSpace();
        numColor = Data.getCurrentAccount().settingsGame.getTachistoscopeColor();
        CalcolateColor(numColor);

        // View adaptation
        startColorText = numColor;
        startNSpace = nSpace;
        startSpeed = speed;

        // View number of session
        Data.getCurrentAccount().generalStatistics.incrementNSessionTachistoscope(Data.getCurrentUser());

        // DisabledParticle looks inside snorlax, which stays hidden until a start button shows it.
        DisabledParticle();
        snorlax.SetActive(false);
    }

    /// <summary>
    /// Recomputes the colour every frame, which also resets numColor to 0 whenever speed is at or
    /// above the coloured-text threshold, then advances the state machine.
    /// </summary>
    private void Update() {
        //Adaptation color
        CalcolateColor(numColor);

        // State game read, test, feedback
        if (isPlaying) {
            if (isInputWaiting) {
                // Click mouse or key space play for change state this.state
                if (Input.GetButton("Fire1") || Input.GetButton("Jump")) {
                    // A click or space hides the prompt, draws the next word right away, and
                    // starts the 0.5 s blank before it appears.
                    DisabledText();
                    isInputWaiting = false;
                    isInBlakWaiting = true;
                    deltaTime = 0;
                    //Focus word in the next rount after 500 ms
                    NextWord();
                    snorlax.GetComponent<Animator>().SetBool("Pause", true);
                    DisabledParticle();
                }
            }
            else if (isInBlakWaiting) {
                // Wainting for shot since the user gives input
                if (deltaTime >= 0.5) {
                    isInBlakWaiting = false;
                    isInCharShow = true;
                    deltaTime = 0;
                    // After the blank, a "#" in the adaptive colour is shown before the word,
                    // which is drawn in the fixed dark blue.
                    EnabledText("<color=" + CalcolateColor(numColor) + ">#</color>" + "<color=#0f2655>" + WordWithSpace(currentWord) + "</color>");
                }
            }
            else if (isInCharShow) {
                // Show word un sec
                if (deltaTime >= 0.5) {
                    // Time for focus attention of user in the word
                    if (deltaTime >= 0.8) {
                        // From 0.5 to 0.8 s in this state the text is blank; at 0.8 s the word
                        // appears in the adaptive colour with a dark "#" after it.
                        isInCharShow = false;
                        isShowingWord = true;
                        deltaTime = 0;
                        EnabledText("<color=" + CalcolateColor(numColor) + ">" + WordWithSpace(currentWord) + "</color>" + "<color=#0f2655>#</color>");
                    }
                    else
                        EnabledText(string.Empty);
                }
            }
            else if (isShowingWord) {
                // The word stays for speed seconds per letter, so speed 0.1 and a five-letter word
                // give 0.5 s. A sweep follows only when speed*6 exceeds 0.4, that is speed above
                // about 0.067; otherwise the answer box opens at once.
                if (deltaTime >= speed * currentWord.Length) {
                    if ((speed * 6) > 0.4f) {
                        // A step fires once more than speed2 times the word length has built up:
                        // with speed2 0.01 and five letters that is over 0.05 s. A five-letter
                        // word takes six steps, five that move the boundary and a last one that
                        // opens the answer box.
                        if (deltaTimeSpeedReader > speed2 * currentWord.Length) {
                            if (countWordSpeedReader < currentWord.Length) {
                                countWordSpeedReader++;
                                // Letters before countWordSpeedReader turn dark blue and the rest
                                // keep the adaptive colour, so the boundary moves one letter right
                                // per step.
                                string wordBlue = WordWithSpace(currentWord.Substring(0, countWordSpeedReader));
                                string wordGreen = WordWithSpace(currentWord.Substring(countWordSpeedReader, currentWord.Length - countWordSpeedReader));
                                EnabledText("<color=#0f2655>" + wordBlue + "</color>" + "<color=" + CalcolateColor(numColor) + ">" + wordGreen + "</color>" + "<color=#0f2655>#</color>");
                            }
                            else {
                                // Finish word
                                countWordSpeedReader = 0;
                                deltaTimeSpeedReader = 0;
                                // The sweep counters are reset here so the next word's sweep
                                // starts from its first letter.
                                EnabledInputWord();
                                DisabledText();
                                isShowingWord = false;
                                isWaitingWritting = true;
                                deltaTime = 0;
                            }
                            deltaTimeSpeedReader = 0;
                        }
                        else {
                            // Wait
                            deltaTimeSpeedReader += Time.deltaTime;
                        }
                    }
                    else {
                        // Finish word
                        countWordSpeedReader = 0;
                        deltaTimeSpeedReader = 0;
                        EnabledInputWord();
                        DisabledText();
                        isShowingWord = false;
                        isWaitingWritting = true;
                        deltaTime = 0;
                    }
                }


            }
            else if (isWaitingWritting) {
                // Click enter for analyze input word - correct or not
                if (Input.GetKeyDown(KeyCode.Return) || FinishKeyboard()) {
                    // Selecting this button moves focus off the answer field before the field is
                    // read and destroyed.
                    Button antipanicoButton = Canvas.transform.Find("Antipanico").GetComponent<Button>();
                    antipanicoButton.Select();
                    // The comparison ignores case, so "Cane" matches "cane".
                    string userWord = RemoveNewLineAtString(GetInputWord());
                    // If correct start next word, else spelling
                    if (string.Compare(currentWord, userWord, true) == 0)
                        CorrectWord();
                    else
                        ErrorWord();
                    DisabledInputWord();
                    // A match ends after sessione answers in total, counting correct and wrong
                    // together.
                    if (countCorrectWord + countErrorWord < sessione) {
                        // New round
                        isWaitingWritting = false;
                        isInputWaiting = true;
                        DisabledInputWord();
                        deltaTime = 0;
                    }
                    else {
                        // Finish session
                        isWaitingWritting = false;
                        isInputWaiting = false;
                        isWaitingForInputFinish = true;
                        DisabledInputWord();
                        EnabledText("Bravissimo, hai finito!\n Premi per conoscere il risultato");
                        deltaTime = 0;
                    }
                }
            }
            else if (isWaitingForInputFinish) {
                // Click Mouse or key space for next scene
                if (Input.GetButton("Fire1") || Input.GetButton("Jump")) {
                    // Buttons are read as held, so the first press shows feedback and resets
                    // deltaTime, and a press held less than 1 s does not also leave the scene.
                    if (countTapWaitingForInputFinish == 0) {
                        countTapWaitingForInputFinish++;
                        DisabledText();
                        GenerateFeedback();
                        deltaTime = 0;
                        SfxPlayer.Play(sfxFinishSound);
                    }
                    else if (deltaTime > 1.0f) {
                        SceneManager.LoadScene("MainMenu");
                    }
                }
            }
            deltaTime += Time.deltaTime;
        }
    }

    /*
     * Method for the adaption of color
     * */
    private string CalcolateColor(int n) {
        // Maps numColor to a palette entry from light (0) to dark (5), but only while speed*6 is
        // below 0.4. At higher speeds, or for an index outside 0-5, it returns the lightest entry
        // and sets numColor to 0, so callers see that change as a side effect. Example: speed 0.05
        // gives 0.3, so index 3 returns "#8894AA"; speed 0.1 gives 0.6 and the lightest entry.
        string color = string.Empty;
        if ((speed * 6) < 0.4f) {
            switch (n) {
                // white
                case 0:
                    color = "#F2F3F6"; break;
                // gray 82/100 84/100 91/100
                case 1:
                    color = "#D2D7DF"; break;
                // dark gray 76/100 83/100 86/100
                case 2:
                    color = "#C3C9D4"; break;
                // pirple 53/100 58/100 67/100
                case 3:
                    color = "#8894AA"; break;
                //blue 30/100 36/100 50/100
                case 4:
                    color = "#4C5D80"; break;
                //biue 22/100 28/100 38/100
                case 5:
                    color = "#394660"; break;
                //white 
                default:
                    color = "#F2F3F6";
                    numColor = 0;
                    break;
            }
        }
        else
        {
            // white
            color = "#F2F3F6";
            numColor = 0;
        }
        return color;
    }

    /*
     * Remove the first new line from the string
     * */

    private string RemoveNewLineAtString(string str) {
        // Drops the first newline and keeps the text on both sides of it, taking the tail from the
        // current field text. For example, "ca\nne" gives "ca" plus "ne", that is "cane"; text
        // with no newline is returned unchanged.
        string userWord = str;
        if (userWord.Contains('\n')) {
            userWord = userWord.Substring(0, userWord.IndexOf('\n'));
            
            if (str.Length > userWord.Length + 1) {
                userWord = userWord + GetInputWord().Substring(str.IndexOf('\n') + 1, str.Length - (userWord.Length + 1));
         }
    }
        return userWord;
    }

    /*
     * Method for load data 
     * */

    private void FindData() {
        // Every settings and statistics call in this class goes through the instance stored here.
        Data = Data_Script.GetInstance();
    }

    /// <summary>
    /// Appends nSpace spaces at size sizeFontSpace after every letter, the last one included; "ab"
    /// with nSpace 2 and size 20 gives "a&lt;size=20&gt;  &lt;/size&gt;b&lt;size=20&gt;
    /// &lt;/size&gt;". With nSpace 0 the word is returned as it is.
    /// </summary>
    private string WordWithSpace(string str) {
        string newWord = string.Empty;

        for (int index = 0; index < str.Length; ++index) {
            newWord += str[index];
            if (nSpace > 0) {
                newWord = newWord + "<size=" + sizeFontSpace + ">";
                for (int i = 0; i < nSpace; ++i)
                    newWord += " ";
                newWord += "</size>";
            }
        }
        return newWord;
    }

    /// <summary>
    /// Treats a newline typed into the field as Enter. It removes that first newline from the field
    /// and returns true.
    /// </summary>
    public bool FinishKeyboard() {
        InputField myInputField = InputWordBox.GetComponent<InputField>();
        if (myInputField.text.Contains('\n')) {
            myInputField.text = myInputField.text.Remove(myInputField.text.IndexOf('\n'), 1);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Plays the success feedback and logs the answer. It then adapts difficulty from the run of
    /// consecutive correct answers, and saves each change to the account settings.
    /// </summary>
    private void CorrectWord() {
        SfxPlayer.Play(sfxCorretSound);
        snorlax.GetComponent<Animator>().SetBool("Happy", true);
        snorlax.GetComponent<Animator>().SetBool("Pause", false);
        EnabledParticle();
        EnabledText("Bravissimo, click o spazio per andare avanti");
        WriteStatisticMatchTachistoscope(true);
        nLastErrorWord = 0;
        countCorrectWord++;
        nLastCorrectWord++;

        // Adaptation usable from word 3
        if (nLastCorrectWord >= 3) {
            // On every third correct answer in a row, the time per letter drops by 0.0035 s with a
            // floor of 0.002. For example, 0.005 falls to 0.0015 and is raised to 0.002, while
            // 0.003 is left as it is.
            if (nLastCorrectWord % 3 == 0 && speed > 0.0035f) {
                speed -= 0.0035f;
                if (speed < 0.002f)
                    speed = 0.002f;
                Data.getCurrentAccount().settingsGame.setTachistoscopeSpeed(speed, Data.getCurrentUser());
                speed2 = speed / SCALE_OF_SPEED2;
            }

            // Every tenth correct answer in a row removes one space between letters, down to none.
            if (nLastCorrectWord % 10 == 0 && nSpace > 0) {
                nSpace--;
                Data.getCurrentAccount().settingsGame.setTachistoscopeSpace(nSpace, Data.getCurrentUser());
            }
            //Changing color
            // Every six correct answers, move to the next color
            if (nLastCorrectWord % 6 == 0 && numColor <= 4) {
                // The limit of 4 stops numColor at 5, the darkest palette entry.
                numColor += 1;
                CalcolateColor(numColor);
                Data.getCurrentAccount().settingsGame.setTachistoscopeColor(numColor, Data.getCurrentUser());
            }
        }

        // A correct answer counts as both a win and a game in the totals; an error counts only as
        // a game.
        Data.IncreseMonsterExp(expForCorrect);
        Data.getCurrentAccount().generalStatistics.incrementNGameWin(Data.getCurrentUser());
        Data.getCurrentAccount().generalStatistics.incrementNGameTotal(Data.getCurrentUser());
    }

    /// <summary>
    /// Shows the correct word, logs the answer and adapts difficulty from the run of consecutive
    /// errors, saving each change.
    /// </summary>
    private void ErrorWord() {
        SfxPlayer.Play(sfxErrorSound);
        snorlax.GetComponent<Animator>().SetBool("Happy", false);
        snorlax.GetComponent<Animator>().SetBool("Pause", false);
        DisabledParticle();
        EnabledText("Hai sbagliato la parola corretta era: " + currentWord + "\n Click o spazio per andare avanti");
        WriteStatisticMatchTachistoscope(false);
        nLastCorrectWord = 0;
        countErrorWord++;
        nLastErrorWord++;

        // Adaptation usable from word 3
        if (nLastErrorWord >= 3) {
            if (nLastErrorWord % 3 == 0) {
                // Every third error in a row adds 0.0035 s per letter; once speed*6 exceeds 0.4
                // the colour is set to 1 and saved.
                speed += 0.0035f;
                Data.getCurrentAccount().settingsGame.setTachistoscopeSpeed(speed, Data.getCurrentUser());
                speed2 = speed / SCALE_OF_SPEED2;
                if ((speed * 6) > 0.4f) {
                    numColor = 1;
                    Data.getCurrentAccount().settingsGame.setTachistoscopeColor(1, Data.getCurrentUser());
                }
            }

            // Every tenth error in a row adds one space, up to four.
            if (nLastErrorWord % 10 == 0 && nSpace <= 3) {
                nSpace++;
                Data.getCurrentAccount().settingsGame.setTachistoscopeSpace(nSpace, Data.getCurrentUser());
            }
            //Changing color
            // Every four wrong answers, move back to the previous color
            if (nLastErrorWord % 4 == 0 && numColor >= 1) {
                // numColor stops at 0. On a twelfth error in a row, the speed rule and this step
                // both apply, in that order.
                numColor -= 1;
                CalcolateColor(numColor);
                Data.getCurrentAccount().settingsGame.setTachistoscopeColor(numColor, Data.getCurrentUser());
            }
        }

        Data.IncreseMonsterExp(expForError);
        Data.getCurrentAccount().generalStatistics.incrementNGameTotal(Data.getCurrentUser());
    }

    private void WriteStatisticMatchTachistoscope(bool win) {
        // Appends one record per answer as eight length-prefixed strings: local time, list type,
        // result, speed in whole milliseconds (0.0655 becomes 65), spacing, colour index, word and
        // session count. Callers write before adapting, so the record holds the settings the word
        // was shown with.
        string path = "Account/" + Data.getCurrentUser() + "TachistoscopeStatisticGame.txt";

        // Get file
        if (!UnifiedIO.File.Exists(path))
            UnifiedIO.File.CreateEmpty(path);

        // Get Stream
        Stream output = UnifiedIO.File.GetAppendStream(path);

        // Writing
        using (BinaryWriter writer = new BinaryWriter(output)) {
            writer.Write(System.DateTime.Now.ToLocalTime().ToString());
            writer.Write(typeOfList);
            writer.Write(win.ToString());
            writer.Write(((int)(speed * 1000)).ToString());
            writer.Write(nSpace.ToString());
            writer.Write(numColor.ToString());
            writer.Write(currentWord);
            writer.Write(Data.getCurrentAccount().generalStatistics.getNSessionTachistoscope().ToString());
        }
    }

    /// <summary>
    /// Rebuilds both lists from typeOfList's source, since listName only switches on the Difficult
    /// step. It then replays the out file so words drawn in earlier sessions drop out.
    /// </summary>
    private void FillListWords(string listName) {
        //Generate list words
        listAllWords = new List<string>();
        listWordsRemain = new List<string>();
        LoadFile(typeOfList);

        // Copy for start
        for (int i = 0; i < listAllWords.Count; ++i)
            listWordsRemain.Add(listAllWords[i]);

        // Eliminate word already been writing correctly or incorrectly
        RemuveWordOut();
        // With Difficult and nothing removed, it logs 380 "0" records and drops the first 380
        // words, so a later replay removes the same ones. RemoveRange needs at least 380 words in
        // the list.
        if (listName.Equals("Difficult") && listAllWords.Count == listWordsRemain.Count) {
            WriteWordOutRange(0, 380);
            listWordsRemain.RemoveRange(0, 380);
        }
    }

    /// <summary>
    /// Each record is the index the word had in the shrinking list when drawn, so removing them in
    /// file order rebuilds the same remaining list; "1","1" on [a,b,c] leaves [a]. Reading stops at
    /// the first failed ReadString, and an index that fails to parse or is out of range is skipped.
    /// </summary>
    private void RemuveWordOut() {
        string path;

        if (typeOfList == "Custom")
            path = "Account/" + Data.getCurrentUser() + m_NameList + "TachistoscopeListOut.txt";
        else
            path = "Account/" + Data.getCurrentUser() + typeOfList + "TachistoscopeListOut.txt";

        // A missing file is created empty, so a first session replays nothing.
        if (!UnifiedIO.File.Exists(path))
            UnifiedIO.File.CreateEmpty(path);

        // Get Stream
        Stream input = UnifiedIO.File.GetReadStream(path);

        // Process the list of words found in the directory.
        using (BinaryReader reader = new BinaryReader(input)) {
            string s = null;
            try {
                s = reader.ReadString();
            }
            catch {
                s = null;
            }

            while (s != null) {
                try {
                    int index = int.Parse(s);
                    listWordsRemain.RemoveAt(index);
                }
                catch (Exception) {
                }

                try {
                    s = reader.ReadString();
                }
                catch {
                    s = null;
                }
            }
        }
    }

    /// <summary>
    /// Appends one index record for RemuveWordOut to replay.
    /// </summary>
    private void WriteWordOut(string w) {
        string path;

        if (typeOfList.Equals("Custom"))
            path = "Account/" + Data.getCurrentUser() + m_NameList + "TachistoscopeListOut.txt";
        else
            path = "Account/" + Data.getCurrentUser() + typeOfList + "TachistoscopeListOut.txt";

        // Get Stream
        Stream output = UnifiedIO.File.GetAppendStream(path);

        // Writing
        using (BinaryWriter writer = new BinaryWriter(output)) {
            writer.Write(w);
        }
    }

    /// <summary>
    /// Writes rangeMax - rangeMin records of "0"; each one removes the current head of the list on
    /// replay.
    /// </summary>
    private void WriteWordOutRange(int rangeMin, int rangeMax) {
        string path;
        if (typeOfList == "Custom")
            path = "Account/" + Data.getCurrentUser() + m_NameList + "TachistoscopeListOut.txt";
        else
            path = "Account/" + Data.getCurrentUser() + typeOfList + "TachistoscopeListOut.txt";

        // Get Stream
        Stream output = UnifiedIO.File.GetAppendStream(path);

        // Writing
        using (BinaryWriter writer = new BinaryWriter(output)) {
            for (int i = rangeMin; i < rangeMax; ++i)
                writer.Write(0.ToString());
        }
    }

    /// <summary>
    /// Sets currentWord and removes it from the remaining list, logging the index it had at draw
    /// time so the log matches what a replay will do.
    /// </summary>
    private void NextWord() {
        // Generate new word
        if (listWordsRemain.Count > 0) {
            if (!isFirstRound) {
                //Przedzial random
                int random = UnityEngine.Random.Range(0, listWordsRemain.Count);
                // Select new word
                currentWord = listWordsRemain[random];
                // Outside the first round, the word is drawn at random from the remaining list.
                WriteWordOut(random.ToString());
                listWordsRemain.RemoveAt(random);
            }
            else {
                // In the first round, words come in list order: index 0 every time, logged as "0".
                currentWord = listWordsRemain[0];
                WriteWordOut("0");
                listWordsRemain.RemoveAt(0);
            }
        }
        else {
            // When the list is used up, the out file is emptied and the full list is reloaded.
            // A word is then drawn from it for this round.
            string path;

            // When the list is used up, the file named after typeOfList, or the custom name, is
            // truncated. The recursive draw runs only if the reloaded list has words, so an empty
            // source leaves currentWord as it was.
            if (typeOfList == "Custom")
                path = "Account/" + Data.getCurrentUser() + m_NameList + "TachistoscopeListOut.txt";
            else
                path = "Account/" + Data.getCurrentUser() + typeOfList + "TachistoscopeListOut.txt";
        
            // Create a file with same name if not
            UnifiedIO.File.CreateEmpty(path);

            FillListWords(typeOfList);
            RemuveWordOut();
            isFirstRound = false;
            Data.getCurrentAccount().settingsGame.setIsTachistoscopeFirstRound(false, Data.getCurrentUser());
            if (listWordsRemain.Count > 0)
                NextWord();
        }
    }
    #region Scene actions

    /// <summary>
    /// Each start button removes Start, shows the prompt and enters the click-waiting state.
    /// typeOfList is set before FillListWords because loading reads the field.
    /// </summary>
    public void ButtonStartSillabe() {
        DisabledButtonStart();
        EnabledText("Click o spazio per andare avanti");
        isPlaying = true;
        isInputWaiting = true;
        isInBlakWaiting = false;
        isInCharShow = false;
        isShowingWord = false;

        typeOfList = "Sillabe";
        FillListWords(typeOfList);

        snorlax.SetActive(true);
    }

    /// <summary>
    /// Custom mode; LoadFile takes the list name from m_CustomButton's text box, or from m_NameList
    /// if that is null.
    /// </summary>
    public void ButtonStartCustom() {
        DisabledButtonStart();
        EnabledText("Click o spazio per andare avanti");
        isPlaying = true;
        isInputWaiting = true;
        isInBlakWaiting = false;
        isInCharShow = false;
        isShowingWord = false;

        typeOfList = "Custom";
        FillListWords(typeOfList);

        snorlax.SetActive(true);
    }

    public void ButtonStartVocabolario() {
        DisabledButtonStart();
        EnabledText("Click o spazio per andare avanti");
        isPlaying = true;
        isInputWaiting = true;
        isInBlakWaiting = false;
        isInCharShow = false;
        isShowingWord = false;

        typeOfList = "Vocabolario";
        FillListWords(typeOfList);

        snorlax.SetActive(true);
    }

    public void ButtonStartLessico() {
        DisabledButtonStart();
        EnabledText("Click o spazio per andare avanti");
        isPlaying = true;
        isInputWaiting = true;
        isInBlakWaiting = false;
        isInCharShow = false;
        isShowingWord = false;

        typeOfList = "Lessico";
        FillListWords(typeOfList);

        snorlax.SetActive(true);
    }

    /// <summary>
    /// Automatic mode uses the full list and is the only mode that reads the saved first-round
    /// flag.
    /// </summary>
    public void ButtonAutomatic() {
        DisabledButtonStart();
        EnabledText("Click o spazio per andare avanti");
        isPlaying = true;
        isInputWaiting = true;
        isInBlakWaiting = false;
        isInCharShow = false;
        isShowingWord = false;

        typeOfList = "Automatico_ListaCompleta";
        FillListWords(typeOfList);
        snorlax.SetActive(true);

        // Recovery speed in file
        Data.getCurrentAccount().settingsGame.ReadSpeed(Data.getCurrentUser());
        // If this flag is set, nothing has been removed, and speed as loaded in Start is at most
        // 0.13, the list is reloaded without its first 380 words. The in-order first-round draws
        // then start at the 381st word.
        isFirstRound = Data.getCurrentAccount().settingsGame.getIsTachistoscopeFirstRound();

        // On the first round with low speed, load only the difficult word
        if (isFirstRound && listWordsRemain.Count == listAllWords.Count && speed <= 0.13f)
            FillListWords("Difficult");
    }

    #endregion

    #region Helper Function

    /// <summary>
    /// The text accepts the rich-text colour and size tags built in Update and WordWithSpace.
    /// </summary>
    private void EnabledText(string s) {
        Canvas.transform.Find("Text").GetComponent<Text>().text = s;
        Canvas.transform.Find("Text").GetComponent<Text>().enabled = true;
    }

    /// <summary>
    /// A fresh field is made for each answer; localScale is reset after reparenting to the canvas,
    /// and the field is selected so typing goes into it.
    /// </summary>
    private void EnabledInputWord() {
        InputWordBox = (GameObject)Instantiate(InputField, new Vector3(0, 0, 0), Quaternion.identity);
        InputWordBox.transform.SetParent(Canvas.transform);
        InputWordBox.transform.localScale = new Vector3(1, 1, 1);
        InputWordBox.GetComponent<InputField>().Select();
    }

    private void DisabledInputWord() {
        Destroy(InputWordBox);
    }

    private void DisabledText() {
        Canvas.transform.Find("Text").GetComponent<Text>().enabled = false;
    }

    /// <summary>
    /// Valid only between EnabledInputWord and DisabledInputWord, while the field exists.
    /// </summary>
    private string GetInputWord() {
        return InputWordBox.GetComponent<InputField>().text;
    }

    private void DisabledButtonStart() {
        // Runs once per scene, since the Start object is destroyed rather than hidden.
        Destroy(Canvas.transform.Find("Start").gameObject);
    }

    #endregion

    #region Model Actions

    public void GenerateSnorlax() {
        // Replaces the snorlax reference with a new instance at a fixed position.
        snorlax = (GameObject)Instantiate(SnorlaxPref, new Vector3(4.31f, -2.91f, 0), Quaternion.identity);
    }

    private void EliminateSnorlax() {
        Destroy(snorlax);
    }

    #endregion

    /// <summary>
    /// Custom lists are read from files and replace listAllWords. If the file is missing, the empty
    /// list from FillListWords stays. Other names load a Resources text asset line by line into the
    /// existing list.
    /// </summary>
    private void LoadFile(string nameFile) {

        if (nameFile.Equals("Custom")) {
            // Exist text box, not only file saved to load
            if (m_CustomButton.m_TextName != null) {
                // The typed name is kept in m_NameList so later reloads and out-file paths use the
                // same list.
                string fileName = m_CustomButton.m_TextName.text + ".txt";
                m_NameList = m_CustomButton.m_TextName.text;
                string scanningPath = "Account/CustomLists/";

                if (UnifiedIO.Directory.Exists(scanningPath) && UnifiedIO.File.Exists(scanningPath + fileName)) {

                    listAllWords = (UnifiedIO.File.ReadLines(scanningPath + fileName)).ToList();
                }
            }
            else{
                string fileName = m_NameList + ".txt";
                string scanningPath = "Account/CustomLists/";

                if (UnifiedIO.Directory.Exists(scanningPath) && UnifiedIO.File.Exists(scanningPath + fileName)) {

                    listAllWords = (UnifiedIO.File.ReadLines(scanningPath + fileName)).ToList();
                }
            }

        }
        else {
            // Every line becomes one word, blank lines included.
            TextAsset textFile = Resources.Load(nameFile) as TextAsset;
            using (StringReader reader = new StringReader(textFile.text)) {
                string line = reader.ReadLine();
                while (line != null) {
                    listAllWords.Add(line);
                    line = reader.ReadLine();
                }
            }
        }
    }

    private void GenerateFeedback() {
        // The star rule compares integer products, so no division is needed; with zero answers the
        // first test is 0 <= 0 and gives one star.
        GameObject feedback = (GameObject)Instantiate(FeedbackScreen, new Vector3(0, 0, 0), Quaternion.identity);
        // One star at 30% correct or less, three at 90% or more, two in between. For 40 answers,
        // 12 or fewer correct gives one star, 36 or more gives three.
        if (countCorrectWord * 10 <= (countCorrectWord + countErrorWord) * 3) {
            feedback.GetComponent<FeedbackScreen_Script>().SetCommentText("Quasi");
            feedback.GetComponent<FeedbackScreen_Script>().ActiveStar(1);
        }
        else {
            if (countCorrectWord * 10 >= (countCorrectWord + countErrorWord) * 9) {
                feedback.GetComponent<FeedbackScreen_Script>().SetCommentText("Grande");
                feedback.GetComponent<FeedbackScreen_Script>().ActiveStar(3);
            }
            else {
                feedback.GetComponent<FeedbackScreen_Script>().SetCommentText("Bravo");
                feedback.GetComponent<FeedbackScreen_Script>().ActiveStar(2);
            }
        }
        feedback.GetComponent<FeedbackScreen_Script>().SetRightWrongAnswersText(countCorrectWord, countErrorWord);
    }

    /// <summary>
    /// The particle child is looked up by name on every call.
    /// </summary>
    private void DisabledParticle() {
            snorlax.transform.Find("ToonMagic - BubbleSlime Small PS").gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the bubble effect on the model with the particle limit set to 100.
    /// </summary>
    private void EnabledParticle() {
            snorlax.transform.Find("ToonMagic - BubbleSlime Small PS").gameObject.SetActive(true);
            snorlax.transform.Find("ToonMagic - BubbleSlime Small PS").GetComponent<ParticleSystem>().maxParticles = 100;
    }
}
