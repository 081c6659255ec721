/*
 * Turns a press, drag and release of the mouse into a shot, and keeps the next two balls queued.
 * Update watches the pointer. A press on the start zone arms the shot. Dragging over the end zone
 * aims the arrow rune, sets particle emission and ball speed from the pointer height and, for
 * monster type 3, draws an aim line with an optional bounce. Releasing over the end zone fires:
 * the angle and the current ball are written into the shared MainGame, and ballIsMoving is set,
 * which blocks input here while it stays true. createBall builds balls by color, and
 * getRandomBallNumber picks the next color from monster type and level.
 */
using UnityEngine;

public class BallShooter : MonoBehaviour {
	public Collider2D startClickArea;
	public Collider2D endClickArea;
	public GameObject line1Prefab;
	public GameObject arrowRuna;
    public GameObject pulvis;

	/// <summary>
	/// line1 is the first aim segment, starting at the start area, and line3 is the bounce segment;
	/// every release hides both.
	/// </summary>
	private GameObject line1;
	private GameObject line3;
	/// <summary>
	/// End point of the first aim segment. drawLines and checkArrowCollision write it, and the
	/// bounce maths reads it as its origin.
	/// </summary>
	private float line1_x;
	private float line1_y;
	/// <summary>
	/// Vector of the bounce segment, measured from the first segment's end point.
	/// </summary>
	private float line2_x;
	private float line2_y;

	public Transform spawnFutureArea;

	/// <summary>
	/// Set by a press on the start zone and cleared on every release, so a drag that began
	/// elsewhere never aims or fires.
	/// </summary>
	private bool ballCocked;
	/// <summary>
	/// Lets the rune animations start only when the state changes, instead of restarting every
	/// frame while dragging.
	/// </summary>
	private bool IsArrowFadeOn;
	private float  shootAngle;
	private Vector2 endClickMousePosition;

	private MainGame mainScript;

	/// <summary>
	/// The click raycasts only hit colliders on layer 8.
	/// </summary>
	private int clickZonesLayerMask = (1<<8);

	void Start () {
		// MainGame must sit on the main camera, because all shared game state is read and written
		// through this reference.
		mainScript =  Camera.main.GetComponent("MainGame") as MainGame;

		// Random.Range with int bounds excludes the max, so both starting balls get a basic color
		// from 0 to 5. The ball to fire sits in the start area, and the next one waits at
		// spawnFutureArea.
		mainScript.futureBall = createBall(Random.Range(0,6), startClickArea.transform.position.x, startClickArea.transform.position.y, false);
		mainScript.futureBall2 = createBall(Random.Range(0,6), spawnFutureArea.position.x, spawnFutureArea.position.y, false);


		// Both lines use the same prefab. drawLines turns them on as needed.
		line1 = GameObject.Instantiate(line1Prefab, startClickArea.transform.position, Quaternion.identity) as GameObject;
		line3 = GameObject.Instantiate(line1Prefab, startClickArea.transform.position, Quaternion.identity) as GameObject;
	}

	// Update is called once per frame
	void Update () {
		if(!mainScript.ballIsMoving && mainScript.gameState == MainGame.gameStateEnum.play) {
			if(Input.GetMouseButtonDown(0)) {
				// A raycast with zero direction at the pointer's world point works as a point test
				// for which click zone is under the pointer.
				RaycastHit2D startTouchHit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero, Mathf.Infinity, clickZonesLayerMask);
				if( startTouchHit.collider != null ) {
					if(startTouchHit.collider.tag == "mouseStartZone") {
						ballCocked = true;
					}
				}
			}
			if(Input.GetMouseButton(0) && ballCocked) {
				RaycastHit2D endTouchHit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero, Mathf.Infinity, clickZonesLayerMask);
				if( endTouchHit.collider != null ) {
					if(endTouchHit.collider.tag == "mouseEndZone") {
						if(mainScript.monsterType == 3) {
							drawLines();
						}
						drowArrowRune();
						turnOnArrowRune();
                        calcolateDistanceFinger();
					}
				}
			}

			if(Input.GetMouseButtonUp(0)) {
				RaycastHit2D endTouchHit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero, Mathf.Infinity, clickZonesLayerMask);
				if( endTouchHit.collider != null ) {
					// A release outside the end zone, or one that was never armed, skips the shot
					// but still runs the reset below.
					if(endTouchHit.collider.tag == "mouseEndZone" && ballCocked) {
						endClickMousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
						shootBall();
					}
				}
				ballCocked = false;
				turnOffArrowRune();
				line1.SetActive(false);
				line3.SetActive(false);
			}
		}

		
	}

	void shootBall() {
		if(mainScript.gameState == MainGame.gameStateEnum.play) {

			if(mainScript.futureBall.getBallColor() != (int)MainGame.ballColors.shotgun) {
				// Atan2 of start minus release gives the direction from the release point back
				// toward the start area, in radians. So releasing down and to the right aims up
				// and to the left.
				mainScript.shootAngle = Mathf.Atan2((startClickArea.transform.position.y - endClickMousePosition.y), (startClickArea.transform.position.x - endClickMousePosition.x));

				mainScript.currentBall = mainScript.futureBall;

			} else {
				mainScript.shotgunShootAngles[0] = Mathf.Atan2((startClickArea.transform.position.y - endClickMousePosition.y), (startClickArea.transform.position.x - endClickMousePosition.x));
				// The two extra pellets fan out 0.5 radians, about 28.6 degrees, on either side of
				// the aimed angle.
				mainScript.shotgunShootAngles[1] = mainScript.shotgunShootAngles[0] + 0.5f;
				mainScript.shotgunShootAngles[2] = mainScript.shotgunShootAngles[0] - 0.5f;

				// The first pellet reuses the queued ball. The other two are new shotgun balls
				// created in the start area.
				mainScript.shotgunBallList[0] = mainScript.futureBall;
				mainScript.shotgunBallList[1] = createBall((int)MainGame.ballColors.shotgun, startClickArea.transform.position.x, startClickArea.transform.position.y, false);
				mainScript.shotgunBallList[2] = createBall((int)MainGame.ballColors.shotgun, startClickArea.transform.position.x, startClickArea.transform.position.y, false);

				mainScript.currentBall = mainScript.shotgunBallList[0];
			}

			// Setting ballIsMoving blocks Update's input handling. shiftBalls then refills the
			// queue before the aim visuals are cleared.
			mainScript.ballIsMoving = true;
			shiftBalls();
			turnOffArrowRune();
			line1.SetActive(false);
			line3.SetActive(false);
		}
	}


	/// <summary>
	/// Instantiates MainGame's shared ball prefab at the given point, sets its looks by color and
	/// wraps it in a Ball. Anchored balls also get the position passed to Ball.
	/// </summary>
	public Ball createBall(int ballColor, float posX, float posY, bool anchored) {
		GameObject newPrefab = null;
		// Any color above 12 is replaced by a random basic color from 0 to 5.
		if(ballColor > 12) {
			ballColor = Random.Range(0,6);
		}
		switch(ballColor) {
			// Basic colors get a sprite plus their own animator controller, and the Animator is
			// enabled. The special types from rainbow onward only swap the sprite.
			case (int)MainGame.ballColors.red: //red
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.redBall;
			newPrefab.GetComponent<Animator>().runtimeAnimatorController = mainScript.redController;
			newPrefab.GetComponent<Animator>().enabled = true;
			break;
			case (int)MainGame.ballColors.blue: //blue
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.blueBall;
			newPrefab.GetComponent<Animator>().runtimeAnimatorController = mainScript.blueController;
			newPrefab.GetComponent<Animator>().enabled = true;
			break;
			case (int)MainGame.ballColors.yellow: //yellow
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.yellowBall;
			newPrefab.GetComponent<Animator>().runtimeAnimatorController = mainScript.yellowController;
			newPrefab.GetComponent<Animator>().enabled = true;
			break;
			case (int)MainGame.ballColors.pink: //pink
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.pinkBall;
			newPrefab.GetComponent<Animator>().runtimeAnimatorController = mainScript.pinkController;
			newPrefab.GetComponent<Animator>().enabled = true;
			break;
			case (int)MainGame.ballColors.green: //green
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.greenBall;
			newPrefab.GetComponent<Animator>().runtimeAnimatorController = mainScript.greenController;
			newPrefab.GetComponent<Animator>().enabled = true;
			break;
			case (int)MainGame.ballColors.purple: //purple
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.purpleBall;
			newPrefab.GetComponent<Animator>().runtimeAnimatorController = mainScript.purpleController;
			newPrefab.GetComponent<Animator>().enabled = true;
			break;
			case (int)MainGame.ballColors.rainbow: //rainbow
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.rainbowBall;
			break;
			case (int)MainGame.ballColors.paint: //paint
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.paintBall;
			break;
			case (int)MainGame.ballColors.arrow: //arrow
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.arrowBall;
			break;
			case (int)MainGame.ballColors.aoe: //aoe
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.aoeBall;
			break;
			case (int)MainGame.ballColors.shotgun: //shotgun
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.shotgunBall;
			break;
			case (int)MainGame.ballColors.rowkill: //rowkill
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.rowkillBall;
			break;
			case (int)MainGame.ballColors.storm: //storm
			newPrefab = GameObject.Instantiate(mainScript.ballPrefab, new Vector3(posX,posY,0), Quaternion.identity) as GameObject;
			newPrefab.GetComponent<SpriteRenderer>().sprite = mainScript.stormBall;
			break;
		}

		if(anchored) {
			return new Ball(ballColor, newPrefab, posX, posY);
		}
		else {
			return new Ball(ballColor, newPrefab);
		}

	}

	/// <summary>
	/// Moves the waiting ball into the start area to become the next shot, then spawns a new
	/// waiting ball at spawnFutureArea.
	/// </summary>
	void shiftBalls() {
		mainScript.futureBall = mainScript.futureBall2;
		mainScript.futureBall.moveObjectToCoordinates(startClickArea.transform.position.x, startClickArea.transform.position.y);
		mainScript.futureBall2 = createBall(getRandomBallNumber(), spawnFutureArea.position.x, spawnFutureArea.position.y, false);
	}

	int getRandomBallNumber() {
		int randBall = -1;
		// The range 0 to 4 makes the special path one draw in five. Otherwise a basic color still
		// on the field is picked.
		int ballType = Random.Range(0,5);
		if(ballType == 0) {
			switch(mainScript.monsterType) {
				case 1: //yellow monsters
					// Below level 3 this basic color is kept.
					randBall = Random.Range(0,6);
					if(mainScript.monsterLevel >= 3 && mainScript.monsterLevel <= 7) {
						randBall = (int)MainGame.ballColors.rainbow;
					} else if(mainScript.monsterLevel >= 8 && mainScript.monsterLevel <= 15) {
						// The max is exclusive, so this picks from rainbow's value up to, but not
						// including, arrow's value.
						randBall = Random.Range((int)MainGame.ballColors.rainbow,(int)MainGame.ballColors.arrow);
					} else if(mainScript.monsterLevel >= 16) {
						randBall = Random.Range((int)MainGame.ballColors.rainbow,(int)MainGame.ballColors.aoe);
					}
				break;
				case 2: //green monsters
					randBall = Random.Range(0,6);
					if(mainScript.monsterLevel >= 3 && mainScript.monsterLevel <= 7) {
						randBall = (int)MainGame.ballColors.aoe;
					} else if(mainScript.monsterLevel >= 8 && mainScript.monsterLevel <= 15) {
						randBall = Random.Range((int)MainGame.ballColors.aoe,(int)MainGame.ballColors.rowkill);
					} else if(mainScript.monsterLevel >= 16) {
						randBall = Random.Range((int)MainGame.ballColors.aoe,(int)MainGame.ballColors.storm);
					}
				break;
				case 3: //purple monsters
					randBall = Random.Range(0,6);
					// Up to level 15, purple monsters get a basic color that is still on the
					// field.
					if(mainScript.monsterLevel <= 15) {
						do {
							randBall = Random.Range(0, 6);
						} while (!mainScript.colorsOnField[randBall]);
					} else if(mainScript.monsterLevel >= 16) {
						randBall = (int)MainGame.ballColors.storm;
					}
				break;
			}
		}
		else {
			// The draw repeats until colorsOnField marks the color as present.
			do {
				randBall = Random.Range(0, 6);
			} while (!mainScript.colorsOnField[randBall]);
		}
		return randBall;
	}

	/// <summary>
	/// Stretches a line sprite so its drawn width equals a length. scale.x is the target length
	/// divided by the sprite's own width: a sprite 2 wide and a distance of 5 give scale.x 2.5.
	/// </summary>
	void setLineLength(bool bouncy, float posX, float posY) {
		if(!bouncy) {
			Bounds bounds = line1.GetComponent<SpriteRenderer> ().sprite.bounds;
			float objectWidth = bounds.size.x;
			Vector3 scale = line1.transform.localScale;
			float width = Vector2.Distance(new Vector2(startClickArea.transform.position.x, startClickArea.transform.position.y), new Vector2(posX, posY));
			scale.x = width/objectWidth;
			line1.transform.localScale = scale;
		} else {
			Bounds bounds = line3.GetComponent<SpriteRenderer> ().sprite.bounds;
			float objectWidth = bounds.size.x;
			Vector3 scale = line3.transform.localScale;
			// The distance between a point and that point plus (posX, posY) is the length of
			// (posX, posY). So the bounce segment is as long as the vector passed in.
			float width = Vector2.Distance(new Vector2(line1_x, line1_y), new Vector2(posX, posY) + new Vector2(line1_x, line1_y));
			scale.x = width/objectWidth;
			line3.transform.localScale = scale;

		}
	}

    /// <summary>
    /// Traced for a pointer at screen y 40: the distance is 40, emission is 80, the scaled value is
    /// 40·2·100/80 = 100, and ballAddSpeed is 10.
    /// </summary>
    void calcolateDistanceFinger() {
        float fingerDistanceY = Mathf.Abs(80f - Input.mousePosition.y);
        pulvis.gameObject.GetComponent<ParticleSystem>().emissionRate = (int)(fingerDistanceY*2);
        fingerDistanceY = fingerDistanceY*2 *100f/ 80f;
        mainScript.ballAddSpeed = fingerDistanceY/10f;
    }

	void rotateLine(bool bouncy, Vector2 difference) {
		// Callers pass the difference with y first and x second. The angle is offset by 3π/2 and
		// converted from radians to degrees.
		float rotationAngle = (Mathf.Atan2(difference.y, -difference.x*1)+((3*Mathf.PI)/2))*180/Mathf.PI;
        if(!bouncy) {
            line1.transform.localEulerAngles = new Vector3(0,0,rotationAngle);
        } else {
            // The bounce segment is mirrored: 180 minus the first segment's angle.
            rotationAngle = 180 - rotationAngle;
            line3.transform.localEulerAngles = new Vector3(0,0,rotationAngle);
        }
	}

	void rotateArrowRune(Vector2 difference) {
		float rotationAngle = (Mathf.Atan2(difference.y, -difference.x*1)+((3*Mathf.PI)/2))*180/Mathf.PI;
		// The rune is turned 90 degrees less than the aim line.
		arrowRuna.transform.eulerAngles = new Vector3(0,0,rotationAngle-90);
	}

	void drowArrowRune() {
		Vector2 endPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		rotateArrowRune(new Vector2(startClickArea.transform.position.y - endPosition.y, startClickArea.transform.position.x - endPosition.x));
	}

	void turnOffArrowRune() {
		if(IsArrowFadeOn) {
			arrowRuna.GetComponent<Animator>().Play("ArrowFadeOut");
		}
        IsArrowFadeOn = false;
        // Also stops the particles, which calcolateDistanceFinger turned on while dragging.
        pulvis.gameObject.GetComponent<ParticleSystem>().emissionRate = 0;
	}

	void turnOnArrowRune() {
		if(!IsArrowFadeOn) {
			arrowRuna.GetComponent<Animator>().Play("ArrowFadeIn");
		}
		IsArrowFadeOn = true;
    }

	/// <summary>
	/// Draws the aim line for the drag. If no ball is hit, the line runs to a side wall. From level
	/// 10, the wall point moves in by half a diameter and a mirrored bounce segment is added.
	/// </summary>
	void drawLines() {
        Vector2 endPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        float rotationAngle = Mathf.Atan2((startClickArea.transform.position.y - endPosition.y), (startClickArea.transform.position.x - endPosition.x));
		rotateLine(false, new Vector2(startClickArea.transform.position.y - endPosition.y, startClickArea.transform.position.x - endPosition.x));
		line1.SetActive(true);

		if(!checkArrowCollision(false, rotationAngle)) {
			if(mainScript.monsterLevel < 10) {
				// An angle above π/2 means the release is to the right of the start area, so the
				// shot goes left and ends at topLeftCorner.x.
				if(rotationAngle > (Mathf.PI/2)) { // Divorj az balobb
					line1_x = mainScript.topLeftCorner.x;
					// y comes from x·tan(angle). For example, x = -3 and angle 3π/4 give tan = -1,
					// so y = 3.
					line1_y = line1_x * Mathf.Tan(rotationAngle);
				} else { // Divorj az joobb
					line1_x = mainScript.topLeftCorner.x + ( mainScript.ballsPerRow - 1 ) * mainScript.ballDiameter;
					line1_y = line1_x * Mathf.Tan(rotationAngle);
				}
				setLineLength(false, line1_x, line1_y);
			} else {
				if(rotationAngle > (Mathf.PI/2)) { // Divorj az balobb
					line1_x = mainScript.topLeftCorner.x + mainScript.ballDiameter/2;
					line1_y = line1_x * Mathf.Tan(rotationAngle);
				} else { // Divorj az joobb
					line1_x = mainScript.topLeftCorner.x + ( mainScript.ballsPerRow - 1 ) * mainScript.ballDiameter - mainScript.ballDiameter/2;
					line1_y = line1_x * Mathf.Tan(rotationAngle);
				}
				setLineLength(false, line1_x, line1_y);
				// The bounce segment starts at line1's child "attacPoint".
				line3.transform.position = line1.transform.FindChild ("attacPoint").transform.position;
				rotateLine(true, new Vector2(startClickArea.transform.position.y - endPosition.y, startClickArea.transform.position.x - endPosition.x));
				line3.SetActive(true);

				if(!checkArrowCollision(true, rotationAngle)) {
					if(rotationAngle > (Mathf.PI/2)) { // Divorj az balobb
						// line2_x is the horizontal run from the first segment's end to the
						// opposite wall. tan(π − angle) gives the mirrored slope.
						line2_x = mainScript.topLeftCorner.x + ( mainScript.ballsPerRow - 1 ) * mainScript.ballDiameter - line1_x;
						line2_y = line2_x * Mathf.Tan(Mathf.PI-rotationAngle);
					} else { // Divorj az joobb
						line2_x = mainScript.topLeftCorner.x - line1_x;
						line2_y = line2_x * Mathf.Tan(Mathf.PI-rotationAngle);
					}
					setLineLength(true, line2_x, line2_y);
				}
			}
		} else {
			// When the first segment hits a ball, no bounce is shown.
			line3.SetActive(false);
		}
	}

	/// <summary>
	/// Tests the line y = coeff·x against a circle of radius ballDiameter/2 around each ball
	/// anchor. For the bounce segment, the line is taken relative to the first segment's end.
	/// Substituting gives (1+c²)x² − 2(rx + ry·c)x + rx² + ry² − r² = 0, and a non-negative
	/// discriminant means they touch or cross.
	/// </summary>
	bool checkArrowCollision(bool bouncy, float arrowAngle) {
		int row, col;
		float coeff;

		float discriminant;

		float quadraticParameter;
		float linearParameter;
		float quadraticConstant;
		float referencePositionX;
		float referencePositionY;

		bool verticalAim;
		// Straight up has no finite tangent, so the line is taken as x = 0 and the quadratic is
		// solved in y instead.
		if(arrowAngle == Mathf.PI/2) {
			coeff = 0;
			verticalAim = true;
		} else {
			if(bouncy) {
				coeff = Mathf.Tan(Mathf.PI - arrowAngle);
                verticalAim = false;
			} else {
				coeff = Mathf.Tan(arrowAngle);
                verticalAim = false;
			}
		}

		// The scan runs from the last row toward row 0 and stops at the first hit.
		for (row = mainScript.numberOfRows-1; row >=0; row--) {
			for (col = 0; col < mainScript.ballsPerRow; col++) {

				if ((row > 0 && mainScript.ballList[row,col] != null) || (row == 0 && mainScript.ballList[row,col] != null)) {
					// Row 0 cells count as soon as they are non-null. Cells in other rows must
					// also be occupied.
					if ((row > 0 && mainScript.ballList[row,col].isOccupied ()) || row == 0) {
						if(!bouncy) {
							referencePositionX = mainScript.ballList[row,col].getAnchorPosition().x;
							referencePositionY = mainScript.ballList[row,col].getAnchorPosition().y;
						} else {
							referencePositionX = mainScript.ballList[row,col].getAnchorPosition().x - line1_x;
							referencePositionY = mainScript.ballList[row,col].getAnchorPosition().y - line1_y;
						}

						if(verticalAim) {
							quadraticParameter = 1f;
							linearParameter = -2 * referencePositionY;
							quadraticConstant = referencePositionX * referencePositionX + referencePositionY * referencePositionY - mainScript.ballDiameter * mainScript.ballDiameter / 4f;
						} else {
							quadraticParameter = 1f + coeff * coeff;
							linearParameter = -2 * (referencePositionX + referencePositionY * coeff);
							quadraticConstant = referencePositionX * referencePositionX + referencePositionY * referencePositionY - mainScript.ballDiameter * mainScript.ballDiameter / 4f;
						}

						discriminant = linearParameter * linearParameter - 4f * quadraticParameter * quadraticConstant;

						if(discriminant >= 0) { //tochka peresechenia
							if(!bouncy) {
								// The line is trimmed to the y of the first anchor in row+1. A hit
								// in the last row leaves the line as drawn, yet it still returns
								// true.
								if(row != mainScript.numberOfRows-1) {
									line1_y = mainScript.ballList[row+1,0].getAnchorPosition().y;
									// On the vertical case coeff is 0 and the line stays at x 0.
									line1_x = verticalAim ? 0 : line1_y / coeff;
									setLineLength(false, line1_x, line1_y);
									line3.SetActive(false);
								}
							} else {
								if(row != mainScript.numberOfRows-1) {
									line2_y = mainScript.ballList[row+1,0].getAnchorPosition().y - line1_y;
									line2_x = line2_y / coeff;
									setLineLength(true, line2_x, line2_y);
								}
							}
							return true;
						}
					}
				}
			}
		}
		return false;
	}
}
