using UnityEngine;

/// <summary>
/// Gives the scene's one T to every caller through Instance. The engine wakes each behaviour when
/// it is added, so the last T woken is the one served.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected void Awake()
    {
        Instance = this as T;
    }
}
