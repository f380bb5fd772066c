// Stand-in endpoints of the store server for the Checkout part.
namespace GardadexServer
{
    public class CheckoutEndpoints
    {
        public static void Register(GardadexServer server)
        {
        }
    }
}
