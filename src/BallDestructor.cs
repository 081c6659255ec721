/*
 * Clears balls from the staggered grid held by MainGame, which is found on the main camera in
 * Start, and turns the number cleared into score. findAdjacent supplies neighbour coordinates for
 * every rule. checkTriplet flood-fills the group matching the placed ball's color and removes it
 * at three or more, while calculateCollapses removes every ball no longer linked to row 0. The
 * other helpers repaint, or remove a single ball, its neighbours, a row or five random balls. Each
 * removal adds to totalBallsDestroyed, which only calculateScore turns into points and resets, so
 * it has to be called after a round of removals.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallDestructor : MonoBehaviour {

    private MainGame mainScript;
    /// <summary>
    /// Running count of balls removed since the last calculateScore; destroyBalls and
    /// destroyBallAtPosition add to it.
    /// </summary>
    private int totalBallsDestroyed = 0;

	// Use this for initialization
	void Start () {
        mainScript = Camera.main.GetComponent<MainGame>();
	}

    /// <summary>
    /// Returns coordinates only, without checking whether the cells are occupied or non-null;
    /// callers filter. Rows where isEven holds end at column ballsPerRow-1 and reach the
    /// neighbouring rows at column-1 and column. The other rows end at ballsPerRow-2 and reach
    /// neighbours at column and column+1. For example, if row 2 is even, interior cell (2,3) yields
    /// (2,2), (2,4), (1,3), (1,2), (3,3) and (3,2).
    /// </summary>
    public List<Tuple> findAdjacent(int row, int column)
    {
        List<Tuple> adjacent = new List<Tuple>();

        if (row >= 0 && column >= 0)
        {

            if (mainScript.isEven(row))
            {

                if (column == 0)
                {
                    adjacent.Add(new Tuple(row, 1));

                    // Row 0 has no row above, so only the row below is added; the last row
                    // likewise only looks up.
                    if (row == 0)
                    {
                        adjacent.Add(new Tuple(1, 0));
                    }
                    else if (row == (mainScript.numberOfRows - 1))
                    {
                        adjacent.Add(new Tuple(row - 1, 0));
                    }
                    else
                    {
                        adjacent.Add(new Tuple(row - 1, 0));
                        adjacent.Add(new Tuple(row + 1, 0));
                    }

                }
                else if (column == mainScript.ballsPerRow - 1)
                {
                    // At the right end of an even row, the neighbouring rows end one column
                    // earlier, so only column-1 is taken from them.
                    adjacent.Add(new Tuple(row, column - 1));


                    if (row == 0)
                    {
                        adjacent.Add(new Tuple(1, column - 1));
                    }
                    else if (row == (mainScript.numberOfRows - 1))
                    {
                        adjacent.Add(new Tuple(row - 1, column - 1));
                    }
                    else
                    {
                        adjacent.Add(new Tuple(row - 1, column - 1));
                        adjacent.Add(new Tuple(row + 1, column - 1));
                    }

                }
                else
                {
                    adjacent.Add(new Tuple(row, column - 1));
                    adjacent.Add(new Tuple(row, column + 1));

                    if (row == 0)
                    {
                        adjacent.Add(new Tuple(1, column - 1));
                        adjacent.Add(new Tuple(1, column));
                    }
                    else if (row == (mainScript.numberOfRows - 1))
                    {
                        adjacent.Add(new Tuple(row - 1, column - 1));
                        adjacent.Add(new Tuple(row - 1, column));
                    }
                    else
                    {
                        adjacent.Add(new Tuple(row - 1, column));
                        adjacent.Add(new Tuple(row - 1, column - 1));
                        adjacent.Add(new Tuple(row + 1, column));
                        adjacent.Add(new Tuple(row + 1, column - 1));
                    }

                }

            }
            else
            {

                if (column == 0)
                {
                    // On the remaining rows, column 0 reaches columns 0 and 1 of the rows above
                    // and below, each only if that row exists.
                    adjacent.Add(new Tuple(row, 1));

                    if (row != 0)
                    {
                        adjacent.Add(new Tuple(row - 1, 0));
                        adjacent.Add(new Tuple(row - 1, 1));
                    }
                    if (row != (mainScript.numberOfRows - 1))
                    {
                        adjacent.Add(new Tuple(row + 1, 0));
                        adjacent.Add(new Tuple(row + 1, 1));
                    }


                }
                else if (column == mainScript.ballsPerRow - 2)
                {
                    // ballsPerRow-2 is the last cell of these shorter rows; the rows around it
                    // still have column+1.
                    adjacent.Add(new Tuple(row, column - 1));


                    if (row != 0)
                    {
                        adjacent.Add(new Tuple(row - 1, column));
                        adjacent.Add(new Tuple(row - 1, column + 1));
                    }
                    if (row != (mainScript.numberOfRows - 1))
                    {
                        adjacent.Add(new Tuple(row + 1, column));
                        adjacent.Add(new Tuple(row + 1, column + 1));
                    }

                }
                else
                {
                    adjacent.Add(new Tuple(row, column - 1));
                    adjacent.Add(new Tuple(row, column + 1));

                    if (row != 0)
                    {
                        adjacent.Add(new Tuple(row - 1, column));
                        adjacent.Add(new Tuple(row - 1, column + 1));
                    }

                    if (row != (mainScript.numberOfRows - 1))
                    {
                        adjacent.Add(new Tuple(row + 1, column));
                        adjacent.Add(new Tuple(row + 1, column + 1));
                    }
                }

            }

        }
        else
        {

            // A negative row or column returns every cell of row 0; the loop reuses the column
            // parameter as its counter.
            for (column = 0; column < mainScript.ballsPerRow; column++)
            {

                adjacent.Add(new Tuple(0, column));

            }

        }

        return adjacent;

    }

    /// <summary>
    /// Removes the group connected to the ball just placed at (row, column) when it holds at least
    /// three cells, and reports whether it did. ballsAround grows while it is walked, so the for
    /// loop acts as a breadth-first flood fill. Each occupied neighbour of the target color, or of
    /// color 6, adds its own neighbours to the queue and itself to tripletBalls. Contains relies on
    /// Tuple.Equals to stop cells being queued or counted twice.
    /// </summary>
    public bool checkTriplet(int row, int column)
    {

        List<Tuple> ballsAround;
        List<Tuple> newballsAround;
        List<Tuple> tripletBalls = new List<Tuple>();
        Tuple t;

        int color;
        int i, j;

        //Find balls of the same color around the newly introduced ball
        ballsAround = findAdjacent(row, column);
        // The placed cell is always counted, so two matching neighbours are enough. A red ball
        // touching a chain of two reds gives 3, and the group is removed.
        tripletBalls.Add(new Tuple(row, column));

        color = mainScript.currentBall.getBallColor();

        if (color < 6)
        {

            for (i = 0; i < ballsAround.Count; i++)
            {

                // Cells reached here are read without a null check, so every position findAdjacent
                // can return must hold a Ball.
                if (mainScript.ballList[ballsAround[i].x, ballsAround[i].y].getBallColor() == color ||
                    mainScript.ballList[ballsAround[i].x, ballsAround[i].y].getBallColor() == 6)
                {

                    if (mainScript.ballList[ballsAround[i].x, ballsAround[i].y].isOccupied())
                    {
                        t = ballsAround[i];
                        newballsAround = findAdjacent(t.x, t.y);

                        for (j = 0; j < newballsAround.Count; j++)
                        {

                            if (!ballsAround.Contains(newballsAround[j]))
                            {
                                ballsAround.Add(newballsAround[j]);
                            }

                        }

                        if (!tripletBalls.Contains(t))
                        {
                            tripletBalls.Add(t);
                        }

                    }
                }
            }
            
        }
        else
        {

            // The placed ball's color is 6 or more, so it is tried as each of the six colors in
            // turn and takes the one whose group is largest. The strict > keeps the lowest color
            // index on a tie. Color 0 always sets the first best because rememberTheBest starts at
            // 0.
            int i2 = 0;
            int rememberTheBest = 0;
            int bestColor = 0;

            for (i = 0; i < 6; i++)
            {
                color = i;
                tripletBalls.Clear();
                ballsAround.Clear();
                tripletBalls.Add(new Tuple(row, column));
                ballsAround = findAdjacent(row, column);

                for (i2 = 0; i2 < ballsAround.Count; i2++)
                {

                    if (mainScript.ballList[ballsAround[i2].x, ballsAround[i2].y].getBallColor() == color ||
                        mainScript.ballList[ballsAround[i2].x, ballsAround[i2].y].getBallColor() == 6)
                    {

                        if (mainScript.ballList[ballsAround[i2].x, ballsAround[i2].y].isOccupied())
                        {
                            t = ballsAround[i2];
                            newballsAround = findAdjacent(t.x, t.y);

                            for (j = 0; j < newballsAround.Count; j++)
                            {

                                if (!ballsAround.Contains(newballsAround[j]))
                                {
                                    ballsAround.Add(newballsAround[j]);
                                }

                            }

                            if (!tripletBalls.Contains(t))
                            {
                                tripletBalls.Add(t);
                            }

                        }
                    }
                }

                if (tripletBalls.Count > rememberTheBest)
                {
                    rememberTheBest = tripletBalls.Count;
                    bestColor = color;
                }

            }

            // The winning color is run once more to rebuild its group, since tripletBalls was
            // overwritten by the later trials.
            color = bestColor;
            tripletBalls.Clear();
            ballsAround.Clear();
            tripletBalls.Add(new Tuple(row, column));
            ballsAround = findAdjacent(row, column);

            for (i2 = 0; i2 < ballsAround.Count; i2++)
            {

                if (mainScript.ballList[ballsAround[i2].x, ballsAround[i2].y].getBallColor() == color ||
                    mainScript.ballList[ballsAround[i2].x, ballsAround[i2].y].getBallColor() == 6)
                {

                    if (mainScript.ballList[ballsAround[i2].x, ballsAround[i2].y].isOccupied())
                    {
                        t = ballsAround[i2];
                        newballsAround = findAdjacent(t.x, t.y);

                        for (j = 0; j < newballsAround.Count; j++)
                        {

                            if (!ballsAround.Contains(newballsAround[j]))
                            {
                                ballsAround.Add(newballsAround[j]);
                            }

                        }

                        if (!tripletBalls.Contains(t))
                        {
                            tripletBalls.Add(t);
                        }

                    }
                }
            }

        }
        // At fewer than three cells nothing is removed and the count stays unchanged.
        if (tripletBalls.Count >= 3)
        {
            destroyBalls(tripletBalls);
            return true;
        }

        return false;

    }

    /// <summary>
    /// Each position must hold an object and appear once, since destroyObject works on the cell's
    /// object and then clears it.
    /// </summary>
    private void destroyBalls(List<Tuple> ballsToDestroy)
    {

        totalBallsDestroyed += ballsToDestroy.Count;

        for (int i = 0; i < ballsToDestroy.Count; i++)
        {

            mainScript.ballList[ballsToDestroy[i].x, ballsToDestroy[i].y].destroyObject();
        }

    }

    /// <summary>
    /// Keeps only balls still linked to the top row. constantTuple starts with the occupied cells
    /// of row 0 and, growing while it is walked, collects every occupied cell reachable through
    /// findAdjacent regardless of color. Any occupied cell not reached is removed and counted
    /// towards the score.
    /// </summary>
    public void calculateCollapses()
    {

        //Find and save top row balls
        List<Tuple> constantTuple = new List<Tuple>();
        List<Tuple> ballsAround = new List<Tuple>();
        List<Tuple> ballsUnconnected = new List<Tuple>();

        Tuple t;
        int i;

        for (i = 0; i < mainScript.ballsPerRow; i++)
        {
            if (mainScript.ballList[0, i] != null && mainScript.ballList[0, i].isOccupied())
            {
                constantTuple.Add(new Tuple(0, i));
            }

        }

        //Find all balls connected to the top row balls
        //For each saved top row ball, find all adjacent balls

        for (i = 0; i < constantTuple.Count; i++)
        {
            ballsAround = findAdjacent(constantTuple[i].x, constantTuple[i].y);

            for (int j = 0; j < ballsAround.Count; j++)
            {
                if (mainScript.ballList[ballsAround[j].x, ballsAround[j].y] != null &&
                    !constantTuple.Contains(ballsAround[j]) &&
                    mainScript.ballList[ballsAround[j].x, ballsAround[j].y].isOccupied())
                {
                    constantTuple.Add(ballsAround[j]);
                }
            }
        }

        //Find which balls are not connected anymore and destroy them
        for (i = 0; i < mainScript.numberOfRows; i++)
        {

            for (int j = 0; j < mainScript.ballsPerRow; j++)
            {

                if (mainScript.ballList[i, j] != null && mainScript.ballList[i, j].isOccupied())
                {
                    t = new Tuple(i, j);
                    if (!constantTuple.Contains(t))
                    {
                        ballsUnconnected.Add(t);
                    }
                }
            }
        }

        if (ballsUnconnected.Count > 0)
        {
            destroyBalls(ballsUnconnected);
        }

    }

    /// <summary>
    /// Recolors (i, j) and every occupied neighbour to one random color, swapping color index,
    /// sprite and animator together so the three stay in step.
    /// </summary>
    public void paintAdjacent(int i, int j)
    {

        int i2;
        List<Tuple> ballsAround = findAdjacent(i, j);
        int randColor;
        Sprite sprite = null;
        RuntimeAnimatorController controller = null;

        // Random.Range with int bounds excludes 6, so only colors 0 to 5 are drawn. The draw
        // repeats until colorsOnField marks the color as present, so at least one entry must be
        // true or the loop never ends.
        do
        {
            randColor = Random.Range(0, 6);
        }
        while (mainScript.colorsOnField[randColor] != true);

        switch (randColor)
        {
            case 0:
                controller = mainScript.redController;
                sprite = mainScript.redBall;
                break;

            case 1:
                controller = mainScript.blueController;
                sprite = mainScript.blueBall;
                break;

            case 2:
                controller = mainScript.yellowController;
                sprite = mainScript.yellowBall;
                break;

            case 3:
                controller = mainScript.pinkController;
                sprite = mainScript.pinkBall;
                break;

            case 4:
                controller = mainScript.greenController;
                sprite = mainScript.greenBall;
                break;

            case 5:
                controller = mainScript.purpleController;
                sprite = mainScript.purpleBall;
                break;

            default:
                break;
        }

        mainScript.ballList[i, j].setBallColor(randColor);
        mainScript.ballList[i, j].setSprite(sprite);
        mainScript.ballList[i, j].setAnimator(controller);

        for (i2 = 0; i2 < ballsAround.Count; i2++)
        {

            if (mainScript.ballList[ballsAround[i2].x, ballsAround[i2].y].isOccupied())
            {

                mainScript.ballList[ballsAround[i2].x, ballsAround[i2].y].setBallColor(randColor);
                mainScript.ballList[ballsAround[i2].x, ballsAround[i2].y].setAnimator(controller);
                mainScript.ballList[ballsAround[i2].x, ballsAround[i2].y].setSprite(sprite);

            }

        }

    }

    /// <summary>
    /// Unlike destroyBalls, a single removal is followed by calculateCollapses, so balls left
    /// unconnected are removed too and all of them are counted.
    /// </summary>
    public void destroyBallAtPosition(int row, int column)
    {

        totalBallsDestroyed++;
        mainScript.ballList[row, column].destroyObject();
        calculateCollapses();

    }

    /// <summary>
    /// The center cell is added without an occupancy check, so it must hold an object; no collapse
    /// check follows.
    /// </summary>
    public void destroyAdjacent(int row, int column)
    {

        int i;
        List<Tuple> ballsAround = findAdjacent(row, column);
        List<Tuple> ballsToDestroy = new List<Tuple>();

        for (i = 0; i < ballsAround.Count; i++)
        {

            if (mainScript.ballList[ballsAround[i].x, ballsAround[i].y].isOccupied())
            {
                ballsToDestroy.Add(ballsAround[i]);
            }

        }

        ballsToDestroy.Add(new Tuple(row, column));
        destroyBalls(ballsToDestroy);

    }

     public void destroyRow(int row)
    {

        int i;
        List<Tuple> ballsToDestroy = new List<Tuple>();

        for (i = 0; i < mainScript.ballsPerRow; i++)
        {

            if (mainScript.ballList[row, i] != null && mainScript.ballList[row, i].isOccupied())
            {
                ballsToDestroy.Add(new Tuple(row, i));
            }

        }

        destroyBalls(ballsToDestroy);

     }

    /// <summary>
    /// Four or more removals score 10·n·(n−2) and spawn a combo prefab at (0, 7, 0): 4 gives 80, 5
    /// gives 150, and 8 gives 480 with the massive prefab used for 8 and up. Fewer removals score
    /// 10 per ball, so 3 gives 30 and 0 gives nothing. The count is reset either way.
    /// </summary>
    public void calculateScore()
    {
        if (totalBallsDestroyed >= 4)
        {

            mainScript.score += 10 * totalBallsDestroyed * (totalBallsDestroyed - 2);

            switch (totalBallsDestroyed)
            {

                case 4:
                    Object.Instantiate(mainScript._4xCombo, new Vector3(0, 7, 0), Quaternion.identity);
                    break;

                case 5:
                    Object.Instantiate(mainScript._5xCombo, new Vector3(0, 7, 0), Quaternion.identity);
                    break;

                case 6:
                    Object.Instantiate(mainScript._6xCombo, new Vector3(0, 7, 0), Quaternion.identity);
                    break;

                case 7:
                    Object.Instantiate(mainScript._7xCombo, new Vector3(0, 7, 0), Quaternion.identity);
                    break;

                default:
                    Object.Instantiate(mainScript.massiveCombo, new Vector3(0, 7, 0), Quaternion.identity);
                    break;

            }

            

        }
        else
        {
            mainScript.score += 10 * totalBallsDestroyed;
        }

        totalBallsDestroyed = 0;

    }

    public void destroyRandom()
    {

        int i,i2;
        List<Tuple> allBalls = new List<Tuple>();
        List<Tuple> randomBalls = new List<Tuple>();

        allBalls.Clear();
        randomBalls.Clear();

        for(i = 0; i < mainScript.numberOfRows; i++)
        {

            for(i2 = 0; i2 < mainScript.ballsPerRow; i2++)
            {

                if (mainScript.ballList[i, i2] != null && mainScript.ballList[i, i2].isOccupied())
                {

                    allBalls.Add(new Tuple(i, i2));

                }

            }

        }

        // When five or fewer balls are left, including none, they are all removed and the game is
        // set to won.
        if (allBalls.Count <= 5)
        {

            destroyBalls(allBalls);
            mainScript.gameState = MainGame.gameStateEnum.win;

        }
        else
        {

            for (i = 0; i < 5; i++)
            {

                // Each pick is removed from allBalls, so the five balls are distinct.
                i2 = Random.Range(0, allBalls.Count);
                randomBalls.Add(allBalls[i2]);
                allBalls.RemoveAt(i2);

            }

            destroyBalls(randomBalls);


        }

    }

}
