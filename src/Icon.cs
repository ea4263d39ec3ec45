/*
 * An empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.world.managers;

public class Icon : MonoBehaviour
{

    // Initialization
    void Start()
    {

    }
    // Executed each frame
    void Update()
    {

    }
}
