/*
 * Logs the seconds elapsed since Awake, as errors, on frames that are multiples of 100, up to
 * frame 400.
 */
using System;
using UnityEngine;

public class TestLoadTimer : MonoBehaviour
{
    DateTime startTime;

    void Awake()
    {
        startTime = DateTime.Now;
    }

    void Update()
    {
        if (Time.frameCount % 100 == 0 && Time.frameCount < 401)
        {
            Debug.LogError((DateTime.Now - startTime).TotalSeconds);
        }
    }
}
