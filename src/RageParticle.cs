using UnityEngine;

public class RageParticle : MonoBehaviour
{
    public ParticleSystem mainParticle;

    /// <summary>
    /// Tints the effect in the top's colour and plays it.
    /// </summary>
    public void Init(Color color)
    {
        mainParticle.GetComponent<Renderer>().material.SetColor("_Color", color);
        mainParticle.Play();
    }
}
