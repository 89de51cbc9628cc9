// Stand-in for the game's server: the contract each feature file implements.
namespace GameServer
{
    /// <summary>
    /// One game feature of the server. Every non-abstract class implementing it is created once
    /// when the server starts and registers its request handlers and hooks in Register.
    /// </summary>
    public interface IFeature
    {
        void Register(Server server);
    }
}
