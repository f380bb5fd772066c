// Stand-in endpoints of the store server for the Browser part: the files that pages offer for
// download, and the installers of new program versions.
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Xml;

namespace GardadexServer
{
    public class BrowserEndpoints
    {
        public static void Register(GardadexServer server)
        {
            // A page's download link (cmd=download&name&url): the file named by ?file=.
            server.Route("browser/download.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                return Content(server, "/seed/browser/file[@name=" + GardadexServer.Quote(query["file"] ?? "") + "]", "No file " + query["file"]);
            });

            // The installer of the version the login gateway announced (MainWindow.PerformUpdate).
            server.Route("autoupdate/setup.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                return Content(server, "/seed/browser/update[@version=" + GardadexServer.Quote(query["version"] ?? "") + "]", "No version " + query["version"]);
            });
        }

        /// <summary>
        /// The content of the seed element at path as bytes; a missing one fails the request.
        /// </summary>
        private static byte[] Content(GardadexServer server, string path, string missing)
        {
            XmlElement file = (XmlElement)server.Data.SelectSingleNode(path);
            if (file == null)
            {
                throw new FileNotFoundException(missing);
            }
            return Encoding.UTF8.GetBytes(file.GetAttribute("content"));
        }
    }
}
