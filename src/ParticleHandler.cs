/*
 * Controls a ParticleSystem on the same object: it starts paused, StartParticle plays it, and
 * StopParticle pauses it again.
 */
using UnityEngine;

public class ParticleHandler : MonoBehaviour
{
    ParticleSystem particle;
    private void Start()
    {
        particle = GetComponent<ParticleSystem>();
        particle.Pause();
    }

    public void StartParticle()
    {
        particle.Play();
    }
    public void StopParticle()
    {
        particle.Pause();
    }
}
