/*
 * Record of one unit drop in a replay: level, time, integer isEnemy value, position and frame.
 */
namespace ru.albevex.orbix.test
{
    public class SaveUnitDrop
    {
        public int id;
        public int level;
        public float time;
        public int isEnemy;
        public float PosX;
        public float PosY;
        public int frame;
    }
}
