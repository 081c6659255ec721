/*
 * Replays an egg's idle animation at random intervals of 2.00 to 5.99 seconds by restarting its
 * Animator.
 */
using UnityEngine;

public class AnimatonEgg_script : MonoBehaviour
{
    private float deltaTimeEgg;
    private float deltaAnimationEgg;
    private Animator animEgg;
    
    
	void Start ()
	{
        animEgg = this.GetComponent<Animator>();
        deltaAnimationEgg = Random.Range(200, 600) / 100f;
        
	}
    
	void Update ()
	{
        AnimationEgg();
    }
	
	private void AnimationEgg()
	{
	   if(deltaTimeEgg>deltaAnimationEgg)
        {
            deltaAnimationEgg = Random.Range(200, 600) / 100f;
            deltaTimeEgg = 0;
            bool selected = animEgg.GetBool("Selected");
            // Rebind resets Animator parameters to their defaults, so Selected is read first and
            // restored afterwards to keep a picked egg highlighted.
            animEgg.Rebind();
            animEgg.SetBool("Selected",selected);
        }
	    else
        {
            deltaTimeEgg += Time.deltaTime;
        }
	}

   
}
