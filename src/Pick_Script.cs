/*
 * Lets the player choose one of three eggs: the chosen egg is highlighted and a particle effect
 * moves behind it, then CreateMonster stores a new monster of that type at level and experience 0
 * and opens the naming panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pick_Script : MonoBehaviour {

    public GameObject ChooseName;
    public GameObject buttonSelect;
    public GameObject BackParticle;

    private Data_Script Data;
    /// <summary>
    /// -1 means no egg chosen yet; the select button stays hidden until a choice is made.
    /// </summary>
    private int selectedEgg = -1;
    
	// Use this for initialization
	void Start () {
        FindData();
        BackParticle.GetComponent<ParticleSystem>().maxParticles = 0;
    }

    // Update is called once per frame
    void Update () {
	
	}

    private void FindData()
    {

        Data = Data_Script.GetInstance();

    }

    private void EnabledEffectBehindEgg(int n)
    {
       
            BackParticle.GetComponent<ParticleSystem>().maxParticles = 100;
            Transform actualPos = this.transform.FindChild("Egg" + n).transform;
            Vector3 tempPos = BackParticle.GetComponent<RectTransform>().position;
            // The effect is shifted by the offset between its current position and the egg's.
            BackParticle.GetComponent<RectTransform>().Translate(actualPos.position - tempPos);
        
    }

    public void ButtonEgg(int n)
    {
        Debug.Log(n);

        EnabledEffectBehindEgg(n);


        selectedEgg = n;
        CheckWhenButtonEggsClicked();
        BackParticle.GetComponent<ParticleSystem>().maxParticles = 100;
        // All three Selected flags are cleared first so only the chosen egg stays highlighted;
        // AnimatonEgg_script keeps this flag across its restarts.
        this.transform.FindChild("Egg1").FindChild("Egg1").GetComponent<Animator>().SetBool("Selected", false);
        this.transform.FindChild("Egg2").FindChild("Egg2").GetComponent<Animator>().SetBool("Selected", false);
        this.transform.FindChild("Egg3").FindChild("Egg3").GetComponent<Animator>().SetBool("Selected", false);
        if (n == 1)
        {
            this.transform.FindChild("Egg1").FindChild("Egg1").GetComponent<Animator>().SetBool("Selected", true);
        }

        else if (n == 2)
        {
            this.transform.FindChild("Egg2").FindChild("Egg2").GetComponent<Animator>().SetBool("Selected", true);
        }


        else
        {
            this.transform.FindChild("Egg3").FindChild("Egg3").GetComponent<Animator>().SetBool("Selected", true);
        }

    }

    private void CheckWhenButtonEggsClicked()
    {
        {
            if (selectedEgg >= 0)
            {
                buttonSelect.SetActive(true);
            }
        }
    }

    public void CreateMonster(){
        // The name passed here is replaced when ChooseName_script saves the typed name.
        Data.setMonster(selectedEgg, 0, 0, "pippo");
        ChooseName.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
