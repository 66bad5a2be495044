using UnityEngine;

/// <summary>
/// The crown of Crown mode, and the top that holds it.
/// </summary>
public class Crown : MonoBehaviour
{
    public static Crown current;

    public bool hasOwner;

    public Spinner king;

    void Awake()
    {
        current = this;
    }
}
