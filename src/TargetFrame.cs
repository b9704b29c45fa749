/*
 * Turns vSync off once at start, then sets Application.targetFrameRate back to rate each frame it
 * differs.
 */
using UnityEngine;

public class TargetFrame : MonoBehaviour
{

    public int rate;
    void Start()
    {
        QualitySettings.vSyncCount = 0;
    }

    void Update()
    {
        if (Application.targetFrameRate != rate)
        {
            Application.targetFrameRate = rate;
        }
    }
}
