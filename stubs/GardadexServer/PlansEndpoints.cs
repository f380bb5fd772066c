// Stand-in endpoints of the store server for the Plans part.
namespace GardadexServer
{
    public class PlansEndpoints
    {
        public static void Register(GardadexServer server)
        {
        }
    }
}
