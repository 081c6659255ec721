/*
 * Drives a computer-controlled player by broadcasting action messages through Messenger each frame
 * instead of moving itself. Update first refreshes the tracked power-up. It sends both shot
 * messages when a ray from the weapon hits a Player-tagged object. It then steers toward the
 * power-up if one exists, and otherwise toward the enemy. Jumps are throttled by timeJump, which
 * gathers frame time and is compared against a randomized threshold.
 */
using UnityEngine;

public class AIPlayer : MonoBehaviour {

    public GameObject weapon;

    public string playerNumber;

    public GameObject enemy;

    /// <summary>
    /// Seconds that timeJump must exceed before a throttled jump; rerolled to a value between 0.1
    /// and 0.8 after each such jump.
    /// </summary>
    private float timeToNextJump = 0.7f;

    /// <summary>
    /// Seconds since the last throttled jump; grows by Time.deltaTime at the end of every Update.
    /// </summary>
    private float timeJump;

    private Transform powerUp;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {
        checkPowerUp();
        if (chackPlayerIfInFrontOf())
        {
            shoot();
            megaShoot();
        }
        if (powerUp != null)
        {
            // Jump only when the power-up is more than one unit above and the random cooldown has
            // passed.
            if (powerUp.position.y > transform.position.y + 1.0f && timeJump > timeToNextJump)
            {
                jump();
                timeToNextJump = Random.Range(0.1f, 0.8f);
                timeJump = 0.0f;
            }
            // Within one unit of the power-up on x counts as aligned; then the AI closes on the
            // enemy along x instead.
            if (powerUp.position.x > transform.position.x + 1.0f)
            {
                moveRight();
            }
            else if (powerUp.position.x < transform.position.x - 1.0f)
            {
                moveLeft();
            }
            else if (enemy.transform.position.x > transform.position.x + 1.0f)
            {
                moveRight();
            }
            else if (enemy.transform.position.x < transform.position.x - 1.0f)
            {
                moveLeft();
            }
        }
        else
        {
            // With no power-up, an enemy more than one unit above triggers a throttled jump, and
            // one more than one unit below is followed along x.
            if (enemy.transform.position.y > transform.position.y + 1.0f)
            {
                if (timeJump > timeToNextJump)
                {
                    jump();
                    timeToNextJump = Random.Range(0.1f, 0.8f);
                    timeJump = 0.0f;
                }                
            }
            else if (enemy.transform.position.y < transform.position.y - 1.0f)
            {
                if (enemy.transform.position.x > transform.position.x + 1.0f)
                {
                    moveRight();
                }
                else if (enemy.transform.position.x < transform.position.x - 1.0f)
                {
                    moveLeft();
                }
            }
            else if(Random.Range(0, 400) == 0)
            {
                jump();
            }
            if (enemy.transform.position.x > transform.position.x + 1.0f)
            {
                // A y Euler angle below 90 means facing right, as in the raycast, so a move is
                // only broadcast here when the AI faces away from the enemy.
                if (transform.rotation.eulerAngles.y > 90.0f)
                {
                    moveRight();
                }
            }
            else if (enemy.transform.position.x < transform.position.x - 1.0f)
            {
                if (transform.rotation.eulerAngles.y < 90.0f)
                {
                    moveLeft();
                }
            }
        }
        timeJump += Time.deltaTime;
    }

    /// <summary>
    /// Casts an unbounded ray from the weapon along the facing direction and returns true if any
    /// hit carries the Player tag.
    /// </summary>
    private bool chackPlayerIfInFrontOf()
    {

        RaycastHit2D[] hits;
        if (transform.rotation.eulerAngles.y < 90.0f)
        {
            hits = Physics2D.RaycastAll(weapon.transform.position, Vector2.right);
        }
        else
        {
            hits = Physics2D.RaycastAll(weapon.transform.position, -Vector2.right);
        }
        foreach (RaycastHit2D hit in hits)
        {
            if(hit.transform.tag.Equals("Player"))
            {
                return true;
            }
        }
        return false;
    }

    private void shoot()
    {
        // The message name is the action plus playerNumber, e.g. "ShootPlayer" + "2" gives
        // "ShootPlayer2".
        Messenger.Broadcast("ShootPlayer" + playerNumber);
    }

    private void megaShoot()
    {
        Messenger.Broadcast("MegaShootPlayer" + playerNumber);
    }

    private void jump()
    {
        Messenger.Broadcast("JumpPlayer" + playerNumber);
    }

    private void moveRight()
    {
        Messenger.Broadcast("RightPlayer" + playerNumber);
    }

    private void moveLeft()
    {
        Messenger.Broadcast("LeftPlayer" + playerNumber);
    }

    private void checkPowerUp()
    {
        // Only the first object returned is tracked. Because this runs every frame, powerUp
        // becomes null as soon as no PowerUp-tagged object remains.
        GameObject[] powerUps = GameObject.FindGameObjectsWithTag("PowerUp");
        if (powerUps.Length > 0)
        {
            powerUp = powerUps[0].GetComponent<Transform>();
        }
        else
        {
            powerUp = null;
        }
    }
}
