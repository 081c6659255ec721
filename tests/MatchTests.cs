// The party game's match (MainScene): moving, jumping and landing, shooting, the end, the power-up and the beam, the one-way platform.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
	/// <summary>
	/// Seeding Unity's random generator before each test makes the random parts of the match, such
	/// as when and where a power-up appears, repeat on every run.
	/// </summary>
	public MatchTests() { Random.InitState(7); }

	static GameObject P(int n) { return Host.Find("Player" + n); }
	static T Of<T>(int n) { return P(n).GetComponent<T>(); }
	static Animator Anim(int n) { return P(n).GetComponentInChildren<Animator>(); }
	static float Life(int n) { return Of<Lifebar>(n).Life; }
	/// <summary>
	/// FindObjectsOfType only reports active objects, so Named finds every active object with that
	/// exact name, clones included.
	/// </summary>
	static GameObject[] Named(string name) { return Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray(); }
	/// <summary>
	/// This is the state that both the end of the match and a beam charge put the players in: both
	/// movement controllers disabled and Player1's body kinematic.
	/// </summary>
	static bool Frozen() { return !Of<MovementController>(1).enabled && !Of<MovementController>(2).enabled && Of<Rigidbody2D>(1).isKinematic; }

	/// <summary>The match with Player2's AI switched off, so only the typed inputs move the players.</summary>
	static void Load(bool ai = false)
	{
		Run("load MainScene");
		// The AI is switched on or off before the first frame runs, so with ai false, Player2
		// never moves by itself.
		Of<AIPlayer>(2).enabled = ai;
		Run("wait 0.1");
	}

	[Fact]
	public void TheStickPushesUpToMaxSpeedFacingTheWayAndJumpLeavesTheGround()
	{
		Load();
		Run("axis P1_Horizontal -1", "wait 0.5");
		// The players' drag takes a little off MaxSpeed after each push.
		Assert.InRange(Of<Rigidbody2D>(1).velocity.x, -5, -4.5f);
		Assert.True(P(1).transform.right.x < 0);
		// The Speed parameter follows the absolute horizontal velocity: leftward motion gives a
		// negative x, so it is negated here.
		Assert.Equal(-Of<Rigidbody2D>(1).velocity.x, Anim(1).GetFloat("Speed"), 3);
		Assert.True(Anim(1).GetBool("Grounded"));
		Run("axis P1_Horizontal 0", "press P1_Jump", "wait 0.1");
		Assert.True(Of<Rigidbody2D>(1).velocity.y > 0 && P(1).transform.position.y > 1);
		Assert.False(Anim(1).GetBool("Grounded"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OneMoreJumpInTheAirOnlyWhereAllowedAndOnlyNearTheTop(bool allowed)
	{
		Load();
		Of<MovementController>(1).AllowDoubleJump = allowed;
		Rigidbody2D body = Of<Rigidbody2D>(1);
		body.gravityScale = body.drag = 0; // only the jumps change the speed
		Run("press P1_Jump");
		float jump = body.velocity.y;
		// A second press while the body still rises at full jump speed adds nothing. The extra
		// jump only comes once the vertical speed has dropped to zero, at the top of the arc.
		Run("press P1_Jump");
		Assert.Equal(jump, body.velocity.y);
		body.velocity = Vector2.zero;
		Run("press P1_Jump");
		// With the speed zeroed, the extra jump fires only if AllowDoubleJump is set. A further
		// press in the air then does nothing, because only one extra jump is given.
		Assert.Equal(allowed ? jump : 0, body.velocity.y);
		body.velocity = Vector2.zero;
		Run("press P1_Jump");
		Assert.Equal(0, body.velocity.y);
		// Putting the player back at ground height lets a normal jump fire again at the same
		// speed.
		P(1).transform.position = new Vector3(-4, 0, 0);
		Run("press P1_Jump");
		Assert.Equal(jump, body.velocity.y);
	}

	[Fact]
	public void TheAiTurnsPlayer2AfterPlayer1AndJumpsAfterIt()
	{
		Load(ai: true);
		// Player1 is placed to the right of Player2. The AI turns Player2 to face right and walks
		// toward Player1 without jumping.
		P(1).transform.position = new Vector3(6, 0, 0);
		Run("wait 0.02");
		Assert.True(P(2).transform.right.x > 0 && Of<Rigidbody2D>(2).velocity.x > 0);
		Assert.Equal(0, Of<Rigidbody2D>(2).velocity.y);
		Run("press P1_Jump", "wait 0.8");
		Assert.True(Of<Rigidbody2D>(2).velocity.y > 0);
	}

	[Fact]
	public void ABulletFliesFromTheWeaponHitsPlayer2AndItsExplosionGoes()
	{
		Load();
		Run("wait 1", "press P1_Fire");
		Assert.True(Anim(1).GetBool("Fire"));
		GameObject bullet = Host.Find("Bullets").transform.GetChild(0).gameObject;
		// Player1 faces right, so its bullet leaves at 15 units a second along positive x.
		Assert.Equal(new Vector2(15, 0), bullet.GetComponent<Rigidbody2D>().velocity);
		Run("wait 0.5");
		// The bool conversion of a Unity object is false once that object has been destroyed, here
		// by hitting Player2.
		Assert.False(bullet);
		// One hit takes 0.05 of a life of 1, and the health slider shows the same value.
		Assert.Equal(0.95f, Life(2), 4);
		Assert.Equal(0.95f, Host.Find("HealthBar/Lifebar2").GetComponent<UnityEngine.UI.Slider>().value, 4);
		Assert.Single(Named("Explosion(Clone)"));
		Run("wait 1");
		Assert.Empty(Named("Explosion(Clone)"));
	}

	[Fact]
	public void BulletsGoTheWayTheShooterFacesPassTheShooterAndWaitFireDelay()
	{
		Load();
		// The second press, 0.3 seconds after the first, fires nothing. The third press, 0.7
		// seconds after the first, does fire, so the fire delay lies between those two times.
		Run("wait 1", "press P2_Fire", "wait 0.3", "press P2_Fire");
		Transform bullets = Host.Find("Bullets").transform;
		Assert.Equal(1, bullets.childCount);
		Assert.Equal(new Vector2(-15, 0), bullets.GetChild(0).GetComponent<Rigidbody2D>().velocity);
		// Player2 faces left, so its bullet travels at -15 and passes through Player2 itself
		// without costing it any life.
		Assert.Equal(1, Life(2));
		Run("wait 0.4", "press P2_Fire", "wait 0.5");
		// Two bullets each take 0.05 from Player1: 1 - 2 × 0.05 = 0.9.
		Assert.Equal(0.9f, Life(1), 4);
	}

	[Theory]
	[InlineData(2, "GameOver1")]
	[InlineData(1, "GameOver2")]
	public void ALifeAtZeroFreezesTheMatchAndTwoSecondsLaterTheWinnerScreenLetsFire1GoBack(int loser, string screen)
	{
		Load();
		// One call of 1 damage takes a full life away at once.
		Run("call Player" + loser + " AddDamage 1", "wait 0.1");
		Assert.True(GameManager.Instance.GameOver && Frozen());
		Assert.True(Anim(loser).GetBool("Dead"));
		Assert.False(Host.Find("DisabledUiController/TouchControls").activeSelf);
		// A Fire1 press at about 1.7 seconds after the death does nothing. The winner screen only
		// shows after about 2 seconds, checked here at about 2.1.
		Run("wait 1.5", "press Fire1", "wait 0.1");
		Assert.Equal("MainScene", Scene());
		Assert.False(Host.Find("Screens/GameOver1").activeSelf || Host.Find("Screens/GameOver2").activeSelf);
		Run("wait 0.4");
		Assert.True(Host.Find("Screens/" + screen).activeSelf);
		// Only one child of Screens is active at a time, so the loser's screen stays hidden.
		Assert.Single(Host.Find("Screens").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
		Run("press Fire1", "wait 0.1");
		Assert.Equal("MainMenu", Scene());
		// Loading the scene again resets the game-over flag, the freeze, the loser's life and the
		// touch controls.
		Load();
		Assert.False(GameManager.Instance.GameOver || Frozen());
		Assert.Equal(1, Life(loser));
		Assert.True(Host.Find("DisabledUiController/TouchControls").activeSelf);
	}

	[Fact]
	public void APowerUpComesAtASpawnPointTheToucherTakesItAndTheBeamFiresAfterTheCharge()
	{
		Load();
		while (Named("PowerUp(Clone)").Length == 0 && Time.time < 41) Run("wait 0.1");
		// The first power-up appears at some point between 10 and about 40 seconds into the match.
		Assert.InRange(Time.time, 10, 40.2);
		GameObject powerUp = Named("PowerUp(Clone)")[0];
		Assert.Contains(powerUp.transform.position, Named("PowerUpSpawn").Select(s => s.transform.position));
		// Walking right carries Player1 onto the power-up. The microphone level of 0.3 becomes the
		// beam's intensity.
		Run("axis P1_Horizontal 1", "mic 0.3");
		while (powerUp && Time.time < 45) Run("wait 0.02");
		// Taking the power-up destroys it and leaves one explosion behind.
		Assert.Single(Named("Explosion(Clone)"));
		Run("axis P1_Horizontal 0", "wait 0.1");
		Assert.True(Of<MegaShoot>(1).bCanShoot && P(1).transform.Find("ScudoPotere").GetComponent<ParticleSystem>().enableEmission);
		ParticleSystem tail = P(1).transform.Find("Volphante/character__0013_coda/CodaParticle").GetComponent<ParticleSystem>();
		Camera camera = Camera.main;
		Run("press P1_MegaFire", "wait 4");
		Assert.True(Frozen() && Anim(1).GetBool("Charging"));
		// Four seconds into the charge at intensity 0.3, the camera has zoomed to 8 - 2.5 × 0.3 =
		// 7.25 and is centred on Player1. The tail grows to 0.5 + 1.5 × 0.3 = 0.95, and the spark
		// speed reaches 6 × 0.3 = 1.8.
		Assert.Equal(8 - 2.5f * Of<MegaShoot>(1).Intensity, camera.orthographicSize, 3);
		Assert.Equal(P(1).transform.position.x, camera.transform.position.x, 2);
		Assert.Equal(0.3f, Of<MegaShoot>(1).Intensity, 2);
		Assert.Equal(0.5f + 1.5f * Of<MegaShoot>(1).Intensity, tail.startSize, 4);
		Assert.Equal(6 * Of<MegaShoot>(1).Intensity, Named("InvertSpark")[0].GetComponent<ParticleSystem>().startSpeed, 4);
		Run("wait 1.1");
		Assert.True(Logged("[Player1] MEGA FIRE") && Anim(1).GetBool("Special"));
		// By 5.1 seconds the beam has fired. Its collider height is 10 × intensity (3 at 0.3), and
		// the camera is back at size 8.
		Assert.Equal(3, Named("Collider")[0].GetComponent<BoxCollider2D>().size.y, 2);
		Assert.Equal(8, camera.orthographicSize);
		Run("wait 3");
		Assert.Empty(Named("Beam(Clone)"));
		// Within 3 seconds the beam has gone, Player2 has lost life, the players move again and
		// the tail is back to 0.5.
		Assert.True(Life(2) < 1 && !Frozen());
		Assert.Equal(0.5f, tail.startSize);
	}

	/// <summary>A beam from Player1's place with the microphone at that level: its height and Player2's loss.</summary>
	static (float size, float damage) Beam(string level)
	{
		float life = Life(2);
		// EnableMegaFire grants the shot without a pickup. The 5.1-second wait covers the charge,
		// so the beam's collider exists when its size is read.
		Run("call Player1 EnableMegaFire", "mic " + level, "press P1_MegaFire", "wait 5.1");
		float size = Named("Collider")[0].GetComponent<BoxCollider2D>().size.y;
		Run("wait 3");
		return (size, life - Life(2));
	}

	[Fact]
	public void TheMicrophoneLevelSetsTheBeamsSizeAndDamage()
	{
		Load();
		(float size, float damage) low = Beam("0.2");
		(float size, float damage) high = Beam("0.6");
		// The beam's height is ten times the microphone level: 0.2 gives 2 and 0.6 gives 6.
		Assert.Equal(2, low.size, 1);
		Assert.Equal(6, high.size, 1);
		// The beam's front grows at 5 a second from x -3.4 and meets Player2's box at 3.5: the last 1.6 of its 3 seconds hit.
		Assert.Equal(0.05f + 0.45f * 0.2f, low.damage / 1.6f, 3);
		// Damage per second is 0.05 + 0.45 × level, so 0.6 gives 0.32 a second and 0.32 × 1.6 =
		// 0.512 in all; 0.2 gives 0.14 × 1.6 = 0.224.
		Assert.Equal(0.05f + 0.45f * 0.6f, high.damage / 1.6f, 3);
	}

	[Fact]
	public void EveryFreezeRemovesTheFlyingBullets()
	{
		Load();
		for (int i = 0; i < 2; i++)
		{
			// The bullet fired just before the charge is gone as soon as the charge starts. The
			// 8.2-second wait covers the charge and the 3-second beam, so the second round starts
			// from an unfrozen match.
			Run("wait 1", "press P1_Fire", "call Player1 EnableMegaFire", "press P1_MegaFire");
			Assert.Empty(Named("Bullet(Clone)"));
			Run("wait 8.2");
		}
	}

	[Fact]
	public void ABeamThatEndsTheMatchLeavesItFrozen()
	{
		Load();
		// Only 0.1 of Player2's life is left, which a beam at level 0.5 (0.275 a second) ends well
		// within its hit time.
		Run("call Player2 AddDamage 0.9");
		Beam("0.5");
		Run("wait 1");
		Assert.Equal(0, Life(2));
		Assert.True(Frozen());
		// When the beam ends, the match stays frozen because it is over, and Player1's winner
		// screen is showing.
		Assert.True(Host.Find("Screens/GameOver1").activeSelf);
	}

	[Fact]
	public void AHeldShotKeepsTheShieldOnAndThePowerUpsAwayUntilItTimesOut()
	{
		Load();
		Run("call Player1 EnableMegaFire");
		// Reads the seconds from the last "Next PowerUp in" log line: the text after ':' with
		// "seconds." removed.
		float wait = float.Parse(Host.Output.Last(l => l.Contains("Next PowerUp in")).Split(':')[1].Replace("seconds.", ""), CultureInfo.InvariantCulture);
		ParticleSystem shield = P(1).transform.Find("ScudoPotere").GetComponent<ParticleSystem>();
		// The held shot keeps the shield on until about 10 seconds after it was granted. At 10.1
		// seconds it has timed out, so a MegaFire press only logs "Can't shoot" and freezes
		// nothing.
		Run("wait 9.9");
		Assert.True(shield.enableEmission);
		Run("wait 0.2", "press P1_MegaFire");
		Assert.False(shield.enableEmission || Of<MegaShoot>(1).bCanShoot || Frozen());
		Assert.True(Logged("[Player1] Can't shoot"));
		while (Named("PowerUp(Clone)").Length == 0 && Time.time < 52) Run("wait 0.02");
		// The next power-up comes the logged number of seconds after the held shot times out,
		// about ten seconds in, which is why the difference from the logged wait is close to 10.
		Assert.InRange(Time.time - wait, 9.95f, 10.1f);
	}

	[Fact]
	public void APlayerInsideThePlatformsTriggerPassesItsBoxUntilItLeaves()
	{
		Load();
		Collider2D box = Host.Find("Platform").GetComponent<BoxCollider2D>(), me = Of<BoxCollider2D>(1);
		Run("press P1_Jump", "wait 0.04");
		// While Player1 is inside the platform's trigger, collisions between its box and the
		// platform are ignored for that player only, so Player2 still collides with it.
		Assert.True(Physics2D.GetIgnoreCollision(me, box));
		Assert.False(Physics2D.GetIgnoreCollision(Of<BoxCollider2D>(2), box));
		Run("wait 0.2");
		Assert.True(P(1).transform.position.y > 3);
		// Once Player1 is above y 3 and out of the trigger, collisions with the platform's box are
		// back on.
		Assert.False(Physics2D.GetIgnoreCollision(me, box));
	}

	[Fact]
	public void AJumpRisesAFewUnitsLandsAndOnceMoreNearTheTop()
	{
		Load();
		// Walking right for 0.6 seconds and then stopping leaves Player1 past x -2, so its jumps
		// do not land on the platform.
		Run("axis P1_Horizontal 1", "wait 0.6", "axis P1_Horizontal 0", "wait 1.5");
		Assert.True(P(1).transform.position.x > -2 && Of<Rigidbody2D>(1).velocity.x < 0.1f);
		Run("press P1_Jump", "wait 0.4");
		Assert.InRange(P(1).transform.position.y, 3, 5);
		Run("wait 0.8");
		// A single jump peaks between 3 and 5 and is back on the ground at y 0 within 1.2 seconds.
		Assert.Equal(0, P(1).transform.position.y, 2);
		Assert.True(Anim(1).GetBool("Grounded"));
		// The second press, at about the top of the first jump, carries the player above 5.
		Run("press P1_Jump", "wait 0.5", "press P1_Jump", "wait 0.5");
		Assert.True(P(1).transform.position.y > 5);
		Run("wait 1.5");
		Assert.Equal(0, P(1).transform.position.y, 2);
	}

	[Fact]
	public void AJumpFromUnderThePlatformLandsOnItUntilThePlayerWalksOff()
	{
		Load();
		Run("press P1_Jump", "wait 1.5");
		// A jump from the starting place passes up through the platform and lands on its top at y
		// 3.2, where the player counts as grounded.
		Assert.Equal(3.2f, P(1).transform.position.y, 2);
		Assert.True(Anim(1).GetBool("Grounded"));
		// Walking right takes Player1 off the platform's edge, and it falls back to y 0.
		Run("axis P1_Horizontal 1", "wait 0.5", "axis P1_Horizontal 0", "wait 1");
		Assert.Equal(0, P(1).transform.position.y, 2);
	}
}
