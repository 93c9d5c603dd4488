/*
 * Plays pooled particle effects at a given position, optionally tinted.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    public static ParticleManager Instance;

    public ObjectPool pool;

    private void Awake()
    {
        if (Instance == null) Instance = this;
    }

    public void Play(Vector3 pos)
    {
        GameObject p = pool.Pool(pool.firstPrefab);
        p.transform.position = pos;
        p.SetActive(true);

        ParticleSystem ps = p.GetComponent<ParticleSystem>();
        // Play is called only when the reused system is not already playing.
        if(!ps.isPlaying) ps.Play();
    }

    public void Play(Vector3 pos, Color color)
    {
        // The tinted variant always draws from the second prefab, so the pool needs at least two
        // prefabs.
        GameObject p = pool.Pool(pool.prefabs[1]);
        p.transform.position = pos;
        p.SetActive(true);

        ParticleSystem ps = p.GetComponent<ParticleSystem>();
        ps.startColor = color;
        if (!ps.isPlaying) ps.Play();
    }
}
