// Part of the stand-in servers: a TCP listener on 127.0.0.1 that serves each client on its own thread.
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Stubs
{
    public abstract class LoopbackServer
    {
        private TcpListener Listener;

        public int Start(int Port)
        {
            Listener = new TcpListener(IPAddress.Loopback, Port);
            Listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            return ((IPEndPoint)Listener.LocalEndpoint).Port;
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient Client = Listener.AcceptTcpClient();
                new Thread(() => Serve(Client)) { IsBackground = true }.Start();
            }
        }

        protected abstract void Serve(TcpClient Client);
    }
}
