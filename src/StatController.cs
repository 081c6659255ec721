/*
 * Scene-component form of the stat screen. For GenerationTime seconds, two random percentages from
 * 0 to 99 are rerolled into T1Text and T2Text every frame. After that, any listed button loads the
 * set scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StatController : MonoBehaviour
{
    public string[] buttons;
    public string scene = string.Empty;
    public Text T1Text;
    public Text T2Text;
    public float GenerationTime = 2.0f;

    private int t1P;
    private int t2P;

    private float _ElapsedTime;

    #region Unity

    // Update is called once per frame
    void Update()
    {
        _ElapsedTime += Time.deltaTime;

        // Both texts are required; without them nothing is shown and the buttons are never
        // checked, though time still advances.
        if (T1Text == null || T2Text == null)
        {
            return;
        }

        if (_ElapsedTime < GenerationTime) 
        {
            GenerateStat();

            T1Text.text = t1P + "%";
            T2Text.text = t2P + "%";
        }
        else
        {
            // Reached only once generation has ended, so the last rolled values stay shown.
            foreach (string button in buttons)
            {
                if (Input.GetButtonDown(button) && (scene != string.Empty))
                {
                    SceneManager.LoadScene(scene);
                    break;
                }
            }
        }

        
    }

    #endregion    

    void GenerateStat()
    {
        t1P = Random.Range(0, 100);
        t2P = Random.Range(0, 100);
    }
}
