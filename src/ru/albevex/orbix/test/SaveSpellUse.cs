/*
 * Record of one spell use in a replay: level, time, position, frame and an integer isEnemy value.
 */
namespace ru.albevex.orbix.test
{
    public class SaveSpellUse
    {
        public int id;
        public int level;
        public float time;
        public float PosX;
        public float PosY;
        public int frame;
        public int isEnemy;
    }
}
