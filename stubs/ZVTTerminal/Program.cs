// Stand-in for a ZVT card payment terminal (see TerminalStandIn.cs): starts it on 127.0.0.1 and
// runs until stopped.
// dotnet run --project stubs/ZVTTerminal -- [--port 20007] [--password 000000] [--tid 52500038] [--version "STANDIN 1.0"] [--no-tlv]
using System;
using System.Threading;

namespace ZVT.Stubs
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 20007;
            string password = "000000", tid = "52500038", version = "STANDIN 1.0";
            bool noTlv = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--password": password = args[++i]; break;
                    case "--tid": tid = args[++i]; break;
                    case "--version": version = args[++i]; break;
                    case "--no-tlv": noTlv = true; break;
                    default: Console.Error.WriteLine("Unbekannte Option: " + args[i]); return;
                }
            }
            var terminal = new TerminalStandIn(port, password, tid, version, noTlv);
            Console.WriteLine("ZVT-Terminal (Stand-in) hört auf 127.0.0.1:" + terminal.Start());
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
