/*
 * Loads the scene named in SceneName 2.5 seconds after Start. An empty name loads nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProceedBehaviour : MonoBehaviour {

    public string SceneName = string.Empty;

	// Use this for initialization
	void Start () {
        Invoke("Proceed", 2.5f);
	}

    void Proceed()
    {
        if (SceneName != string.Empty)
            SceneManager.LoadScene(SceneName);
    }
}
