namespace ru.albevex.orbix.world.effects
{
    // Marker at a drop point while the server has not confirmed the order; stopped by the caller or after its lifetime.
    public class WaitingServerEffect : TimerEffect
    {
    }
}
