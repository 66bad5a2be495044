using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hill of Normal mode and the tops standing on it.
/// </summary>
public class Hill : MonoBehaviour
{
    public static Hill current;

    public Transform top;

    public List<Spinner> onTopSpinners = new List<Spinner>();

    void Awake()
    {
        current = this;
    }
}
