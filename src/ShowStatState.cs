/*
 * Shows two percentages on the canvas "Stat" panel. For three seconds they are rerolled and
 * redrawn every Update, then they freeze. After that a Start press on any of four pads loads
 * "MainScene" directly, and DoTransitions itself always returns "#NO".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShowStatState : State
{
    /// <summary>
    /// Rolled with the int overload of Random.Range, whose upper bound is excluded, so each value
    /// lies in 0 to 99.
    /// </summary>
    private int t1P;
    private int t2P;
    // Time in seconds
    private float _Time = 3.0f;
    // Elapsed time
    private float _ElapsedTime;

    public ShowStatState(string i_Id)
        : base(i_Id)
    {
    }

    public override void OnEnter()
    {
        Transform l_Canvas = GameObject.Find("Canvas").transform;

        if (l_Canvas != null)
        {
            Transform l_Stat = l_Canvas.FindChild("Stat");

            if (l_Stat != null)
            {
                // Rolled before writing, so the panel has fresh values the moment it is activated.
                GenerateStat();

                // Get child T1 - Percentage
                Transform t1Percentage = l_Stat.FindChild("T1Percentage");
                Text t1Text = (Text)t1Percentage.gameObject.GetComponent(typeof(Text));

                // Get child T2 - Percentage
                Transform t2Percentage = l_Stat.FindChild("T2Percentage");
                Text t2Text = (Text)t2Percentage.gameObject.GetComponent(typeof(Text));

                if (t1Text != null)
                {
                    t1Text.text = t1P + "%";
                }

                if (t2Text != null)
                {
                    t2Text.text = t2P + "%";
                }

                // Shown only after both texts are filled.
                l_Stat.gameObject.SetActive(true);
            }
        }
    }

    private void GenerateStat()
    {
        
        t1P = Random.Range(0, 100);
        t2P = Random.Range(0, 100);

    }

    /// <summary>
    /// Rewrites both texts from the current values, finding the panel again on each call.
    /// </summary>
    private void WriteStat()
    {
        Transform l_Canvas = GameObject.Find("Canvas").transform;

        if (l_Canvas != null)
        {
            Transform l_Stat = l_Canvas.FindChild("Stat");

            if (l_Stat != null)
            {
                // Get child T1 - Percentage
                Transform t1Percentage = l_Stat.FindChild("T1Percentage");
                Text t1Text = (Text)t1Percentage.gameObject.GetComponent(typeof(Text));

                // Get child T2 - Percentage
                Transform t2Percentage = l_Stat.FindChild("T2Percentage");
                Text t2Text = (Text)t2Percentage.gameObject.GetComponent(typeof(Text));

                if (t1Text != null)
                {
                    t1Text.text = t1P + "%";
                }

                if (t2Text != null)
                {
                    t2Text.text = t2P + "%";
                }
            }
        }
    }

    public override void OnExit()
    {
    }

    public override void Update(float i_DeltaTime)
    {
        _ElapsedTime += i_DeltaTime;

        // The last roll before three seconds stays on screen as the result.
        if(_ElapsedTime < _Time)
        {
            GenerateStat();
            WriteStat();
        }        
    }

    public override string DoTransitions()
    {
        if (_ElapsedTime >= _Time)
        {
            // Checked only after the rolling stops, so a press during it is ignored.
            if (Input.GetButtonDown("P1_Start") || Input.GetButtonDown("P2_Start") || Input.GetButtonDown("P3_Start") || Input.GetButtonDown("P4_Start"))
            {
                SceneManager.LoadScene("MainScene");
            }
        }
       
        return "#NO";
    }
}
