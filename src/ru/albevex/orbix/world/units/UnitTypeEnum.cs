namespace ru.albevex.orbix.world.units
{
    // Unit type ids as UnitData.TypeID holds them (the ids the controllers' GetUnitId return).
    public static class UnitTypeEnum
    {
        public const int Hunter = 1;
    }
}
