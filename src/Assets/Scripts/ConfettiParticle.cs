/*
 * Shows confetti while the rainbow boost is active. Each frame it compares the stored finish time
 * with UnbiasedTime's current time, then either keeps four particle systems playing or stops all
 * of them. Each emitter sits in its own quadrant around the object, up to 20 units away in x and
 * 10 in y. Its position is randomized at Start and again each time a stopped system restarts, so
 * bursts appear at varying spots.
 */
using UnityEngine;

public class ConfettiParticle : MonoBehaviour
{
    [SerializeField]
    Transform TransformConfettiExplosionRainbow1 = default;

    [SerializeField]
    ParticleSystem ParticleSystemConfetti1 = default;

    [SerializeField]
    Transform TransformConfettiExplosionRainbow2 = default;

    [SerializeField]
    ParticleSystem ParticleSystemConfetti2 = default;

    [SerializeField]
    Transform TransformConfettiExplosionRainbow3 = default;

    [SerializeField]
    ParticleSystem ParticleSystemConfetti3 = default;

    [SerializeField]
    Transform TransformConfettiExplosionRainbow4 = default;

    [SerializeField]
    ParticleSystem ParticleSystemConfetti4 = default;

    void Start()
    {
        // From the signs of the ranges, the emitters cover the upper right, upper left, lower left
        // and lower right quadrants.
        TransformConfettiExplosionRainbow1.localPosition = new Vector3(Random.Range(0f, 20f), Random.Range(0f, 10f));
        TransformConfettiExplosionRainbow2.localPosition = new Vector3(Random.Range(-20f, 0f), Random.Range(0f, 10f));
        TransformConfettiExplosionRainbow3.localPosition = new Vector3(Random.Range(-20f, 0f), Random.Range(-10f, 0f));
        TransformConfettiExplosionRainbow4.localPosition = new Vector3(Random.Range(0f, 20f), Random.Range(-10f, 0f));
    }

    void Update()
    {
        // A result of 0 or more means the finish time is now or later, so the boost is active.
        // AnimalContext uses the same test for its triple-speed timer.
        if (System.DateTime.Compare(Singleton<PlayerDataSystem>.Instance.RanbowFinishTime, UnbiasedTime.Instance.Now()) >= 0)
        {
            RunParticle();
        }
        else
        {
            StopPartical();
        }
    }

    /// <summary>
    /// Called every frame while the boost is off.
    /// </summary>
    void StopPartical()
    {
        ParticleSystemConfetti1.Stop();
        ParticleSystemConfetti2.Stop();
        ParticleSystemConfetti3.Stop();
        ParticleSystemConfetti4.Stop();
    }

    void RunParticle()
    {
        // Only a fully stopped system is moved and replayed, so a burst that is still running is
        // never cut short or relocated.
        if (ParticleSystemConfetti1.isStopped == true)
        {
            TransformConfettiExplosionRainbow1.localPosition = new Vector3(Random.Range(0f, 20f), Random.Range(0f, 10f));
            ParticleSystemConfetti1.Play();
        }

        if (ParticleSystemConfetti2.isStopped == true)
        {
            TransformConfettiExplosionRainbow2.localPosition = new Vector3(Random.Range(-20f, 0f), Random.Range(0f, 10f));
            ParticleSystemConfetti2.Play();
        }

        if (ParticleSystemConfetti3.isStopped == true)
        {
            TransformConfettiExplosionRainbow3.localPosition = new Vector3(Random.Range(-20f, 0f), Random.Range(-10f, 0f));
            ParticleSystemConfetti3.Play();
        }

        if (ParticleSystemConfetti4.isStopped == true)
        {
            TransformConfettiExplosionRainbow4.localPosition = new Vector3(Random.Range(0f, 20f), Random.Range(-10f, 0f));
            ParticleSystemConfetti4.Play();
        }
    }
}
