// Stand-in for the server's web endpoint: the console program that runs a WebServer.
// Usage: SrpWebServer.exe --port N --user U --password P [--plain]
using System;
using System.Threading;

namespace SrpWebServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = -1;
            string user = null, password = null;
            bool plain = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--user": user = args[++i]; break;
                    case "--password": password = args[++i]; break;
                    case "--plain": plain = true; break;
                }
            }
            if (port < 0 || user == null || password == null)
            {
                Console.Error.WriteLine("usage: SrpWebServer.exe --port N --user U --password P [--plain]");
                return 2;
            }
            port = new WebServer(user, password, plain).Start(port);
            Console.WriteLine((plain ? "http" : "https (TLS-SRP)") + " on 127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
