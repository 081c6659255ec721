using UnityEngine;

/// <summary>
/// Removes its GameObject as soon as it starts.
/// </summary>
public class DestroyatStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Destroy(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
