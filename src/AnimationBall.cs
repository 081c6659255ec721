/*
 * Plays a ball's idle animation at random intervals. Each time the timer passes a delay of 1 to 7
 * seconds, Play is raised, the timer is reset and a new delay is drawn.
 */
using UnityEngine;

public class AnimationBall : MonoBehaviour {

    private float dTime;
    private float nextAnimation;

	// Use this for initialization
	void Start () {
        if (GetComponent<Animator>().enabled)
        {
            GetComponent<Animator>().SetBool("Play", false);
            nextAnimation = 1.0f + Random.Range(0.0f, 6.0f);
        }

	}
	
	// Update is called once per frame
	void Update () {

        if (GetComponent<Animator>().enabled)
        {
            if (dTime > nextAnimation)
            {
                GetComponent<Animator>().SetBool("Play", true);
                dTime = 0;
                nextAnimation = 1.0f + Random.Range(0.0f, 6.0f);
            }
            else if (dTime > 0.01f)
            {
                // Play drops once 0.01 s has built up after the reset, usually on the next frame.
                GetComponent<Animator>().SetBool("Play", false);
            }
            dTime += Time.deltaTime;
        }
	}
}
