using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitFromApp : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape returns to MainMenu from any other scene and quits only from MainMenu.
            if (!SceneManager.GetActiveScene().name.Equals("MainMenu"))
                SceneManager.LoadScene("MainMenu");
            else
                Application.Quit();
        }

	}
}
