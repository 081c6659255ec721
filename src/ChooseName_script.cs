/*
 * Handles the naming step after an egg is picked: it validates the typed name, stores it on the
 * current monster and saves it for the current user, then hides the egg picker and shows the next
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseName_script : MonoBehaviour {

    private Data_Script Data;
    public GameObject TextWizard;
    public GameObject InputText;
    public GameObject PickEgg;
	public GameObject TakeReaderSpeed;
	// Use this for initialization
	void Start ()
    {
        
        FindData();
        TextWizard.GetComponent<Text>().text = "Come si chiama il tuo Wizlie?";
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    private void FindData()
    {

        Data = Data_Script.GetInstance();

    }

    public void setNameMonster()
    {
        string name = InputText.GetComponent<InputField>().text;


        // Accepts 1 to 7 characters with no spaces; any other input does nothing.
        if (name.Length > 0 && name.Length < 8 && !name.Contains(" "))
        {
			Data.getCurrentMonster().nameMonster=name;
			Data.getCurrentMonster().UpdateFile(Data.getCurrentUser());

			TakeReaderSpeed.SetActive(true); 
            Destroy(PickEgg);
        }
        else
        {
          
        }
    }
}
