using UnityEngine;

public class BallMover : MonoBehaviour 
{
    /// <summary>
    /// Half-width of the playfield, taken as the negated x of the top-left corner; collision checks
    /// only use its absolute value, so the sign of the corner does not matter.
    /// </summary>
    private float wallCoordinates;
    private float ceilingCoordinates;
    /// <summary>
    /// Base speed in units per second; moveCurrentBall adds the game's extra speed to it and scales
    /// the sum by the frame delta.
    /// </summary>
    private float speed = 5;
    /// <summary>
    /// Per-frame displacement. computeCollisions may rewrite it before applyMovements uses it.
    /// </summary>
    private float speedX;
    private float speedY;
    /// <summary>
    /// Counts consecutive regular-colour shots that made no triplet; reaching maxMisses during play
    /// adds a row and resets it.
    /// </summary>
    private int missCounter;

    private MainGame mainScript;
    private BallDestructor destructorScript;


    private void Start()
    {
        mainScript        = Camera.main.GetComponent<MainGame>();
        destructorScript  = Camera.main.GetComponent<BallDestructor>();

        wallCoordinates = -1 * mainScript.topLeftCorner.x;
        ceilingCoordinates = mainScript.topLeftCorner.y;
    }

    /// <summary>
    /// Builds this frame's step from the shared shootAngle, e.g. speed 5, no bonus, delta 0.02,
    /// angle π/2 gives a step of (0, 0.1). Movement is applied only when the ball did not snap into
    /// the grid this frame.
    /// </summary>
    public void moveCurrentBall(float delta) 
    {
        speedX = (speed + mainScript.ballAddSpeed ) * delta * Mathf.Cos(mainScript.shootAngle);
        speedY = (speed + mainScript.ballAddSpeed ) * delta * Mathf.Sin(mainScript.shootAngle);
        
        if (computeCollisions() == false) {
            applyMovements();
        }
    }

    /// <summary>
    /// Returns true only when the ball has been placed (ceiling snap or grid snap) or consumed at
    /// the ceiling, so the caller must not move it. Wall bounces and arrow hits return false so the
    /// ball keeps travelling.
    /// </summary>
    private bool computeCollisions() 
    {
        float posX = mainScript.currentBall.getPosition().x;
        float posY = mainScript.currentBall.getPosition().y;

        // Tests the predicted x, not the current one, against either side wall.
        if (Mathf.Abs(posX + speedX) > Mathf.Abs(wallCoordinates)) {
            if (mainScript.currentBall.getBallColor() != (int) MainGame.ballColors.arrow) {
                float overShot = Mathf.Abs(posX + speedX) - Mathf.Abs(wallCoordinates);

                if (posX > 0) {
                    // Reflects the overshoot back inside. Wall 3, posX 2.8 and speedX 0.4 give
                    // overShot 0.2 and speedX 0 − wait, 3 − 0.2 − 2.8 = 0, so the ball ends at x
                    // 2.8, mirroring 3.2 about the wall.
                    speedX = Mathf.Abs(wallCoordinates) - overShot - posX;
                } else {
                    speedX = -(Mathf.Abs(wallCoordinates) - overShot) - posX;
                }
                // π minus the angle flips the sign of the cosine and keeps the sine, so later
                // frames move back inward at the same vertical speed.
                mainScript.shootAngle = Mathf.PI - mainScript.shootAngle;

            } else {
                // An arrow leaves play at a wall instead of bouncing. The false return still lets
                // applyMovements run, which is why that method checks currentBall for null.
                mainScript.currentBall.destroyObject();
                destructorScript.calculateScore();
                nextBallReady();
            }
            return false;
        }


        // Reaching the ceiling fixes a non-arrow ball into row 0 using its predicted x.
        if (posY + speedY > ceilingCoordinates) {
            if (mainScript.currentBall.getBallColor() != (int) MainGame.ballColors.arrow) {
                snapToCeiling(posX + speedX);

            } else {
                mainScript.currentBall.destroyObject();
                destructorScript.calculateScore();
                nextBallReady();
            }

            return true;
        }

        // Scans from the bottom row and rightmost column, so the first occupied anchor found
        // within one ball diameter of the predicted position decides the outcome.
        for (int row = (mainScript.numberOfRows - 1); row >= 0; row--) 
        {
            for (int column = mainScript.ballsPerRow - 1; column >= 0; column--) 
            {
                if ((mainScript.ballList[row, column] != null) && mainScript.ballList[row, column].isOccupied()) {
                    float tempX = posX + speedX;
                    float tempY = posY + speedY;

                    float distance = Vector2.Distance(new Vector2(tempX, tempY), mainScript.ballList[row, column].getAnchorPosition());

                    if (distance < mainScript.ballDiameter) {
                        if (mainScript.currentBall.getBallColor() != (int) MainGame.ballColors.arrow) {
                            snapToClosestAnchor(tempX, tempY, row, column);
                            return true;
                            
                        } else {
                            // An arrow removes the ball it touches and returns false, so it keeps
                            // flying and can clear several balls on later frames.
                            destructorScript.destroyBallAtPosition(row, column);
                            return false;
                        }

                    }
                
                }
            }
        }
        return false;
    }


    private void applyMovements() 
    {
        if (mainScript.currentBall != null) {
            mainScript.currentBall.moveBall(speedX, speedY);
        }
    }

    /// <summary>
    /// Picks the free row-0 anchor nearest in x. Only distances under 100 count, so at least one
    /// free anchor in row 0 within that range is required for a valid column.
    /// </summary>
    private void snapToCeiling(float posX) 
    {
        float minDist = 100;
        int snappedColumnIndex = -1;
        

        for (int i = 0; i < mainScript.ballsPerRow; i++) 
        {
            if (mainScript.ballList[0, i] != null && mainScript.ballList[0, i].isOccupied() == false) {

                float distX = Mathf.Abs(mainScript.ballList[0, i].getAnchorPosition().x - posX);

                if (distX < minDist) {
                    minDist = distX;
                    snappedColumnIndex = i;
                }
            }
        }

        // Hands the flying ball's object and colour to the grid cell and aligns it to the anchor
        // before effects are resolved.
        mainScript.ballList[0, snappedColumnIndex].setObject(  mainScript.currentBall.getObject());
        mainScript.ballList[0, snappedColumnIndex].moveObjectToAnchor();
        mainScript.ballList[0, snappedColumnIndex].setBallColor(mainScript.currentBall.getBallColor());

        // Minus one marks that no grid ball was struck, so a shotgun ball only destroys its own
        // cell.
        calculateCollision(0, snappedColumnIndex, -1, -1);
    }

    /// <summary>
    /// Applies the effect of the just-placed ball by its colour. Every branch then ends with
    /// scoring and nextBallReady.
    /// </summary>
    private void calculateCollision( int indexRow, int indexColumn, int collidedBallX, int collidedBallY)
    {
        switch (mainScript.currentBall.getBallColor()) 
        {
            case (int) MainGame.ballColors.aoe:
                destructorScript.destroyAdjacent(indexRow, indexColumn);
                destructorScript.calculateCollapses();
                break;

            case (int) MainGame.ballColors.shotgun:
                destructorScript.destroyBallAtPosition(indexRow, indexColumn);
                
                // When a ball was struck, both it and the landing cell go, and only then are
                // collapses computed.
                if (collidedBallX != -1) {
                    destructorScript.destroyBallAtPosition(collidedBallX, collidedBallY);
                    destructorScript.calculateCollapses();
                }

                // Empties the shotgun slot in use. nextBallReady releases the current ball only
                // when all three slots are empty.
                mainScript.shotgunBallList[mainScript.currentShotgunIndex] = null;
                break;

            case (int) MainGame.ballColors.rowkill:
                destructorScript.destroyRow(indexRow);
                destructorScript.calculateCollapses();
                break;

            case (int) MainGame.ballColors.storm:
                destructorScript.destroyBallAtPosition(indexRow, indexColumn);
                destructorScript.destroyRandom();
                destructorScript.calculateCollapses();
                break;

            // Colours 0 to 6 are ordinary balls that clear only by forming a triplet.
            case 0: 
            case 1: 
            case 2: 
            case 3: 
            case 4: 
            case 5: 
            case 6:
                if (destructorScript.checkTriplet(indexRow, indexColumn) == true) {
                    destructorScript.calculateCollapses();

                } else {
                    // A miss may push the grid into the last row, which sets the lose state before
                    // any row is added.
                    checkIfLastRowOccupied();
                    animationBallAttac();
                
                    missCounter ++;
                    // Rows are only added while the game is still in play, so a lose set just
                    // above does not trigger a new row.
                    if ( (missCounter >= mainScript.maxMisses) && (mainScript.gameState == MainGame.gameStateEnum.play)) {
                        missCounter = 0;
                        mainScript.addRow();
                    }
                }
                break;

            case (int) MainGame.ballColors.paint:
                destructorScript.paintAdjacent(indexRow, indexColumn);
                checkIfLastRowOccupied();
                break;
        }

        destructorScript.calculateScore();
        nextBallReady();
    }

    /// <summary>
    /// Plays the animation on every occupied grid cell.
    /// </summary>
    public void animationBallAttac() 
    {
        for (int i = 0; i < mainScript.numberOfRows; i++) {
            for (int j = 0; j < mainScript.ballsPerRow; j++) {
                if (mainScript.ballList[i, j] != null &&
                    mainScript.ballList[i, j].isOccupied() ) {

                    mainScript.ballList[i, j].playAnimation();
                }
            }
        }
    }

    /// <summary>
    /// Releases the current ball and stops movement only when all three shotgun slots are null.
    /// While any slot holds a ball, currentBall and ballIsMoving are left unchanged.
    /// </summary>
    private void nextBallReady() 
    {
        if (mainScript.shotgunBallList[0] == null && mainScript.shotgunBallList[1] == null && mainScript.shotgunBallList[2] == null) {

            // The win state is set when calculateRemainingColors returns true; the release below
            // happens either way.
            if (mainScript.calculateRemainingColors()) {
                mainScript.gameState = MainGame.gameStateEnum.win;
            }

            mainScript.ballIsMoving = false;
            mainScript.currentBall = null;
        }
    }

    /// <summary>
    /// Chooses the free anchor nearest to the predicted position. Because the comparison is strict
    /// and the scan runs bottom-up and right-to-left, ties go to the lower row and then the
    /// rightmost column. The same under-100 distance limit as snapToCeiling applies.
    /// </summary>
    private void snapToClosestAnchor(float posX, float posY, int collidedBallX, int collidedBallY) 
    {
        float minDist = 100;
        int closestRow = -1; 
        int closestColumn = -1;

        for (int i = mainScript.numberOfRows - 1; i >= 0; i--) 
        {
            for (int j = mainScript.ballsPerRow - 1; j >= 0; j--) 
            {
                if (mainScript.ballList[i, j] != null && mainScript.ballList[i, j].isOccupied() == false) 
                {
                    float dist = Vector2.Distance(  new Vector2(posX, posY), 
                                                    mainScript.ballList[i, j].getAnchorPosition());

                    if (dist < minDist) {
                        minDist = dist;
                        closestRow = i;
                        closestColumn = j;
                    }
                }
            }
        }

        mainScript.ballList[closestRow, closestColumn].setObject(  mainScript.currentBall.getObject());
        mainScript.ballList[closestRow, closestColumn].moveObjectToAnchor();
        mainScript.ballList[closestRow, closestColumn].setBallColor(mainScript.currentBall.getBallColor());

        calculateCollision(closestRow, closestColumn, collidedBallX, collidedBallY);       
    }

    /// <summary>
    /// Sets lose if any cell in the bottom row is occupied. It never clears an existing state.
    /// </summary>
    private void checkIfLastRowOccupied()
    {
        for (int i = 0; i < mainScript.ballsPerRow; i++)
        {
            if ( (mainScript.ballList[ (mainScript.numberOfRows - 1), i] != null) && 
                 (mainScript.ballList[ (mainScript.numberOfRows - 1), i].isOccupied() == true)) {
                mainScript.gameState = MainGame.gameStateEnum.lose;
            }
        }
    }
}
