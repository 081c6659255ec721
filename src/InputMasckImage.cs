using UnityEngine;

public class InputMasckImage : MonoBehaviour {
	//Immagine vera
	public Sprite realImage;
	//First Temp
	private float deltaT;
	// Use this for initialization
	void Start () {
		deltaT = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// The sprite is swapped once 0.2 seconds have passed and is set again every frame after
		// that.
		if (deltaT > 0.2f) {
			//Aggiorno immagine
			GetComponent<UnityEngine.UI.Image>().sprite = realImage;
		} else {
			deltaT += Time.deltaTime;
		}
	}
}
