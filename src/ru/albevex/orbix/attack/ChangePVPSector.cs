/*
 * Holds four public fields describing a PVP sector change, with no behavior of its own.
 */
namespace ru.albevex.orbix.attack
{
    internal class ChangePVPSector
    {
        public int newType;
        public float total;
        public float lustChange;
        public bool isEnemy;
    }
}
