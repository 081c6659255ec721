/*
 * Coordinates one match between the Player1 and Player2 objects. StartMatch caches both, and
 * Lifebar calls EndMatch when a life hits zero. A team at zero triggers Stop, a delayed win screen
 * and a broadcast; once that screen is up, Fire1 returns to MainMenu. Stop and Resume freeze and
 * unfreeze every 2D body plus each team's animator and movement, and MegaShoot brackets its shot
 * with them. _bGameOver keeps Resume from undoing the freeze that ends a match.
 */
using UnityEngine;

public class GameManager : Singleton< GameManager >
{
    /// <summary>
    /// Set only by StartMatch, and every use checks them for null, so before StartMatch the team
    /// steps are skipped.
    /// </summary>
    private GameObject _Team1;
    private GameObject _Team2;
    private bool _bGameOver;
    /// <summary>
    /// Becomes true only when a win screen has actually been shown, which is what unlocks the
    /// restart input.
    /// </summary>
    private bool _bCanRestart;

    public GameManager()
    {
    }

    // Getters
    public bool GameOver { get { return _bGameOver; } }

    // MonoBehaviour
    public void Start()
    {
    }

    public void Update()
    {
        // GetButtonDown fires only on the press frame, so one press loads MainMenu once; the
        // manager's own GameObject is destroyed with it.
        if ( _bCanRestart && Input.GetButtonDown( "Fire1" ) )
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene( "MainMenu" );
            Destroy( this.gameObject );
        }
    }

    public void Resume()
    {
        // After a match ends the freeze must stay, so a MegaShoot End arriving later leaves
        // everything stopped.
        if ( _bGameOver )
        {
            return;
        }

        Rigidbody2D[] bodies = FindObjectsOfType< Rigidbody2D >();
        foreach ( Rigidbody2D body in bodies )
        {
            // Velocities were zeroed by Stop, so bodies restart from rest.
            body.isKinematic = false;
        }

        // Restart Team1
        if ( _Team1 != null )
        {
            Transform team1 = _Team1.transform.FindChild( "Volphante" );
            if ( team1 != null )
            {
                Animator team1Anim = ( Animator )team1.gameObject.GetComponent( typeof( Animator ) );
                if ( team1Anim != null )
                {
                    team1Anim.enabled = true;
                }
            }

            MovementController team1Mov = ( MovementController )_Team1.GetComponent( typeof( MovementController ) );
            if ( team1Mov != null )
            {
                team1Mov.enabled = true;
            }
        }

        // Restart Team2
        if ( _Team2 != null )
        {
            Transform team2 = _Team2.transform.FindChild( "Volphante" );
            if ( team2 != null )
            {
                Animator team2Anim = ( Animator )team2.gameObject.GetComponent( typeof( Animator ) );
                if ( team2Anim != null )
                {
                    team2Anim.enabled = true;
                }
            }

            MovementController team2Mov = ( MovementController )_Team2.GetComponent( typeof( MovementController ) );
            if ( team2Mov != null )
            {
                team2Mov.enabled = true;
            }
        }
    }

    public void Stop()
    {
        // Freezes every Rigidbody2D in the scene, not only the teams: velocity is zeroed and
        // isKinematic set so forces and gravity no longer move it.
        Rigidbody2D[] bodies = FindObjectsOfType< Rigidbody2D >();
        foreach ( Rigidbody2D body in bodies )
        {
            body.velocity = new Vector2( 0.0f, 0.0f );
            body.isKinematic = true;
        }

        // Stop Team1
        if ( _Team1 != null )
        {
            Transform team1 = _Team1.transform.FindChild( "Volphante" );
            if ( team1 != null )
            {
                Animator team1Anim = ( Animator )team1.gameObject.GetComponent( typeof( Animator ) );
                if ( team1Anim != null )
                {
                    MegaShoot team1MegaShoot = ( MegaShoot )_Team1.GetComponent( typeof( MegaShoot ) );
                    if ( team1MegaShoot != null )
                    {
                        // The animator is changed only when the team has a MegaShoot that is not
                        // both preparing and shooting at once; with no MegaShoot, or both flags
                        // set, the animator keeps its current state.
                        if ( !team1MegaShoot.bPreparingShoot || !team1MegaShoot.bShooting )
                        {
                            Lifebar team1Lifebar = ( Lifebar )_Team1.GetComponent( typeof( Lifebar ) );
                            if ( team1Lifebar != null )
                            {
                                // A living team's animator stops; a dead one's stays enabled, so
                                // its animation keeps playing during the game-over pause.
                                if ( !team1Lifebar.IsDead )
                                {
                                    team1Anim.enabled = false;
                                }
                                else
                                {
                                    team1Anim.enabled = true;
                                }
                            }
                            else
                            {
                                // Without a Lifebar the team is treated as alive and frozen.
                                team1Anim.enabled = false;
                            }
                        }
                    }
                }
            }

            MovementController team1Mov = ( MovementController )_Team1.GetComponent( typeof( MovementController ) );
            if ( team1Mov != null )
            {
                // Movement is disabled whatever happened in the animator branch above.
                team1Mov.enabled = false;
            }
        }

        // Stop Team2
        if ( _Team2 != null )
        {
            Transform team2 = _Team2.transform.FindChild( "Volphante" );
            if ( team2 != null )
            {
                Animator team2Anim = ( Animator )team2.gameObject.GetComponent( typeof( Animator ) );
                if ( team2Anim != null )
                {
                    MegaShoot team2MegaShoot = ( MegaShoot )_Team2.GetComponent( typeof( MegaShoot ) );
                    if ( team2MegaShoot != null )
                    {
                        if ( !team2MegaShoot.bPreparingShoot || !team2MegaShoot.bShooting )
                        {
                            Lifebar team2Lifebar = ( Lifebar )_Team2.GetComponent( typeof( Lifebar ) );
                            if ( team2Lifebar != null )
                            {
                                if ( !team2Lifebar.IsDead )
                                {
                                    team2Anim.enabled = false;
                                }
                                else
                                {
                                    team2Anim.enabled = true;
                                }
                            }
                            else
                            {
                                team2Anim.enabled = false;
                            }
                        }
                    }
                }
            }

            MovementController team2Mov = ( MovementController )_Team2.GetComponent( typeof( MovementController ) );
            if ( team2Mov != null )
            {
                team2Mov.enabled = false;
            }
        }

        // All live bullets are removed rather than frozen, so none resume flying after Resume; the
        // Bullets object itself stays, so the bullets of later freezes are found there too.
        GameObject bullets = GameObject.Find( "Bullets" );
        if ( bullets != null )
        {
            // Destroy takes effect at the end of the frame, so removing children while enumerating
            // the transform does not disturb the loop.
            foreach ( Transform bullet in bullets.transform )
            {
                Destroy( bullet.gameObject );
            }
        }
    }

    // Methods
    public void StartMatch()
    {
        Debug.Log( "GAME MANAGER INITIALIZATION..." );
        // GameObject.Find returns only active objects, so both players must be active when the
        // match starts.
        _Team1 = GameObject.Find( "Player1" );
        _Team2 = GameObject.Find( "Player2" );

        if ( _Team1 == null )
        {
            Debug.LogError( "MISSING PLAYER1" );
        }

        if ( _Team2 == null )
        {
            Debug.LogError( "MISSING PLAYER2" );
        }

        // Clears both flags so a new match can end and restart again.
        _bGameOver = false;
        _bCanRestart = false;
        Debug.Log( "GAME MANAGER INITIALIZED." );
    }

    public void EndMatch()
    {
        // Both teams and both Lifebars must exist, or the call does nothing.
        if ( _Team1 != null && _Team2 != null )
        {
            Lifebar team1Lifebar = ( Lifebar )_Team1.GetComponent( typeof( Lifebar ) );
            Lifebar team2Lifebar = ( Lifebar )_Team2.GetComponent( typeof( Lifebar ) );
            if ( team1Lifebar != null && team2Lifebar != null )
            {
                // Team1 is checked first, so if both lives are zero at once Team2 is declared the
                // winner.
                if ( team1Lifebar.Life <= 0.0f )
                {
                    _bGameOver = true;
                    Stop();
                    // Invoke calls Team2Wins by name after 2 seconds, so the string must match the
                    // method name exactly; the freeze holds in the meantime.
                    Invoke( "Team2Wins", 2.0f );
                    // The event name is a string that listeners must match.
                    Messenger.Broadcast( "DisabledUiController" );
                }
                else if ( team2Lifebar.Life <= 0.0f )
                {
                    _bGameOver = true;
                    Stop();
                    Invoke( "Team1Wins", 2.0f );
                    Messenger.Broadcast( "DisabledUiController" );
                }
            }
        }
    }

    private void Team1Wins()
    {
        // Screens must be active to be found; Transform.Find also finds the inactive GameOver1
        // child, which is then shown.
        GameObject Screens = GameObject.Find( "Screens" );
        if ( Screens != null )
        {
            Transform gameOver1Screen = Screens.transform.Find( "GameOver1" );
            if ( gameOver1Screen != null )
            {
                gameOver1Screen.gameObject.SetActive( true );
                // Restart is enabled only when the screen was found, so without the screen Fire1
                // does nothing.
                _bCanRestart = true;
            }
        }
    }

    private void Team2Wins()
    {
        GameObject Screens = GameObject.Find( "Screens" );
        if ( Screens != null )
        {
            Transform gameOver2Screen = Screens.transform.Find( "GameOver2" );
            if ( gameOver2Screen != null )
            {
                // Mirror of Team1Wins for the GameOver2 screen.
                gameOver2Screen.gameObject.SetActive( true );
                _bCanRestart = true;
            }
        }
    }
}
