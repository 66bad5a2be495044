using UnityEngine;

public class Arena : MonoBehaviour
{
    public static Arena current;

    public Transform crownPosition;

    void Awake()
    {
        current = this;
    }
}
