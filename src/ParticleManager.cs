/*
 * A singleton holding particle prefab references, which GameManager.PlayFireworks reaches through
 * the static instance.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so these prefabs are reachable from other scripts' Start onward.
    /// </summary>
    public static ParticleManager instance;
    public GameObject fireworksParticle;
    public GameObject healBuffParticle;
    public GameObject attackBuffParticle;
    public GameObject ifParticle;
    public GameObject garbageCollectorParticle;
    public GameObject polymorphismParticle;
    public GameObject onDeathParticle;
    public GameObject onDestroyMinionParticle;
    public GameObject philosopherDeathSpawnParticle;
    public GameObject attackParticle;
    public GameObject pullParticle;
    public GameObject stunParticle;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
