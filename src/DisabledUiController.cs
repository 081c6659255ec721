/*
 * Hides UiController once the "DisabledUiController" message registered in Start is broadcast
 * through Messenger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DisabledUiController : MonoBehaviour {

    public GameObject UiController;

    // Use this for initialization
    void Start () {
        Messenger.AddListener("DisabledUiController", DisabledUiTouch);
    }

    void DisabledUiTouch()
    {
        UiController.SetActive(false);
    }
    
}
