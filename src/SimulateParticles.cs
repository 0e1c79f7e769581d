/*
 * Keeps this object's particle system animating while game time is paused by stepping it with real
 * elapsed time.
 */
using UnityEngine;

public class SimulateParticles : MonoBehaviour
{
    private ParticleSystem particleSystem;

    void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (Time.timeScale < 0.01f)
        {
            particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
