// Stand-in endpoints of the store server for the Retail part.
namespace GardadexServer
{
    public class RetailEndpoints
    {
        public static void Register(GardadexServer server)
        {
        }
    }
}
