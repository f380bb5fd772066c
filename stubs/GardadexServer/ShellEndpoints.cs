// Stand-in endpoints of the store server for the shell (the user's menu), and the licence server and
// login gateway, which always refuse.
using System.Collections.Specialized;
using System.Text;
using System.Xml;

namespace GardadexServer
{
    public class ShellEndpoints
    {
        public static void Register(GardadexServer server)
        {
            server.Route("get_menu.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                StringBuilder reply = new StringBuilder("<menu>");
                foreach (XmlElement item in server.Data.SelectNodes("/seed/menu/menu_item"))
                {
                    reply.Append("<menu_item menu_id=\"" + item.GetAttribute("menu_id") + "\" name=\""
                        + GardadexServer.SecurityElement(item.GetAttribute("name")) + "\"/>");
                }
                return reply.Append("</menu>").ToString();
            });

            // The licence server accepts no key and creates none.
            server.OpenRoute("licensing/xml.cdkey2.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                return "<result><hardwarekey>The CD key " + GardadexServer.SecurityElement(form["key"])
                    + " is not valid.</hardwarekey><authenticated>false</authenticated></result>";
            });
            server.OpenRoute("licensing/get_locations.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                return GardadexServer.Error("Unable to log in to the trial site.");
            });

            // The login gateway logs nobody in.
            server.OpenRoute("gateway/authenticate_test.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                return "<result>" + GardadexServer.Error("Login refused for " + form["username"] + ".") + "</result>";
            });
        }
    }
}
