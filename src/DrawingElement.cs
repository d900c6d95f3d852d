/*
 * A particle trail point of a drawing that ControllerManager can recolor by pattern name and fade
 * out, either as a success or a failure.
 */
using UnityEngine;

public class DrawingElement : MonoBehaviour
{
    private float lifespan = 5f;

    void Start()
    {
    }

    /// <summary>
    /// Reads up to maxParticles particles, sets each start color and writes them back; pattern must
    /// be a key of Constants.colors, and null gives grey.
    /// </summary>
    public void Recolor(string pattern)
    {
        ParticleSystem particleSystem = GetComponent<ParticleSystem>();
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.main.maxParticles];
        particleSystem.GetParticles(particles);
        Color newColor;
        if (pattern != null)
        {
            newColor = Constants.colors[pattern];
        }
        else
        {
            newColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].startColor = newColor;
        }
        particleSystem.SetParticles(particles, particles.Length);
    }

    public void Disappear(bool success)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so fading
        // one twice does nothing.
        if (this == null)
        {
            return;
        }
        ParticleSystem particleSystem = GetComponent<ParticleSystem>();
        particleSystem.Stop();
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.main.maxParticles];
        int count = particleSystem.GetParticles(particles);
        float speed = 10f;
        float range = 0.5f;
        if (success)
        {
            // On success each live particle keeps a speed of 10 but is sent backward along its
            // path instead of forward.
            speed *= -1f;
        }
        for (int i = 0; i < count; i++)
        {
            particles[i].velocity = particles[i].velocity.normalized * speed;
            particles[i].remainingLifetime = Random.Range(0f, range);
        }
        particleSystem.SetParticles(particles, count);
        // Particles live at most 0.5 s, so the object is destroyed just as the last of them
        // expire.
        Destroy(gameObject, range);
    }

    void Update()
    {
    }
}
