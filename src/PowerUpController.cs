/*
 * Spawns one power-up at a time at a randomly picked object tagged PowerUpSpawn, after a random
 * delay between MinTimeInterval and MaxTimeInterval. Start collects the spawners, looks up each
 * player's MegaShoot, and draws the first delay. Update counts that delay down and instantiates
 * PowerUp when it runs out. The countdown pauses while either player can already use their special
 * shot, and while a spawned power-up still exists.
 */
using UnityEngine;

public class PowerUpController : MonoBehaviour {

    private MegaShoot _Player1Special;
    private MegaShoot _Player2Special;

    private GameObject[] _PowerUpSpawners;
    private float _TimeToWait = float.MaxValue;
    /// <summary>
    /// Once Unity destroys the spawned power-up, this reference compares equal to null and the
    /// countdown resumes.
    /// </summary>
    private GameObject _PowerUpInstance = null;

    public GameObject PowerUp;
    public float MinTimeInterval = 10.0f;
    public float MaxTimeInterval = 40.0f;
    
    void Start()
    {
        _PowerUpSpawners = GameObject.FindGameObjectsWithTag("PowerUpSpawn");
        GameObject _player1 = GameObject.Find("Player1");
        if (_player1 != null)
        {
            _Player1Special = (MegaShoot)_player1.GetComponent(typeof(MegaShoot));
        }
        GameObject _player2 = GameObject.Find("Player2");
        if (_player2 != null)
        {
            _Player2Special = (MegaShoot)_player2.GetComponent(typeof(MegaShoot));
        }
        // Example: a random factor of 0.25 gives Lerp(10, 40, 0.25) = 17.5 seconds with the
        // default intervals.
        _TimeToWait = Mathf.Lerp(MinTimeInterval, MaxTimeInterval, Random.Range(0.0f, 1.0f));
        Debug.Log("[" + gameObject.name + "] Next PowerUp in : " + _TimeToWait + " seconds.");
    }

    void Update()
    {
        if (_Player1Special != null &&
            _Player1Special.bCanShoot == true)
            return;
        if (_Player2Special != null &&
            _Player2Special.bCanShoot == true)
            return;
        if (_PowerUpSpawners.Length == 0)
            return;

        if (_PowerUpInstance == null)
        {
            _TimeToWait -= Time.deltaTime;
            if (_TimeToWait < 0.0f)
            {
                int random = Random.Range(0, _PowerUpSpawners.Length);
                GameObject _currentSpawner = _PowerUpSpawners[random];

                if (_currentSpawner != null && Singleton<GameManager>.Instance.GameOver == false)
                {
                    _PowerUpInstance = (GameObject)Instantiate(PowerUp, _currentSpawner.transform.position, _currentSpawner.transform.rotation);
                }

                // A new delay is drawn even when nothing spawned because the chosen spawner was
                // gone or the game was over.
                _TimeToWait = Mathf.Lerp(MinTimeInterval, MaxTimeInterval, Random.Range(0.0f, 1.0f));
                Debug.Log("[" + gameObject.name + "] Next PowerUp in : " + _TimeToWait + " seconds.");
            }
        }
    }
}
