/*
 * Steps through a list of text objects with one active at a time. Each entry advances after its
 * duration or, with no positive duration, on a press of one of its buttons. After the last entry
 * the named scene is loaded, if one is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class TextEntry
{
    public GameObject text;
    /// <summary>
    /// A value above zero makes the entry timed; zero or less makes it wait for its buttons
    /// instead.
    /// </summary>
    public float duration;
    public string[] buttons;
}

public class TextController : MonoBehaviour
{
    public TextEntry[] entries;
    public string scene = string.Empty;

    private int _Index;
    private float _ElapsedTime;

    #region Unity

    void Start ()
    {
        _Index = 0;
        _ElapsedTime = 0.0f;

        // Only the first text is activated here; the others keep whatever active state they have
        // in the scene.
        if(entries.Length > 0)
        {
            entries[0].text.SetActive(true);
        }
    }

    void Update () 
    {
        _ElapsedTime += Time.deltaTime;

        if(_Index < entries.Length)
        {
            if(entries[_Index].duration > 0.0f) //time
            {
                if(_ElapsedTime >= entries[_Index].duration)
                {
                    entries[_Index].text.SetActive(false);
                    _Index++;
                    if(_Index < entries.Length)
                    {
                        entries[_Index].text.SetActive(true);
                    }
                    // Reset on each advance, so every duration counts from when its own text
                    // appeared: durations 2 then 3 show the second text from 2 s to 5 s.
                    _ElapsedTime = 0.0f;
                }
            }
            else //buttons
            {
                foreach(string button in entries[_Index].buttons)
                {
                    // A press, not a hold, moves on: this text goes and the next one shows.
                    if(Input.GetButtonDown(button))
                    {                        
                        entries[_Index].text.SetActive(false);
                        _Index++;
                        if(_Index < entries.Length)
                        {
                            entries[_Index].text.SetActive(true);
                        }
                        _ElapsedTime = 0.0f;
                        break;
                    }
                }
            }
        }
        else
        {
            // Runs every frame once the list is done.
            if(scene != string.Empty)
            {
                SceneManager.LoadScene(scene);
            }
        }
    }

    #endregion    
}
