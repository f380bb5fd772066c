// Stand-in endpoints of the store server for the Browser part.
namespace GardadexServer
{
    public class BrowserEndpoints
    {
        public static void Register(GardadexServer server)
        {
        }
    }
}
