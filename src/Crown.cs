using UnityEngine;

/// <summary>
/// The crown of Crown mode, and the top that holds it. A top that touches the free crown takes it
/// and carries it on its crownRoot; when that top breaks, the crown goes back to the arena's crown
/// spot.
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

    void OnTriggerEnter(Collider other)
    {
        Spinner top = other.GetComponent<Spinner>();
        if (!hasOwner && top != null)
        {
            hasOwner = true;
            king = top;
            top.hasCrown = true;
            transform.SetParent(top.crownRoot);
            transform.position = top.crownRoot.position;
        }
    }

    void Update()
    {
        if (hasOwner && king.isBroken)
        {
            hasOwner = false;
            king.hasCrown = false;
            king = null;
            transform.SetParent(null);
            transform.position = Arena.current.crownPosition.position;
        }
    }
}
