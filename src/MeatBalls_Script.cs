/*
 * Creates the Account folder with an empty login.txt if missing, then loads MainMenu after three
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnifiedIO;
using UnityEngine.SceneManagement;

public class MeatBalls_Script : MonoBehaviour {

    float elapsedTime = 0;
    // Use this for initialization
    void Start () {
        if (!Directory.Exists("Account"))
        {
            Directory.Create("Account");
            File.CreateEmpty("Account/login.txt");
        }
    }
	
	// Update is called once per frame
	void Update () {
        // elapsedTime accumulates frame time until it exceeds 3 seconds.
        if (elapsedTime > 3)
        {
            SceneManager.LoadScene("MainMenu");
        }
        elapsedTime =elapsedTime +  Time.deltaTime;
	}
}
