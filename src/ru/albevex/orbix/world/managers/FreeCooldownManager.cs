/*
 * A cooldown manager that behaves like its base CooldownManager but turns logging off.
 */
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.managers
{
    public class FreeCooldownManager : CooldownManager, IFreeCooldownManager
    {
        protected override bool IsWriteLog()
        {
            return false;
        }
    }
}
