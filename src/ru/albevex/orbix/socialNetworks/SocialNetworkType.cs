/*
 * Network kinds stored as short; the only member is fixed at 9.
 */
namespace ru.albevex.orbix.socialNetworks
{
    public enum SocialNetworkType : short
    {
        Facebook=9,
    }
}
