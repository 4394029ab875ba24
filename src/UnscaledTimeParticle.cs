/*
 * Simulates the particle system manually, advancing by half the unscaled frame time each frame, so
 * it runs at half speed even while Time.timeScale is zero.
 */
using System.Collections;
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{
    float frame;

    private void OnEnable()
    {
        GetComponent<ParticleSystem>().Play();
        StartCoroutine(ShowParticle());
    }

    IEnumerator ShowParticle()
    {
        frame = 0;

        while (true)
        {
            GetComponent<ParticleSystem>().Simulate(frame, true, false);
            frame += Time.unscaledDeltaTime / 2;
            yield return new WaitWhile(() => frame >= GetComponent<ParticleSystem>().duration);
        }
    }
}
