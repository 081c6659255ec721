/*
 * Represents one cell of the ball grid: an anchor position, a color index and, when occupied, the
 * GameObject drawn there. Callers move either the object or just the anchor, and they swap sprites
 * and animators. destroyObject plays the death animation before clearing the cell.
 */
using UnityEngine;

public class Ball
{

    private GameObject ballObject;
    private int power;
    /// <summary>
    /// BallDestructor also treats 6 as a color that matches every other.
    /// </summary>
    private int color; //0 - red, 1 - Blue, 2 - Yellow, 3 - Pink, 4 - Green, 5 - Purple
    private float anchoredPosX;
    private float anchoredPosY;
    
    public Ball(int ballColor, GameObject newBallObject)
    {

        color = ballColor;
        ballObject = newBallObject;

    }

    public Ball(int ballColor, GameObject newBallObject, float newAnchoredPosX, float newAnchoredPosY)
    {

        color = ballColor;
        ballObject = newBallObject;
        anchoredPosX = newAnchoredPosX;
        anchoredPosY = newAnchoredPosY;

    }

    /// <summary>
    /// Builds an empty cell: it has no object, and color is left at 0.
    /// </summary>
    public Ball(float newAnchoredPosX, float newAnchoredPosY)
    {

        ballObject = null;
        anchoredPosX = newAnchoredPosX;
        anchoredPosY = newAnchoredPosY;

    }

    public void moveBall(float movX, float movY)
    {
        // PositiveInfinity in either component means no move is applied.
        if ((movX != float.PositiveInfinity) && (movY != float.PositiveInfinity))
        {
            ballObject.transform.Translate(movX, movY, 0.0f);
        }
    }

    public void moveBallAnchors(float movX, float movY)
    {
        anchoredPosX += movX;
        anchoredPosY += movY;
    }

    public Vector2 getPosition()
    {
        return new Vector2(ballObject.transform.position.x, ballObject.transform.position.y);
    }

    public Vector2 getAnchorPosition()
    {
        return new Vector2(anchoredPosX, anchoredPosY);
    }

    /// <summary>
    /// A cell counts as occupied only while it holds an object; destroyObject clears it at once.
    /// </summary>
    public bool isOccupied()
    {
        if (ballObject == null)
        {
            return false;
        }
        return true;
    }

    public void setObject(GameObject newObject)
    {
        ballObject = newObject;
    }

    public GameObject getObject()
    {
        return ballObject;
    }

    public void moveObjectToAnchor()
    {
        ballObject.transform.position = new Vector3(anchoredPosX, anchoredPosY, 0.0f);
    }

    public void moveObjectToCoordinates(float posX, float posY)
    {
        ballObject.transform.position = new Vector3(posX, posY, 0.0f);
    }

    public int getBallColor()
    {
        return color;
    }

    public void setBallColor(int newColor)
    {
        color = newColor;
    }

    public void setSprite(Sprite newSprite)
    {

        // Unlike setAnimator and the move methods, this tolerates an empty cell.
        if (ballObject != null)
        {
            ballObject.GetComponent<SpriteRenderer>().sprite = newSprite;
        }
    }


    public void setAnimator(RuntimeAnimatorController controller)
    {

        ballObject.GetComponent<Animator>().runtimeAnimatorController = controller;
    }

    public void playAnimation()
    {
        ballObject.transform.FindChild("animationCollider").GetComponent<Animator>().Play("BallCollider");
    }

    public void destroyObject()
    {
        // The random idle animation is switched off and the Animator forced on so the Death
        // transition plays. The object is destroyed one second later, but the cell reads as empty
        // immediately.
        ballObject.GetComponent<AnimationBall>().enabled = false;
        ballObject.GetComponent<Animator>().enabled = true;
        ballObject.GetComponent<Animator>().SetBool("Death", true);
        Object.Destroy(ballObject, 1f);
        ballObject = null;
    }



}
