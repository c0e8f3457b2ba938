/*
 * Pools a fixed number of particle objects, created inactive as children in Awake, and hands them
 * out round-robin through nextIndex. Emit places and activates the particle at the current index,
 * even if it is still active. Burst activates consecutive inactive particles with random offsets
 * until it reaches an active one. Reset deactivates the whole pool and SetColor tints every
 * particle's sprite. kMaxParticles must be set before Awake, since it sizes both arrays.
 */
using UnityEngine;
using System;

public class ParticleEmitter : MonoBehaviour {

    GameObject[] particles;
    DirtParticle[] dirtParticles;
    public GameObject prefabParticle;

    int nextIndex = 0;

    public int kMaxParticles = 50;

    void Awake()
    {
        particles = new GameObject[kMaxParticles];
        dirtParticles = new DirtParticle[kMaxParticles];
        for (int i = 0; i < kMaxParticles; ++i)
        {
            var clone = Instantiate(prefabParticle, gameObject.transform);
            clone.SetActive(false);
            particles[i] = clone;
            // The DirtParticle component is cached per slot, so Emit and SetColor can index it
            // instead of looking it up.
            dirtParticles[i] = clone.GetComponent<DirtParticle>();
        }
    }

    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Reset()
    {
        for (int i = 0; i < particles.Length; ++i)
        {
            GameObject particle = particles[i];

            if (particle.GetActive())
            {
                particle.SetActive(false);
            }
        }
    }

    public void Burst(Vector3 position)
    {
        GameObject particle = particles[nextIndex];

        // The loop ends at the first particle that is already active; if the particle at nextIndex
        // is active on entry, nothing is emitted.
        while (!particle.GetActive())
        {
            Vector3 start = position;
            // Each start point is jittered by up to one unit left or right, and from half a unit
            // below to one unit above the given point. The DirtParticle still receives the
            // unjittered y.
            start.x += UnityEngine.Random.Range(-1.0f, 1.0f);
            start.y += UnityEngine.Random.Range(-0.5f, 1.0f);
            particle.transform.position = start;
            particle.SetActive(true);

            DirtParticle dirtParticle = particle.GetComponent<DirtParticle>();

            dirtParticle.Burst(position.y);

            ++nextIndex;
            // Wraps the index: with 50 particles, index 49 is followed by 0.
            if (nextIndex >= kMaxParticles)
            {
                nextIndex = 0;
            }

            particle = particles[nextIndex];
        }
    }

    public void Emit(Vector3 position)
    {
        GameObject particle = particles[nextIndex];

        particle.transform.position = position;
        particle.SetActive(true);


        DirtParticle dirtParticle = dirtParticles[nextIndex];

        dirtParticle.Emit(position.y);

        ++nextIndex;
        if (nextIndex >= kMaxParticles)
        {
            nextIndex = 0;
        }
    }

    public void SetColor(Color color)
    {
        for (int i = 0; i < particles.Length; ++i)
        {
            DirtParticle dirtParticle = dirtParticles[i];

            dirtParticle.spriteRenderer.color = color;
        }
    }
}
