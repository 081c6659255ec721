/*
 * Loads the named scene once the configured time has passed since the component began updating;
 * with an empty scene name it keeps counting and never loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProceedSceneAfterTime : MonoBehaviour 
{
    public string scene = string.Empty;
    public float time = 2.0f;

    private float _ElapsedTime;

    #region Unity

    // Update is called once per frame
    void Update () 
    {
        _ElapsedTime += Time.deltaTime;

        if((_ElapsedTime >= time) && (scene != string.Empty))
        {
            SceneManager.LoadScene(scene);
        }
    }

    #endregion    
}
