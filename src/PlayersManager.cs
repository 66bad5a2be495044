using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the tops in play and drives them every frame.
/// </summary>
public class PlayersManager : Singleton<PlayersManager>
{
    public GameObject currentPlayer;

    public List<GameObject> players = new List<GameObject>();

    public List<GameObject> spinnerChunks = new List<GameObject>();

    public GameObject rageNuke;

    public GameObject rageFireTrail;

    void Update()
    {
        foreach (Spinner s in Spinners())
        {
            s.SpinnerUpdate();
        }
    }

    void FixedUpdate()
    {
        foreach (Spinner s in Spinners())
        {
            s.SpinnerFixedUpdate();
        }
    }

    List<Spinner> Spinners()
    {
        return players.ConvertAll(p => p.GetComponent<Spinner>());
    }

    /// <summary>
    /// StopSpinner damps one tick only, so it is repeated every frame until the tops stand.
    /// </summary>
    public void StopAllPlayers()
    {
        StartCoroutine(StopPlayers());
    }

    IEnumerator StopPlayers()
    {
        bool moving = true;
        while (moving)
        {
            moving = false;
            foreach (Spinner s in Spinners())
            {
                s.StopSpinner();
                moving |= new Vector3(s.rb.velocity.x, 0, s.rb.velocity.z).magnitude > 0.01f;
            }
            yield return null;
        }
    }

    /// <summary>
    /// The AIs still in play pick new targets, since the broken top may have been theirs.
    /// </summary>
    public void SendPickATargetMessage(Transform broken)
    {
        foreach (Spinner s in Spinners())
        {
            if (s.controllerType == Spinner.ControllerType.AI)
            {
                s.PickATarget();
            }
        }
    }
}
