/*
 * Each frame, advances its particle system by the real time that passed since the last frame,
 * including child systems and without restarting, so the effect keeps moving when Time.timeScale
 * is zero.
 */
using UnityEngine;

public class UnScaledTime : MonoBehaviour
{
    private double lastTime;
    private ParticleSystem particle;


    void Awake()
    {
        particle = GetComponent<ParticleSystem>();

    }


    // Use this for initialization
    void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }
    

    // Update is called once per frame
    void Update()
    {
        float elapsedTime = Time.realtimeSinceStartup - (float)lastTime;

        particle.Simulate(elapsedTime,true,false);
        lastTime = Time.realtimeSinceStartup;

    }

}
