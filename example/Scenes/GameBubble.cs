// The bubble-shooter reward game (scene GameBubblePlay), made in code as MainGame, BallShooter, BallMover and
// BallDestructor look it up.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The camera shows the field of 8 balls a row from y 1 to 9 between the walls at x -3.5 and 3.5. One
	/// world unit is 50 pixels and the launch point (0, 0) is the pixel (640, 80), where BallShooter
	/// measures the drag from: a mouse pixel is (640 + 50 x, 80 + 50 y).
	/// </summary>
	[Scene("GameBubblePlay")]
	static void GameBubblePlay()
	{
		EveryScene();
		GameObject camera = Make.Obj("Main Camera", null, "MainCamera");
		camera.transform.position = new Vector3(0, 5.6f, -10);
		camera.AddComponent<Camera>().orthographicSize = 7.2f;

		MainGame game = camera.AddComponent<MainGame>();
		camera.AddComponent<BallMover>();
		camera.AddComponent<BallDestructor>();
		BallShooter shooter = camera.AddComponent<BallShooter>();

		game.numberOfRows = 9;
		game.ballsPerRow = 8;
		game.ballDiameter = 1;
		game.topLeftCorner = new Vector2(-3.5f, 9);
		game.startingRows = 4;
		game.maxMisses = 5;

		game.ballPrefab = Make.Prefab("Ball");
		game.ballPrefab.AddComponent<SpriteRenderer>();
		game.ballPrefab.AddComponent<Animator>().enabled = false;
		game.ballPrefab.AddComponent<AnimationBall>();
		Make.Obj("animationCollider", game.ballPrefab).AddComponent<Animator>();

		game.redBall = Make.Sprite("RedBall"); game.blueBall = Make.Sprite("BlueBall"); game.yellowBall = Make.Sprite("YellowBall");
		game.pinkBall = Make.Sprite("PinkBall"); game.greenBall = Make.Sprite("GreenBall"); game.purpleBall = Make.Sprite("PurpleBall");
		game.rainbowBall = Make.Sprite("RainbowBall"); game.paintBall = Make.Sprite("PaintBall"); game.arrowBall = Make.Sprite("ArrowBall");
		game.aoeBall = Make.Sprite("AoeBall"); game.shotgunBall = Make.Sprite("ShotgunBall"); game.rowkillBall = Make.Sprite("RowkillBall");
		game.stormBall = Make.Sprite("StormBall");
		game.redController = new RuntimeAnimatorController { name = "Red" };
		game.blueController = new RuntimeAnimatorController { name = "Blue" };
		game.yellowController = new RuntimeAnimatorController { name = "Yellow" };
		game.pinkController = new RuntimeAnimatorController { name = "Pink" };
		game.greenController = new RuntimeAnimatorController { name = "Green" };
		game.purpleController = new RuntimeAnimatorController { name = "Purple" };
		game._4xCombo = Combo("Combo4");
		game._5xCombo = Combo("Combo5");
		game._6xCombo = Combo("Combo6");
		game._7xCombo = Combo("Combo7");
		game.massiveCombo = Combo("MassiveCombo");

		// The ball waits on the start zone; a drag from it down into the end zone aims and fires.
		BoxCollider2D start = Make.Obj("StartZone", null, "mouseStartZone").AddComponent<BoxCollider2D>();
		start.gameObject.layer = 8;
		shooter.startClickArea = start;
		BoxCollider2D end = Make.Obj("EndZone", null, "mouseEndZone").AddComponent<BoxCollider2D>();
		end.gameObject.layer = 8;
		end.transform.position = new Vector3(0, -1.3f, 0);
		end.size = new Vector2(26, 1.6f);
		shooter.endClickArea = end;

		shooter.line1Prefab = Make.Prefab("GuideLine");
		shooter.line1Prefab.AddComponent<SpriteRenderer>().sprite = Make.Sprite("GuideLine");
		Make.Obj("attacPoint", shooter.line1Prefab).transform.localPosition = new Vector3(1, 0, 0);
		shooter.line1Prefab.SetActive(false);
		shooter.arrowRuna = Make.Obj("ArrowRuna");
		shooter.arrowRuna.AddComponent<Animator>();
		shooter.pulvis = Make.Obj("Pulvis");
		ParticleSystem dust = shooter.pulvis.AddComponent<ParticleSystem>();
		dust.loop = true;
		dust.emissionRate = 0;
		shooter.spawnFutureArea = Make.Obj("SpawnFutureArea").transform;
		shooter.spawnFutureArea.position = new Vector3(-2.5f, 0, 0);

		GameObject canvas = Make.Ui("Canvas");
		game.scoreText = Make.Label("Score", canvas, "0");
		game.endText = Make.Label("End", canvas);
	}

	/// <summary>A combo banner: it goes away when its particles are over.</summary>
	static GameObject Combo(string name)
	{
		GameObject combo = Make.Model(name);
		combo.AddComponent<ParticleSystem>().duration = 1.5f;
		combo.AddComponent<SelfDestructor>();
		return combo;
	}
}
