/*
 * Mirrors four players' Jump buttons onto four GameObjects each frame. An object is active only on
 * frames when its player's button is held, and inactive otherwise. Unassigned objects are skipped,
 * but their flags are still read.
 */
using UnityEngine;

public class CheckJoysticksController : MonoBehaviour
{
    public GameObject Controller1;
    public GameObject Controller2;
    public GameObject Controller3;
    public GameObject Controller4;

    private bool controller1Visible;
    private bool controller2Visible;
    private bool controller3Visible;
    private bool controller4Visible;

    void Update()
    {
        // GetButton is true on every frame the button stays down, so the object hides again on the
        // first frame after release.
        controller1Visible = ( Input.GetButton( "P1_Jump" ) ) ? true : false;
        controller2Visible = ( Input.GetButton( "P2_Jump" ) ) ? true : false;
        controller3Visible = ( Input.GetButton( "P3_Jump" ) ) ? true : false;
        controller4Visible = ( Input.GetButton( "P4_Jump" ) ) ? true : false;

        if ( Controller1 != null )
        {
            Controller1.SetActive( controller1Visible );
        }

        if ( Controller2 != null )
        {
            Controller2.SetActive( controller2Visible );
        }

        if ( Controller3 != null )
        {
            Controller3.SetActive( controller3Visible );
        }

        if ( Controller4 != null )
        {
            Controller4.SetActive( controller4Visible );
        }
    }
}
