/*
 * Pushes the required Rigidbody2D with a force scaled by frame time.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class MoveObject : MonoBehaviour {

    public void Move(Vector2 axis)
    {
        GetComponent<Rigidbody2D>().AddForce(new Vector2(axis.x, axis.y) * Time.deltaTime);
    }

}
