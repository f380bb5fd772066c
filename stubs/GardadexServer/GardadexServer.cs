// Stand-in for the store's web server (and, on their own paths, the licence server and the login
// gateway), for tests and local runs. It answers the client's posts from the seed data in seed.xml,
// held in memory; posts that save change that data.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;

namespace GardadexServer
{
    /// <summary>
    /// Answers one request: the posted form fields and the query; returns the reply, a string
    /// (sent as XML) or a byte array.
    /// </summary>
    public delegate object Handler(NameValueCollection form, NameValueCollection query);

    public class GardadexServer
    {
        private HttpListener listener = new HttpListener();
        private Thread thread;
        private Hashtable routes = new Hashtable();
        private Hashtable openRoutes = new Hashtable();

        /// <summary>
        /// The seed data, changed by the posts that save.
        /// </summary>
        public XmlDocument Data = new XmlDocument();

        /// <summary>
        /// Every request received, as "path?form", for tests that check what was sent.
        /// </summary>
        public ArrayList Received = ArrayList.Synchronized(new ArrayList());

        public int Port;

        /// <summary>
        /// Base URL of the store server, ending in "/".
        /// </summary>
        public string BaseUrl
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        public GardadexServer(int port)
        {
            Port = port == 0 ? FreePort() : port;
            Data.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.xml"));
            ShellEndpoints.Register(this);
            BrowserEndpoints.Register(this);
            RetailEndpoints.Register(this);
            CheckoutEndpoints.Register(this);
            StatsEndpoints.Register(this);
            PlansEndpoints.Register(this);
            listener.Prefixes.Add(BaseUrl);
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Adds a store-server path (relative, e.g. "retail/get_plans.php"); it needs a valid token.
        /// </summary>
        public void Route(string path, Handler handler)
        {
            routes[path] = handler;
        }

        /// <summary>
        /// Adds a path of an outside server (licence server, gateway); no token is asked for.
        /// </summary>
        public void OpenRoute(string path, Handler handler)
        {
            openRoutes[path] = handler;
        }

        /// <summary>
        /// The employee element whose session holds token, or null.
        /// </summary>
        public XmlElement EmployeeForToken(string token)
        {
            if (token == null || token.Length == 0)
            {
                return null;
            }
            XmlElement session = (XmlElement)Data.SelectSingleNode("/seed/sessions/session[@token=" + Quote(token) + "]");
            if (session == null)
            {
                return null;
            }
            return (XmlElement)Data.SelectSingleNode("/seed/employees/employee[@id=" + Quote(session.GetAttribute("employee_id")) + "]");
        }

        /// <summary>
        /// An XPath string literal for value.
        /// </summary>
        public static string Quote(string value)
        {
            if (value.IndexOf('\'') < 0)
            {
                return "'" + value + "'";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        public static string Error(string message)
        {
            return "<error>" + SecurityElement(message) + "</error>";
        }

        public static string SecurityElement(string text)
        {
            return System.Security.SecurityElement.Escape(text == null ? "" : text);
        }

        public static string ToBase64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text == null ? "" : text));
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Stop();
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(delegate { Answer(context); });
            }
        }

        private void Answer(HttpListenerContext context)
        {
            object reply;
            int status = 200;
            try
            {
                string path = context.Request.Url.AbsolutePath.TrimStart('/');
                NameValueCollection query = HttpUtility.ParseQueryString(context.Request.Url.Query);
                string body = "";
                if (context.Request.HasEntityBody)
                {
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                }
                NameValueCollection form = HttpUtility.ParseQueryString(body);
                Received.Add(path + "?" + body);
                lock (Data)
                {
                    if (openRoutes.ContainsKey(path))
                    {
                        reply = ((Handler)openRoutes[path])(form, query);
                    }
                    else if (!routes.ContainsKey(path))
                    {
                        status = 404;
                        reply = Error("Not found: " + path);
                    }
                    else if (EmployeeForToken(query["token"]) == null)
                    {
                        reply = Error("Your session has expired. Please log in again.");
                    }
                    else
                    {
                        reply = ((Handler)routes[path])(form, query);
                    }
                }
            }
            catch (Exception ex)
            {
                status = 500;
                reply = Error(ex.Message);
            }
            byte[] bytes = reply is byte[] ? (byte[])reply : Encoding.UTF8.GetBytes(reply == null ? "" : reply.ToString());
            context.Response.StatusCode = status;
            context.Response.ContentType = reply is byte[] ? "application/octet-stream" : "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }

        public static void Main(string[] args)
        {
            GardadexServer server = new GardadexServer(args.Length > 0 ? Convert.ToInt32(args[0]) : 8080);
            server.Start();
            Console.WriteLine("Store server stand-in at " + server.BaseUrl + " (licence server: " + server.BaseUrl
                + "licensing/, login gateway: " + server.BaseUrl + "gateway/authenticate_test.php). Enter ends it.");
            Console.ReadLine();
            server.Stop();
        }
    }
}
