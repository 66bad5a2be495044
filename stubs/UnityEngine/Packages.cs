// Stand-in for the engine packages the game names: UI, Cinemachine, DOTween and the vibration
// plug-in. The vibration call stands in for the phone's motor and only logs what it was asked.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public float fillAmount;
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        /// <summary>
        /// The camera's pipeline stages sit on its own game object.
        /// </summary>
        public T GetCinemachineComponent<T>() where T : Component => GetComponent<T>();
    }

    public class CinemachineFramingTransposer : MonoBehaviour
    {
        public float m_CameraDistance;
    }
}

namespace DG.Tweening
{
    // Nothing of the tween library is called; this lets `using DG.Tweening;` compile.
    internal static class Placeholder
    {
    }
}

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        MediumImpact,
        Failure
    }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) => Debug.Log("Vibration: " + type);
    }
}
