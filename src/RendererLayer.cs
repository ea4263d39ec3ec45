/*
 * Declares an empty Unity component with no members that can be attached to scene objects.
 */
using UnityEngine;

public class RendererLayer : MonoBehaviour
{
}
