/*
 * Starts a match on GameManager.Instance when this object's Start runs.
 */
using UnityEngine;

public class MatchManager : MonoBehaviour
{
    public MatchManager()
    {
    }

    // MonoBehaviour
    private void Start ()
    {
        GameManager.Instance.StartMatch();
    }
}
