/*
 * Moves and zooms an orthographic camera onto whichever player is preparing a mega shot, and
 * returns to its starting view otherwise. Update reads each player's MegaShoot.bPreparingShoot and
 * prefers Player1 when both are preparing. It eases the position toward that player over
 * TimeToReach. It shrinks the size from the starting size toward MinSize by the shooter's
 * Intensity. _Target remembers last frame's target, so switching players restarts the easing.
 */
using UnityEngine;

public class ZoomBehaviour : MonoBehaviour {

    public GameObject Player1 = null;
    public GameObject Player2 = null;
    public float TimeToReach = 2.0f;
    public float MinSize = 5.5f;

    Transform _Target = null;
    float _ElapsedTime = 0;
    Vector3 _DefaultPosition = Vector3.zero;
    float _DefaultSize;

    void Start()
    {
        if (Player1 == null)
            Player1 = GameObject.Find("Player1");
        if (Player2 == null)
            Player2 = GameObject.Find("Player2");

        if (gameObject.GetComponent<Camera>() != null)
        {
            _DefaultPosition = transform.position;
            // The position and size captured here are what ResetCamera restores.
            _DefaultSize = gameObject.GetComponent<Camera>().orthographicSize;
        }
    }

    void Update()
    {
        bool bPlayer1Shooting = false;
        bool bPlayer2Shooting = false;

        if (Player1 != null)
        {
            MegaShoot _player1_MegaShoot = (MegaShoot)Player1.GetComponent(typeof(MegaShoot));
            if (_player1_MegaShoot != null)
            {
                bPlayer1Shooting = _player1_MegaShoot.bPreparingShoot;
            }
        }
        if (Player2 != null)
        {
            MegaShoot _player2_MegaShoot = (MegaShoot)Player2.GetComponent(typeof(MegaShoot));
            if (_player2_MegaShoot != null)
            {
                bPlayer2Shooting = _player2_MegaShoot.bPreparingShoot;
            }
        }

        Transform target = null;
        if (bPlayer1Shooting == true)
        {
            if (Player1 != null)
                target = Player1.transform;
        }
        else if (bPlayer2Shooting == true)
        {
            if (Player2 != null)
                target = Player2.transform;
        }

        if (target != null)
        {
            if (target != _Target)
            {
                _ElapsedTime = 0;
            }
            _ElapsedTime += Time.deltaTime;

            // Each frame lerps from the current position, so the camera closes a growing share of
            // the remaining gap. With TimeToReach 2, at one second it moves half the remaining
            // distance, and from two seconds on Lerp clamps k to 1.
            float k = _ElapsedTime / TimeToReach;
            Vector3 newPos = Vector3.Lerp(transform.position, target.position, k);
            // Keeps the camera's own depth rather than taking the player's z.
            newPos.z = transform.position.z;

            float intensity = 0.0f;
            MegaShoot script = (MegaShoot)target.gameObject.GetComponent(typeof(MegaShoot));
            if (script != null)
            {
                intensity = script.Intensity;
            }
            // Example: Intensity 0.5 with a starting size of 10 gives Lerp(10, 5.5, 0.5) = 7.75.
            float size = Mathf.Lerp(_DefaultSize, MinSize, intensity);

            gameObject.GetComponent<Camera>().orthographicSize = size;
            transform.position = newPos;
        }
        else
        {            
            // Clearing the timer makes the next target start its easing from zero.
            _ElapsedTime = 0;
            ResetCamera();
        }

        _Target = target;
    }

    void ResetCamera()
    {
        transform.position = _DefaultPosition;
        gameObject.GetComponent<Camera>().orthographicSize = _DefaultSize;
    }
}
