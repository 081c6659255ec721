using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Core of the bubble-shooter reward game, on the main camera. It holds the grid of Ball slots,
/// moves the flying ball through BallMover, adds rows and keeps score and game state for
/// BallShooter, BallMover and BallDestructor.
/// </summary>
public class MainGame : MonoBehaviour {

	// The colour codes of Ball: 0-5 plain colours, 6 matches any colour, 7-12 special balls.
	public enum ballColors { red = 0, blue = 1, yellow = 2, pink = 3, green = 4, purple = 5, rainbow = 6, paint = 7, arrow = 8, aoe = 9, shotgun = 10, rowkill = 11, storm = 12 }
	public enum gameStateEnum { play, win, lose }

	// Full rows hold ballsPerRow slots and the rows between them ballsPerRow - 1 slots shifted
	// by half a ball. Slots are ballDiameter apart, rightward and downward from topLeftCorner.
	public int numberOfRows;
	public int ballsPerRow;
	public float ballDiameter;
	public Vector2 topLeftCorner;
	// Rows filled with balls at the start.
	public int startingRows;
	// Misses before a new row comes down (counted by BallMover).
	public int maxMisses;

	public GameObject ballPrefab;
	public Sprite redBall;
	public Sprite blueBall;
	public Sprite yellowBall;
	public Sprite pinkBall;
	public Sprite greenBall;
	public Sprite purpleBall;
	public Sprite rainbowBall;
	public Sprite paintBall;
	public Sprite arrowBall;
	public Sprite aoeBall;
	public Sprite shotgunBall;
	public Sprite rowkillBall;
	public Sprite stormBall;
	public RuntimeAnimatorController redController;
	public RuntimeAnimatorController blueController;
	public RuntimeAnimatorController yellowController;
	public RuntimeAnimatorController pinkController;
	public RuntimeAnimatorController greenController;
	public RuntimeAnimatorController purpleController;
	public GameObject _4xCombo;
	public GameObject _5xCombo;
	public GameObject _6xCombo;
	public GameObject _7xCombo;
	public GameObject massiveCombo;

	public Text scoreText;
	public Text endText;

	// State shared with BallShooter, BallMover and BallDestructor.
	public Ball[,] ballList;
	public Ball currentBall;
	public Ball futureBall;
	public Ball futureBall2;
	public Ball[] shotgunBallList = new Ball[3];
	public float[] shotgunShootAngles = new float[3];
	public int currentShotgunIndex;
	public float shootAngle;
	public float ballAddSpeed;
	public bool ballIsMoving;
	public gameStateEnum gameState = gameStateEnum.play;
	public int monsterType;
	public int monsterLevel;
	public bool[] colorsOnField = new bool[6];
	public int score;

	private BallShooter shooterScript;
	private BallMover moverScript;
	// Each added row swaps which rows are the full ones.
	private int addedRows;

	void Start () {
		// The current pet chooses the special balls (BallShooter.getRandomBallNumber).
		MonsterData monster = Data_Script.GetInstance().getCurrentMonster();
		monsterType = monster.selectedMonster;
		monsterLevel = monster.levelMonster;

		shooterScript = GetComponent<BallShooter>();
		moverScript = GetComponent<BallMover>();
	}

	void Update () {
		// createBall needs BallShooter's Start to have run; every Start runs before the first
		// Update, so the field is built here.
		if(ballList == null) {
			createField();
		}

		if(ballIsMoving) {
			moveBalls();
		}

		scoreText.text = score.ToString();

		// BallShooter takes no shots once the state is not play.
		if(gameState != gameStateEnum.play) {
			if(gameState == gameStateEnum.win) {
				endText.text = "Hai vinto!";
			} else {
				endText.text = "Hai perso!";
			}
			if(Input.GetButtonDown("Fire1") || Input.GetButtonDown("Jump")) {
				SceneManager.LoadScene("MainMenu");
			}
		}
	}

	/// <summary>
	/// Moves the flying ball, or each shotgun pellet still flying along its own angle, keeping the
	/// angle it bounced to. A landed pellet leaves a null slot (BallMover).
	/// </summary>
	void moveBalls() {
		if(shotgunBallList[0] == null && shotgunBallList[1] == null && shotgunBallList[2] == null) {
			moverScript.moveCurrentBall(Time.deltaTime);
		} else {
			for(int i = 0; i < 3; i++) {
				if(shotgunBallList[i] != null) {
					currentShotgunIndex = i;
					currentBall = shotgunBallList[i];
					shootAngle = shotgunShootAngles[i];
					moverScript.moveCurrentBall(Time.deltaTime);
					shotgunShootAngles[i] = shootAngle;
				}
			}
		}
	}

	void createField() {
		ballList = new Ball[numberOfRows, ballsPerRow];
		// The starting rows may use all six colours.
		for(int i = 0; i < 6; i++) {
			colorsOnField[i] = true;
		}
		for(int row = 0; row < numberOfRows; row++) {
			createRow(row, row < startingRows);
		}
		calculateRemainingColors();
	}

	/// <summary>
	/// Fills the slots of a row, with balls of colours on the field or empty. A shifted row has
	/// its last slot null.
	/// </summary>
	void createRow(int row, bool filled) {
		float posY = topLeftCorner.y - row * ballDiameter;
		for(int column = 0; column < ballsPerRow; column++) {
			float posX = topLeftCorner.x + column * ballDiameter;
			if(!isEven(row)) {
				posX += ballDiameter / 2;
			}

			if(!isEven(row) && column == ballsPerRow - 1) {
				ballList[row, column] = null;
			} else if(filled) {
				ballList[row, column] = shooterScript.createBall(randomColorOnField(), posX, posY, true);
			} else {
				ballList[row, column] = new Ball(posX, posY);
			}
		}
	}

	int randomColorOnField() {
		int color;
		do {
			color = Random.Range(0, 6);
		} while(!colorsOnField[color]);
		return color;
	}

	/// <summary>
	/// True when the row holds ballsPerRow slots; the rows between hold one fewer.
	/// </summary>
	public bool isEven(int row) {
		return (row + addedRows) % 2 == 0;
	}

	/// <summary>
	/// Every row moves one down, balls and anchors together, and a new top row of colours on the
	/// field comes. The last row drops out; it is empty, since BallMover calls this only while
	/// the game is still in play after its last-row check.
	/// </summary>
	public void addRow() {
		for(int row = numberOfRows - 1; row > 0; row--) {
			for(int column = 0; column < ballsPerRow; column++) {
				ballList[row, column] = ballList[row - 1, column];
				if(ballList[row, column] != null) {
					ballList[row, column].moveBallAnchors(0, -ballDiameter);
					if(ballList[row, column].isOccupied()) {
						ballList[row, column].moveBall(0, -ballDiameter);
					}
				}
			}
		}
		// The old top row is now row 1, so full and shifted rows swap.
		addedRows++;
		createRow(0, true);
	}

	/// <summary>
	/// Marks which of the six plain colours are on the field and returns true when no ball is
	/// left, which is the win. With balls left but none of a plain colour (rainbows), all six are
	/// marked, since the loops that pick a colour need one.
	/// </summary>
	public bool calculateRemainingColors() {
		bool fieldEmpty = true;
		for(int i = 0; i < 6; i++) {
			colorsOnField[i] = false;
		}
		for(int row = 0; row < numberOfRows; row++) {
			for(int column = 0; column < ballsPerRow; column++) {
				if(ballList[row, column] != null && ballList[row, column].isOccupied()) {
					fieldEmpty = false;
					if(ballList[row, column].getBallColor() < 6) {
						colorsOnField[ballList[row, column].getBallColor()] = true;
					}
				}
			}
		}
		if(!fieldEmpty && System.Array.IndexOf(colorsOnField, true) < 0) {
			for(int i = 0; i < 6; i++) {
				colorsOnField[i] = true;
			}
		}
		return fieldEmpty;
	}
}
