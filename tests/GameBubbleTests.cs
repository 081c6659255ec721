// The bubble-shooter reward game (GameBubblePlay): a shot, the special balls, the misses and the end, each
// through the mouse on the example's scene; layouts are laid into MainGame's grid where a job needs one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameBubbleTests : GameTest
{
	static MainGame Game { get { return Camera.main.GetComponent<MainGame>(); } }
	static BallShooter Shooter { get { return Camera.main.GetComponent<BallShooter>(); } }

	/// <summary>A logged-in user with a pet of that type and level opens the reward game from the menu.</summary>
	static void Play(int type, int level)
	{
		UnityEngine.Random.InitState(1);
		Account account = new Account("mario", "pw", "Mario Rossi", "Male", false, DateTime.Now);
		account.monster.selectedMonster = type;
		account.monster.levelMonster = level;
		Data_Script.GetInstance().setCurrentAccount(account);
		Data_Script.GetInstance().setIsGameActive(true);
		Host.Start("MainMenu");
		Run("call Menu ButtonGameBubbleClick", "wait 0.04");
	}

	/// <summary>The screen pixel of a world point, through the camera.</summary>
	static string Pixel(float x, float y)
	{
		Camera c = Camera.main;
		float unit = c.orthographicSize / (Screen.height / 2f);
		return string.Format(CultureInfo.InvariantCulture, "{0} {1}", (x - c.transform.position.x) / unit + Screen.width / 2f,
			(y - c.transform.position.y) / unit + Screen.height / 2f);
	}

	/// <summary>Press on the ball, drag to the world point (x, y) in the end zone and release; true if the guide line showed.</summary>
	static bool Aim(float x, float y)
	{
		Run("mouse " + Pixel(0, 0) + " down", "wait 0.02", "mouse " + Pixel(x, y) + " hold", "wait 0.02");
		bool lines = Host.Find("GuideLine(Clone)").activeSelf;
		Run("mouse " + Pixel(x, y) + " up", "wait 0.02");
		return lines;
	}

	static bool Shoot(float x, float y)
	{
		bool lines = Aim(x, y);
		Land();
		return lines;
	}

	static void Land() { for (int i = 0; i < 300 && Game.ballIsMoving; i++) Run("wait 0.02"); }

	/// <summary>Lays the grid from the top: a character a slot, '.' empty, else the colour in hex; the rest empty.</summary>
	static void Field(params string[] rows)
	{
		MainGame g = Game;
		for (int r = 0; r < g.numberOfRows; r++)
			for (int c = 0; c < g.ballsPerRow; c++)
			{
				Ball b = g.ballList[r, c];
				if (b == null) continue;
				if (b.isOccupied()) UnityEngine.Object.Destroy(b.getObject());
				char ch = r < rows.Length && c < rows[r].Length ? rows[r][c] : '.';
				Vector2 p = b.getAnchorPosition();
				g.ballList[r, c] = ch == '.' ? new Ball(p.x, p.y) : Shooter.createBall(Convert.ToInt32(ch.ToString(), 16), p.x, p.y, true);
			}
		g.calculateRemainingColors();
	}

	/// <summary>The first rows of the grid as Field lays them, joined by '/'.</summary>
	static string Grid(int rows)
	{
		MainGame g = Game;
		return string.Join("/", Enumerable.Range(0, rows).Select(r => string.Concat(Enumerable.Range(0, g.ballsPerRow)
			.Where(c => g.ballList[r, c] != null).Select(c => g.ballList[r, c].isOccupied() ? g.ballList[r, c].getBallColor().ToString("x") : "."))));
	}

	/// <summary>The ball on the start zone becomes one of that colour.</summary>
	static void Next(int color)
	{
		UnityEngine.Object.Destroy(Game.futureBall.getObject());
		Game.futureBall = Shooter.createBall(color, 0, 0, false);
	}

	[Fact]
	public void AShotBouncesOffTheWallDocksPopsItsGroupDropsWhatHungFromItAndScores()
	{
		Play(1, 0);
		// Four rows of balls start; the full rows hold 8 slots, the rows between them 7.
		Assert.Matches("^[0-5]{8}/[0-5]{7}/[0-5]{8}/[0-5]{7}(/\\.{8}/\\.{7}){2}/\\.{8}$", Grid(9));
		Field("00011222", "0.....2", "0......4");
		Next(2);
		GameObject ball = Game.futureBall.getObject();
		// Released right of the ball it flies up and left at 25 units a second, off the left wall.
		Aim(2, -1.6f);
		Assert.True(Game.ballIsMoving);
		Assert.True(Game.shootAngle > Mathf.PI / 2);
		Assert.Equal(20, Game.ballAddSpeed);
		Vector3 before = ball.transform.position;
		Run("wait 0.02");
		Assert.Equal(0.5f, Vector3.Distance(before, ball.transform.position), 3);
		Land();
		// It docked at (2, 6) on the right beside the 2s: five 2s pop, the 4 that hung from them falls.
		Assert.Equal(new Vector3(2.5f, 7, 0), ball.transform.position);
		Assert.Equal("00011.../0....../0.......", Grid(3));
		Assert.Equal(10 * 6 * 4, Game.score);
		Assert.NotNull(GameObject.Find("Combo6(Clone)"));
		// A rainbow straight up, dragged less far, is slower and matches the two 1s: 10 a ball under four.
		Next(6);
		Shoot(0, -0.6f);
		Assert.Equal(7.5f, Game.ballAddSpeed);
		Assert.Equal("000...../0....../0.......", Grid(3));
		Run("wait 0.02");
		Assert.Equal("270", Text("Canvas/Score"));
		Assert.Equal(MainGame.gameStateEnum.play, Game.gameState);
		Assert.False(Logged("Error"));
	}

	[Fact]
	public void EachSpecialBallWorksThroughItsOwnBranch()
	{
		Play(2, 0);
		// Paint: the ball and its neighbours take one colour of the field; nothing pops.
		Field("..1234..");
		Next(7);
		Shoot(0, -1.6f);
		string g = Grid(2);
		Assert.Matches("^\\.\\.1([1-4])\\1[4]\\.\\./\\.\\.\\.\\1\\.\\.\\.$", g);
		Assert.Equal(Game.ballList[0, 3].getObject().GetComponent<SpriteRenderer>().sprite, Game.ballList[1, 3].getObject().GetComponent<SpriteRenderer>().sprite);
		// Arrow: it takes a ball a frame of those it touches on its way to the ceiling, where it goes.
		Field("01234501", "1234501", "23450123", "3450123");
		Next(8);
		GameObject arrow = Game.futureBall.getObject();
		Shoot(0, -1.5f);
		Assert.Equal("0123.501/123.501/234..123/345.123", Grid(4));
		Run("wait 1");
		Assert.True(arrow == null);
		// Aoe: it blows up with its neighbours.
		Field("01234501", "123.450");
		Next(9);
		Shoot(0, -1.6f);
		Assert.Equal("012..501/12...50", Grid(2));
		// Shotgun: three pellets, at the aim and half a radian either side, each taking a ball with it.
		Field("01234501");
		Next(10);
		Aim(0, -1.6f);
		Assert.All(Game.shotgunBallList, pellet => Assert.NotNull(pellet));
		Assert.Equal(new[] { Mathf.PI / 2, Mathf.PI / 2 + 0.5f, Mathf.PI / 2 - 0.5f }, Game.shotgunShootAngles);
		Land();
		Assert.Equal(5, Grid(1).Count(ch => ch != '.'));
		Assert.All(Game.shotgunBallList, pellet => Assert.Null(pellet));
		// Rowkill: its row goes, and what hung from it falls.
		Field("01234501", "123.450", "2");
		Next(11);
		Shoot(0, -1.6f);
		Assert.Equal("01234501/......./........", Grid(3));
		// Storm: it goes with five balls at random.
		Field("01234501");
		Next(12);
		Shoot(0, -1.6f);
		Assert.Equal(3, Grid(2).Count(ch => ch != '.' && ch != '/'));
		Assert.Equal(MainGame.gameStateEnum.play, Game.gameState);
		Assert.False(Logged("Error"));
	}

	[Fact]
	public void AfterMaxMissesANewRowComesDownAndEveryRowMovesDown()
	{
		Play(1, 0);
		Field("01234501");
		// Straight up the balls stack in a column of alternating colours, so none pops.
		for (int shot = 0; shot < 4; shot++)
		{
			Next(shot % 2 == 0 ? 5 : 0);
			Shoot(0, -1.6f);
		}
		Assert.Equal("01234501/...5.../...0..../...5.../...0....", Grid(5));
		Next(5);
		Shoot(0, -1.6f);
		Assert.Matches("^[0-5]{7}/01234501/\\.\\.\\.5\\.\\.\\./\\.{3}0\\.{4}$", Grid(4));
		Assert.Null(Game.ballList[0, 7]);
		Assert.Equal(new Vector2(0, 5), Game.ballList[4, 3].getAnchorPosition());
		Assert.Equal(new Vector3(0, 5, 0), Game.ballList[4, 3].getObject().transform.position);
		Assert.Equal(new Vector2(-3, 9), Game.ballList[0, 0].getAnchorPosition());
		Assert.Equal(MainGame.gameStateEnum.play, Game.gameState);
		Assert.False(Logged("Error"));
	}

	[Fact]
	public void ClearingTheFieldWinsABallInTheLastRowLosesAndAButtonGoesBackToTheMenu()
	{
		Play(1, 0);
		Field("...00...");
		Next(0);
		Shoot(0, -1.6f);
		Assert.Equal(MainGame.gameStateEnum.win, Game.gameState);
		Assert.Equal("Hai vinto!", Text("Canvas/End"));
		// The game takes no more shots.
		Shoot(0, -1.6f);
		Assert.NotNull(Game.futureBall.getObject());
		Assert.Equal(Vector3.zero, Game.futureBall.getObject().transform.position);
		Run("press Fire1", "wait 0.1");
		Assert.Equal("MainMenu", Scene());
		Assert.NotNull(GameObject.Find("Menu"));

		Play(1, 0);
		Field("...0....", "...1...", "...0....", "...1...", "...0....", "...1...", "...0....", "...1...");
		Next(2);
		Shoot(0, -1.6f);
		Assert.Equal("...2....", Grid(9).Split('/')[8]);
		Assert.Equal(MainGame.gameStateEnum.lose, Game.gameState);
		Assert.Equal("Hai perso!", Text("Canvas/End"));
		Run("press Jump", "wait 0.1");
		Assert.Equal("MainMenu", Scene());
		Assert.False(Logged("Error"));
	}

	[Fact]
	public void WithOnlyARainbowBallLeftTheNextShotFiresAndLands()
	{
		Play(1, 3);
		Field("6...00");
		Next(0);
		Shoot(0, -1.6f);
		Assert.Equal("6......./.......", Grid(2));
		// No plain colour is left, yet the game goes on, so any may come: the pickers loop until one is marked.
		Assert.DoesNotContain(false, Game.colorsOnField);
		Next(1);
		Shoot(0, -1.6f);
		Assert.Equal("6..1..../.......", Grid(2));
		Assert.Equal(MainGame.gameStateEnum.play, Game.gameState);
		Assert.False(Logged("Error"));
	}

	[Fact]
	public void AnArrowScoresItsPopsWhenItLeavesAndAFieldItClearsEndsWithItsScore()
	{
		Play(1, 0);
		Field("0..11...");
		Next(8);
		Shoot(0, -1.6f);
		Run("wait 0.02");
		Assert.Equal("0......./.......", Grid(2));
		Assert.Equal("20", Text("Canvas/Score"));
		Field("...11...");
		Next(8);
		Shoot(0, -1.6f);
		Run("wait 0.02");
		Assert.Equal("Hai vinto!", Text("Canvas/End"));
		Assert.Equal("40", Text("Canvas/Score"));
	}

	[Theory]
	[InlineData(1, 10, "067", false)]
	[InlineData(2, 20, "09ab", false)]
	[InlineData(3, 5, "0", true)]
	[InlineData(3, 20, "0c", true)]
	public void TheNextBallsFollowThePetsTypeAndLevelAndTheGuideLinesShowForType3(int type, int level, string balls, bool lines)
	{
		Play(type, level);
		// One red ball in the corner, and arrows shot straight up that leave it there: plain balls come red.
		Field("0");
		SortedSet<char> seen = new SortedSet<char>();
		for (int shot = 0; shot < 30; shot++)
		{
			Next(8);
			Assert.Equal(lines, Shoot(0, -1.6f));
			seen.Add(Game.futureBall2.getBallColor().ToString("x")[0]);
		}
		Assert.Equal(balls, string.Concat(seen));
		Assert.Equal("0......./......./........", Grid(3));
		Assert.False(Logged("Error"));
	}
}
