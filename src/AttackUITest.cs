/*
 * Declares an empty MonoBehaviour with no fields or behavior.
 */
using UnityEngine;
using IoC;
using ru.albevex.orbix;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;

public class AttackUITest :MonoBehaviour {	 
}
