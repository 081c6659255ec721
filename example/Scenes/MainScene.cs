// The party game's match scene, made in code as the scripts look it up: two players on the ground between two
// walls, a one-way platform above Player1, the bullet and beam prefabs, the power-ups, the microphone, the life
// bars and the game-over screens. Player2 is steered by the AI and by the P2_ inputs.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	const int MatchGroundLayer = 8;

	[Scene("MainScene")]
	static void MainScene()
	{
		EveryScene();
		GameObject camera = Make.Obj("Main Camera", null, "MainCamera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>().orthographicSize = 8;
		camera.AddComponent<ZoomBehaviour>();

		Make.Obj("MatchManager").AddComponent<MatchManager>();
		Make.Obj("Bullets");

		GameObject ground = Make.Obj("Ground");
		ground.layer = MatchGroundLayer;
		ground.transform.position = new Vector3(0, -1, 0);
		ground.AddComponent<BoxCollider2D>().size = new Vector2(20, 1);
		// A wall at each end of the ground keeps the players on the field.
		foreach (float x in new[] { -10.5f, 10.5f })
		{
			GameObject wall = Make.Obj("Wall");
			wall.transform.position = new Vector3(x, 4.5f, 0);
			wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 11);
		}

		// The one-way platform: a solid box on the ground layer, and below it the trigger a player jumps through.
		GameObject platform = Make.Obj("Platform");
		platform.layer = MatchGroundLayer;
		platform.transform.position = new Vector3(-4, 2.5f, 0);
		platform.AddComponent<BoxCollider2D>().size = new Vector2(3, 0.4f);
		GameObject pass = Make.Obj("PlatformTrigger", platform);
		pass.transform.localPosition = new Vector3(0, -0.6f, 0);
		pass.With<BoxCollider2D>(c => { c.isTrigger = true; c.size = new Vector2(3, 1.2f); });
		pass.AddComponent<PlatformerCollision>();

		ParticleSystem explosion = Make.Prefab("Explosion").AddComponent<ParticleSystem>();
		explosion.gameObject.AddComponent<SelfDestructor>();

		GameObject bullet = Make.Prefab("Bullet");
		bullet.AddComponent<Bullet>().Explosion = explosion;
		bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
		bullet.With<BoxCollider2D>(c => { c.isTrigger = true; c.size = new Vector2(1, 0.3f); });

		// The beam's collider starts as a thin line at the fire point; MegaShoot sets its height and grows it forward.
		GameObject beam = Make.Prefab("Beam");
		Make.Obj("Ray", beam).AddComponent<ParticleSystem>().loop = true;
		GameObject beamCollider = Make.Obj("Collider", beam);
		beamCollider.With<BoxCollider2D>(c => { c.isTrigger = true; c.size = Vector2.zero; });
		beamCollider.With<RayCollision>(r => { r.MinDamagePerSecond = 0.05f; r.MaxDamagePerSecond = 0.5f; });
		Make.Obj("InvertSpark", beam).AddComponent<ParticleSystem>().loop = true;

		GameObject player1 = MatchPlayer("Player1", -4, "P1_", bullet, beam);
		GameObject player2 = MatchPlayer("Player2", 4, "P2_", bullet, beam);
		AIPlayer ai = player2.AddComponent<AIPlayer>();
		ai.playerNumber = "2";
		ai.enemy = player1;
		ai.weapon = player2.transform.Find("Weapon").gameObject;

		GameObject microphone = Make.Obj("Microphone", null, "Microphone");
		microphone.AddComponent<MicrophoneInput>();

		GameObject powerUp = Make.Prefab("PowerUp");
		powerUp.tag = "PowerUp";
		powerUp.AddComponent<PowerUp>().Explosion = explosion;
		powerUp.With<BoxCollider2D>(c => c.isTrigger = true);
		Make.Obj("PowerUpController").AddComponent<PowerUpController>().PowerUp = powerUp;
		foreach (float x in new[] { -2f, 0f, 2f })
			Make.Obj("PowerUpSpawn", null, "PowerUpSpawn").transform.position = new Vector3(x, 0, 0);

		GameObject bars = Make.Ui("HealthBar");
		bars.AddComponent<HealthBar>();
		MatchLifeBar("Lifebar1", bars, player1);
		MatchLifeBar("Lifebar2", bars, player2);

		GameObject screens = Make.Ui("Screens");
		for (int n = 1; n <= 2; n++)
		{
			GameObject over = Make.Ui("GameOver" + n, screens);
			Make.Label("Text", over, "Vince il giocatore " + n + "!");
			over.SetActive(false);
		}

		GameObject touch = Make.Ui("DisabledUiController");
		GameObject controls = Make.Ui("TouchControls", touch);
		touch.AddComponent<DisabledUiController>().UiController = controls;
		Make.Button("Left", controls, "<");
		Make.Button("Right", controls, ">");
		Make.Button("Jump", controls, "Salta");
		Make.Button("Fire", controls, "Spara");
		Make.Button("MegaFire", controls, "Super");
	}

	/// <summary>A player as the scripts look it up, standing on the ground; Player2 faces Player1 (left).</summary>
	static GameObject MatchPlayer(string name, float x, string inputs, GameObject bullet, GameObject beam)
	{
		GameObject player = Make.Obj(name, null, "Player");
		player.transform.position = new Vector3(x, 0, 0);
		if (x > 0) player.transform.rotation = Quaternion.Euler(0, 180, 0);
		// A jump (JumpForce 1200) rises about 3.8 and lands about 1.1 s later; a let-go stick stops in about a second.
		player.With<Rigidbody2D>(b => { b.gravityScale = 3; b.drag = 3; });
		player.AddComponent<BoxCollider2D>();

		// The fire points stand just outside the player's box, so the AI's ray doesn't meet its own player; a new
		// bullet, one unit long, still overlaps it.
		Make.Obj("Weapon", player).transform.localPosition = new Vector3(0.55f, 0, 0);
		Make.Obj("MegaWeapon", player).transform.localPosition = new Vector3(0.6f, 0, 0);
		GameObject groundCheck = Make.Obj("GroundCheck", player);
		groundCheck.transform.localPosition = new Vector3(0, -0.5f, 0);
		Make.Obj("ScudoPotere", player).AddComponent<ParticleSystem>().loop = true;
		GameObject volphante = Make.Obj("Volphante", player);
		volphante.AddComponent<Animator>();
		GameObject tail = Make.Obj("character__0013_coda", volphante);
		Make.Obj("CodaParticle", tail).With<ParticleSystem>(p => { p.loop = true; p.startSize = 0.5f; p.startSpeed = 0.5f; p.startLifetime = 0.5f; });

		player.With<MovementController>(m =>
		{
			m.Horizontal1 = inputs + "Horizontal"; m.Vertical1 = inputs + "Vertical"; m.Jump1 = inputs + "Jump";
			m.Fire1 = inputs + "Fire"; m.Attack1 = inputs + "Attack"; m.MegaFire1 = inputs + "MegaFire";
			m.AllowDoubleJump = true;
			m.GroundCheck = new[] { groundCheck.transform };
			m.GroundMask = 1 << MatchGroundLayer;
			m.GroundRadius = 0.1f;
		});
		player.AddComponent<Weapon>().BulletPrefab = bullet;
		player.AddComponent<MegaShoot>().p_Beam = beam;
		player.AddComponent<Lifebar>();
		player.AddComponent<AnimController>();
		player.AddComponent<ShieldController>();
		return player;
	}

	/// <summary>A life bar slider, and a line of text under it that tells what Unity would draw of that player.</summary>
	static void MatchLifeBar(string name, GameObject canvas, GameObject player)
	{
		GameObject bar = Make.Ui(name, canvas);
		bar.AddComponent<Slider>().value = 1;
		Make.Label("Text", bar).gameObject.AddComponent<MatchReadout>().Player = player.transform;
	}
}

/// <summary>The stand-in draws nothing: this text shows where a player is, which way it faces and its life bar.</summary>
public class MatchReadout : MonoBehaviour
{
	public Transform Player;

	void Update()
	{
		Slider bar = transform.parent.GetComponent<Slider>();
		GetComponent<Text>().text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} x {1:F1} y {2:F1} {3}, vita {4:F0}%",
			Player.name, Player.position.x, Player.position.y, Player.right.x < 0 ? "<" : ">", bar.value * 100);
	}
}
