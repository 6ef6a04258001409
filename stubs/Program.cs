// Starts one of the stand-in servers on 127.0.0.1 until the process is ended:
//   StubServers.exe http PORT FOLDER   serves FOLDER's files (station images and streams)
//   StubServers.exe vnet PORT FOLDER   stores each radiolist uploaded to it in FOLDER
using System;
using System.Threading;

namespace Stubs
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 3 || (args[0] != "http" && args[0] != "vnet"))
            {
                Console.Error.WriteLine("usage: StubServers.exe http|vnet PORT FOLDER");
                return 2;
            }
            int Port = Convert.ToInt32(args[1]);
            int Bound = args[0] == "http" ? new HttpFileServer(args[2]).Start(Port) : new VNetServer(args[2]).Start(Port);
            Console.WriteLine(args[0] + " stand-in serving " + args[2] + " on 127.0.0.1:" + Bound);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
