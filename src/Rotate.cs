/*
 * Spins its object about the z axis by speed degrees each frame, so the rate of turn depends on
 * the frame rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    public int speed;

    void Update()
    {
        transform.Rotate(0, 0, speed);
    }
}
