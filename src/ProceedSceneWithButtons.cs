/*
 * Loads the named scene on the frame any of the listed buttons is pressed, as long as a scene name
 * is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProceedSceneWithButtons : MonoBehaviour 
{
    public string[] buttons;
    public string scene = string.Empty;

    #region Unity

    // Update is called once per frame
    void Update () 
    {
        foreach(string button in buttons)
        {
            if(Input.GetButtonDown(button) && (scene != string.Empty))
            {
                SceneManager.LoadScene(scene);
                // One load per frame is enough, so later buttons are not checked.
                break;
            }
        }
    }

    #endregion    
}
