using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneButton_Script : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The scene name comes from the button event and must be in the build's scene list.
    /// </summary>
    public void loadButton(string scene)
    {

        SceneManager.LoadScene(scene);
    
    }

}
