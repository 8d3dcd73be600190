/*
 * Plays or spawns particle systems grouped by name, either directly or on each emission of a bound
 * stream. PlayParticles restarts systems already in the scene from ParticlesVisual. SpawnParticles
 * clones systems from ParticlesToSpawn at a transform's position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

public class ParticleView : MonoBehaviour {

    [Serializable]
    public class ParticlesInfo
	{
        public string Name;
        public List<ParticleSystem> Particle;
    }

    [Header("References")]
    public List<ParticlesInfo> ParticlesVisual;
    public List<ParticlesInfo> ParticlesToSpawn;

    public void PlayParticles(string name)
    {
        foreach (ParticleSystem p in GetParticles(ParticlesVisual, name))
        {
            p.Play();
        }
    }

    public void SpawnParticles(string name, Transform t)
    {
        foreach (ParticleSystem p in GetParticles(ParticlesToSpawn, name))
        {
            // Clones keep the source's rotation and are placed at the transform's position without
            // being parented to it.
            Instantiate(p, t.position, p.gameObject.transform.rotation);
        }
    }

    public void SetParticleStream<T>(IObservable<T> stream, string name, bool instantiate, Transform t = null)
    {
        stream.Subscribe(_ =>
        {
            // Whether to spawn or play is fixed when the stream is bound, and t is read only when
            // spawning.
            if (instantiate)
            {
                SpawnParticles(name, t);
            }
            else
            {
                PlayParticles(name);
            }
        });
    }

    List<ParticleSystem> GetParticles(List<ParticlesInfo> pi, string name)
    {
        // Uses the first entry with exactly that name; a name with no entry throws on the [0]
        // index.
        return pi.Where(x => x.Name.Equals(name)).ToList()[0].Particle;
    }
}
