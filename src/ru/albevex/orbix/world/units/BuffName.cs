namespace ru.albevex.orbix.world.units
{
    // Names the buffs report from GetBuffName, for CheckBuff.
    public static class BuffName
    {
        public const string BigBossWhipBuff = "BigBossWhipBuff";
        public const string BigBossThrowBuff = "BigBossThrowBuff";
    }
}
