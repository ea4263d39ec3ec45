/*
 * Holds one spell use: a byte spell id, float x and y, and an int t.
 */
namespace ru.albevex.orbix.attack
{
    public class SpellUse
    {
        public byte spellId;
        public float x, y;
        public int t;
    }
}
