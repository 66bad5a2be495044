using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The visible parts of a top. They ride along as kinematic bodies until the top breaks.
/// </summary>
public class SpinnerRoot : MonoBehaviour
{
    public bool colorChange;

    public List<Rigidbody> parts = new List<Rigidbody>();

    public void Init(Color color)
    {
        foreach (Rigidbody part in parts)
        {
            part.GetComponent<Renderer>().material.SetColor("_Color", color);
        }
    }

    /// <summary>
    /// Frees the parts and pushes each away from exPos with expForce.
    /// </summary>
    public void BreakParts(Vector3 exPos, float expForce)
    {
        foreach (Rigidbody part in parts)
        {
            part.transform.SetParent(null);
            part.isKinematic = false;
            part.AddForce((part.transform.position - exPos).normalized * expForce, ForceMode.Impulse);
        }
    }
}
