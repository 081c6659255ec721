/*
 * Runs a microphone-powered beam attack for one player. A power-up, from a trigger tagged PowerUp
 * or EnableMegaFire, allows one Shoot within PowerUpTimeout seconds. Shoot freezes the game
 * through GameManager.Stop and spawns the beam. For ShootTimeInterval seconds a FilteredFloat
 * follows the normalized loudness and drives the beam's sparks and the tail particles. MegaFire
 * then sizes the ray and collider from that value, UpdateBeam stretches the collider for
 * BeamDuration seconds, and End restores the tail and calls GameManager.Resume.
 */
using UnityEngine;

public class MegaShoot : MonoBehaviour
{
    public GameObject p_Beam;
    public float BeamSpeed = 5.0f;
    public float BeamDuration = 3.0f;
    public float MaxBeamSize = 10.0f;
	public float ShootTimeInterval = 5.0f;
	public Transform MegaFirePoint;

	public float MaxTailStartSize = 2.0f;
	public float MaxTailStartSpeed = 2.0f;
	public float MaxTailLifetime = 1.0f;
	public float MaxTailGravity = 10.0f;

	public float RaiseStepFactor = 0.5f;
	public float LowerStepFactor = 0.5f;
	public float PowerUpTimeout = 10.0f;
	private FilteredFloat Filter;
    private MicrophoneInput _MicrophoneInput;
	private GameObject _Beam;
	private float _ElapsedTime;
	private bool _bShooting;
	private bool _bPreparingShoot;
    private bool _bCanShoot;
    private float _PowerUpTimer;

	/// <summary>
	/// Tail particle values read once in Start; gravity is kept as a positive magnitude, the
	/// negated gravityModifier.
	/// </summary>
	private float _DefaultTailStartSize;
	private float _DefaultTailStartSpeed;
	private float _DefaultTailLifetime;
	private float _DefaultTailGravity;

    // Getters
    public float Intensity { get { return Filter.CurrentValue; } }
    public bool bCanShoot { get { return _bCanShoot; } }
	/// <summary>
	/// Read by GameManager.Stop to decide whether to freeze this team's animator.
	/// </summary>
	public bool bShooting { get { return _bShooting; } }
	public bool bPreparingShoot { get { return _bPreparingShoot; } }

    // MonoBehaviour
    private void Start()
    {
		// Create a new Filter
		Filter = new FilteredFloat( RaiseStepFactor, LowerStepFactor );

        if ( _MicrophoneInput == null )
        {
            // The microphone object is found by tag, not by name.
            GameObject microphone = GameObject.FindGameObjectWithTag( "Microphone" );
            if ( microphone != null )
            {
                _MicrophoneInput = ( MicrophoneInput )microphone.GetComponent( typeof( MicrophoneInput ) );
                if ( _MicrophoneInput == null )
                {
                    Debug.LogError( "[" + gameObject.name + "] Microphone not found." );
                }
            }
            else
            {
                Debug.LogError( "[" + gameObject.name + "] Missing GameObject named Microphone." );
            }
        }

        if ( MegaFirePoint == null )
        {
			MegaFirePoint = transform.FindChild( "MegaWeapon" );
        }

		// Runs before any shot, so the stored defaults are the tail's original values that
		// ResetDefaultInfo later writes back.
		StoreDefaultInfo();
    }

	private void StoreDefaultInfo()
	{
		Transform volphante = transform.FindChild( "Volphante" );
		if ( volphante != null )
		{
			Transform tailObject = volphante.FindChild( "character__0013_coda" );
			if ( tailObject != null )
			{
				Transform tailParticle = tailObject.FindChild( "CodaParticle" );
				if ( tailParticle != null )
				{
					ParticleSystem tail = ( ParticleSystem )tailParticle.GetComponent( typeof( ParticleSystem ) );
					if ( tail != null )
					{
						_DefaultTailStartSize = tail.startSize;
						_DefaultTailStartSpeed = tail.startSpeed;
						_DefaultTailLifetime = tail.startLifetime;
						_DefaultTailGravity = -tail.gravityModifier;
					}
				}
			}
		}
	}

	private void ResetDefaultInfo()
	{
		Transform volphante = transform.FindChild( "Volphante" );
		if ( volphante != null )
		{
			Transform tailObject = volphante.FindChild( "character__0013_coda" );
			if ( tailObject != null )
			{
				Transform tailParticle = tailObject.FindChild( "CodaParticle" );
				if ( tailParticle != null )
				{
					ParticleSystem tail = ( ParticleSystem )tailParticle.GetComponent( typeof( ParticleSystem ) );
					if ( tail != null )
					{
						tail.startSize = _DefaultTailStartSize;
						tail.startSpeed = _DefaultTailStartSpeed;
						tail.startLifetime = _DefaultTailLifetime;
						tail.gravityModifier = -_DefaultTailGravity;
					}
				}
			}
		}
	}

    private void Update()
    {
        if ( _bCanShoot )
        {
            // The timer runs only while a shot is available and is zeroed on any frame without
            // one. Example: with PowerUpTimeout 10 the shot is lost on the first frame the timer
            // passes 10 seconds.
            _PowerUpTimer += Time.deltaTime;
            if ( _PowerUpTimer > PowerUpTimeout)
            {
                _bCanShoot = false;
            }
        }
        else
        {
            _PowerUpTimer = 0.0f;
        }
        
		if ( _bPreparingShoot )
		{
			_ElapsedTime += Time.deltaTime;
			// With ShootTimeInterval 5 the charge ends on the frame elapsed time reaches 5;
			// MegaFire resets it to 0 and, since _bShooting is now true, UpdateBeam also runs in
			// that same frame.
			if ( _ElapsedTime >= ShootTimeInterval )
			{
				_bPreparingShoot = false;
				_bShooting = true;
				MegaFire();
			}
			else
			{
				if ( _MicrophoneInput != null )
				{
					// Update Filter with new value ( Normalized Microphone Loudness )
					Filter.ToValue( _MicrophoneInput.NormalizedLoudness, Time.deltaTime );
					if ( _Beam != null )
					{
						Transform invertSpark = _Beam.transform.FindChild( "InvertSpark" );
						if ( invertSpark != null )
						{
							ParticleSystem sparks = ( ParticleSystem )invertSpark.GetComponent( typeof( ParticleSystem ) );
							if ( sparks != null )
							{
								// Example: a filter value of 0.5 gives a spark start speed of 3.
								sparks.startSpeed = Filter.CurrentValue * 6.0f;
							}
						}

						// Alter the pet's tail averaging between the default value and the max value using
						// the microphone information
						Transform volphante = transform.FindChild( "Volphante" );
						if ( volphante != null )
						{
							Transform tailObject = volphante.FindChild( "character__0013_coda" );
							if ( tailObject != null )
							{
								Transform tailParticle = tailObject.FindChild( "CodaParticle" );
								if ( tailParticle != null )
								{
									ParticleSystem tail = ( ParticleSystem )tailParticle.GetComponent( typeof( ParticleSystem ) );
									if ( tail != null )
									{
										// Mathf.Lerp clamps its factor to 0..1. Example: with a
										// stored default size of 1 and MaxTailStartSize 2, a
										// filter value of 0.5 gives 1.5.
										tail.startSize = Mathf.Lerp( _DefaultTailStartSize, MaxTailStartSize, Filter.CurrentValue );
										tail.startSpeed = Mathf.Lerp( _DefaultTailStartSpeed, MaxTailStartSpeed, Filter.CurrentValue );
										tail.startLifetime = Mathf.Lerp( _DefaultTailLifetime, MaxTailLifetime, Filter.CurrentValue );
										// Gravity is lerped as a magnitude and negated back.
										// Example: a gravityModifier of -1 is stored as 1; with
										// MaxTailGravity 10 and value 0.5 the lerp gives 5.5 and
										// -5.5 is written.
										tail.gravityModifier = -Mathf.Lerp( _DefaultTailGravity, MaxTailGravity, Filter.CurrentValue );
									}
								}
							}
						}
					}
				}
			}
		}

        if ( _bShooting )
        {
            UpdateBeam();
        }
	}

    private void UpdateBeam()
    {
        if ( _Beam != null )
        {
            _ElapsedTime += Time.deltaTime;
            // When BeamDuration runs out the beam is removed and End unfreezes the game.
            if ( _ElapsedTime >= BeamDuration )
            {
                // RESET ELAPSED TIME
                _ElapsedTime = 0.0f;
                _bShooting = false;

                // DESTROY BEAM
                Destroy( _Beam );

                // RESET DEFAULT INFO
                End();
            }
            else if ( _Beam != null )
            {
                Transform beamCollider = _Beam.transform.FindChild( "Collider" );
                if ( beamCollider != null )
                {
                    BoxCollider2D collider = ( BoxCollider2D )beamCollider.GetComponent( typeof( BoxCollider2D ) );
                    // The width grows by BeamSpeed * deltaTime and the offset moves by half that,
                    // so the near edge stays put and the far edge advances by the full increment.
                    // Example: BeamSpeed 5 and deltaTime 0.02 add 0.1 to the width and 0.05 to the
                    // offset.
                    float beamIncrement = BeamSpeed * Time.deltaTime;
                    float beamWidth = collider.size.x + beamIncrement;
                    collider.size = new Vector2( beamWidth, collider.size.y );
                    collider.offset = new Vector2( collider.offset.x + ( beamIncrement / 2.0f ), collider.offset.y );
                }
            }
        }
    }

	private void Begin()
	{
		// Stop runs before _bPreparingShoot is set, so GameManager sees this shooter as neither
		// preparing nor shooting and freezes its animator unless it is dead.
		GameManager.Instance.Stop();
		_ElapsedTime = 0.0f;
		_bPreparingShoot = true;

		if ( _Beam != null )
		{
			Destroy( _Beam );
		}

		_Beam = ( GameObject )Instantiate( p_Beam, MegaFirePoint.position, MegaFirePoint.rotation );

		// Reset Filter to prepare a new smooth iteration
		if ( Filter != null )
		{
			Filter.Reset();
		}
	}

	private void End()
	{
		_bShooting = false;
		ResetDefaultInfo();
		// Resume does nothing once the match is over, so a shot ending after a game over leaves
		// the freeze in place.
		GameManager.Instance.Resume();
	}

    public void Shoot()
    {
        if ( _bCanShoot )
        {
            // The power-up is consumed here, so Update zeroes the power-up timer on the next
            // frame.
            _bCanShoot = false;
            Begin();
        }
        else
        {
            Debug.Log( "[" + gameObject.name + "] Can't shoot" );
        }
    }

    private void MegaFire()
	{
		_ElapsedTime = 0.0f;

		if ( p_Beam != null && MegaFirePoint != null && _Beam != null )
		{
			Transform beamRay = _Beam.transform.FindChild( "Ray" );
			Transform beamCollider = _Beam.transform.FindChild( "Collider" );
			if ( beamRay != null && beamCollider != null )
			{
				// Example: a filter value of 0.4 with MaxBeamSize 10 gives 4; a value of 0 gives
				// the 0.01 floor.
				float BeamSize = 0.01f;
				if ( Filter != null )
				{
					// Get the current value from filter ( the smoothed microphone loudness )
					BeamSize = Mathf.Max( BeamSize, ( Filter.CurrentValue * MaxBeamSize ) );
				}

				// Apply beamSize value to particle size
				ParticleSystem particleRay = ( ParticleSystem )beamRay.GetComponent( typeof( ParticleSystem ) );
				if ( particleRay != null )
				{
					if ( Filter != null )
					{
						particleRay.startSize = BeamSize;
					}
					particleRay.Play();
				}

				// Apply beamSize value to collider size
				BoxCollider2D collider = ( BoxCollider2D )beamCollider.GetComponent( typeof( BoxCollider2D ) );
				if ( collider != null )
				{
					// Only the height follows the loudness; the width is then grown by UpdateBeam.
					collider.size = new Vector2( collider.size.x, BeamSize );
				} 

				RayCollision rayCollision = ( RayCollision )beamCollider.GetComponent( typeof( RayCollision ) );
				if ( rayCollision != null )
				{
					rayCollision.SetIntensity( Filter.CurrentValue );
				}
			}
		}

		Debug.Log( "[" + gameObject.name + "] MEGA FIRE [Pow = " + Filter.CurrentValue + "]" );
	}

    public void EnableMegaFire()
    {
        _bCanShoot = true;
    }

    public void DisableMegaFire()
    {
        _bCanShoot = false;
    }

    private void OnTriggerEnter2D( Collider2D collider )
    {
        // Any trigger tagged PowerUp grants a shot, also when one is already held; the running
        // timer is not reset by this.
        if ( collider.gameObject.tag.Equals( "PowerUp" ))
        {
			_bCanShoot = true;
        }
    }
}
