/*
 * Holds the sprite renderer that PlanetSector.CheckView swaps and toggles.
 */
using UnityEngine;

public class SectorShift : MonoBehaviour
{
    public SpriteRenderer bg;
}
