// Stand-in for the Unity engine's camera, renderers and effects: they keep what they are given
// and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A plain linear projection: one world unit is pixelHeight / (2 * orthographicSize) pixels,
    /// with the camera's position at the middle of the screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;
        public float orthographicSize = 40f;

        public static Camera main => GameObject.scene.FirstOrDefault(go => go.activeInHierarchy && go.CompareTag("MainCamera"))?.GetComponent<Camera>();

        float unitsPerPixel => 2 * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.position + new Vector3((p.x - pixelWidth / 2f) * unitsPerPixel, (p.y - pixelHeight / 2f) * unitsPerPixel, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x / unitsPerPixel + pixelWidth / 2f, d.y / unitsPerPixel + pixelHeight / 2f, d.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);

        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z);
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam.WorldToScreenPoint(worldPoint);
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors[name];
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        [NonSerialized]
        Material instance;

        /// <summary>
        /// Each renderer, clones included, gets a material of its own.
        /// </summary>
        public Material material => instance ??= new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
