// Plain stand-in for the game server: command line (--port N, --version M.m.r, --verbose).
using System;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = 7000;
        int[] version = null;
        bool verbose = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port" && i + 1 < args.Length)
            {
                port = int.Parse(args[++i]);
            }
            else if (args[i] == "--version" && i + 1 < args.Length)
            {
                string[] parts = args[++i].Split('.');
                if (parts.Length != 3)
                {
                    Console.Error.WriteLine("--version wants M.m.r");
                    return 2;
                }
                version = new int[] { int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]) };
            }
            else if (args[i] == "--verbose")
            {
                verbose = true;
            }
            else
            {
                Console.Error.WriteLine("usage: GameServer [--port N] [--version M.m.r] [--verbose]");
                return 2;
            }
        }

        GameServer server = new GameServer(null, version);
        server.Verbose = verbose;
        server.Start(port);
        Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);

        ManualResetEventSlim stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
        stop.Wait();
        server.Stop();
        return 0;
    }
}
