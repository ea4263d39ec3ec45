namespace ru.albevex.orbix.world.units
{
    /// <summary>
    /// Buildings fire with no start delay.
    /// </summary>
    public class BuildingAttackWithAimState : BaseUnitAttackWithAimState
    {

        /// <summary>
        /// Стреляют не рандомно, как юниты в гонку, а например линейно, поэтому тупим простым счетчиком
        /// к моменту выстрела башни юниты уже должны быть рядом
        /// </summary>
        /// <returns></returns>
        protected override float GetRandomDurationStartAttack()
        {
            return 0f;
        }
    }
}
