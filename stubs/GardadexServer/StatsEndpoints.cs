// Stand-in endpoints of the store server for the Stats part.
namespace GardadexServer
{
    public class StatsEndpoints
    {
        public static void Register(GardadexServer server)
        {
        }
    }
}
