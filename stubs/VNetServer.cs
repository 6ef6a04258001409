// Stand-in for the V-Net server: a TCP server on 127.0.0.1 that reads
// [rlist_starts NAME][name,stream,website]...[rlist_ends] from each client and stores
// every radiolist it receives as NAME.rls in its folder, in V-Radio's .rls form.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Stubs
{
    public class VNetServer : LoopbackServer
    {
        private readonly string Folder;

        public VNetServer(string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(Folder);
        }

        protected override void Serve(TcpClient Client)
        {
            using (Client)
            {
                NetworkStream Stream = Client.GetStream();
                StringBuilder Received = new StringBuilder();
                byte[] Buffer = new byte[4096];
                int Count;
                while ((Count = Stream.Read(Buffer, 0, Buffer.Length)) > 0)
                {
                    Received.Append(Encoding.UTF8.GetString(Buffer, 0, Count));
                    string Text = Received.ToString();
                    int End;
                    while ((End = Text.IndexOf("[rlist_ends]")) >= 0)
                    {
                        Store(Text.Substring(0, End));
                        Text = Text.Substring(End + "[rlist_ends]".Length);
                    }
                    Received = new StringBuilder(Text);
                }
            }
        }

        private void Store(string Rlist)
        {
            int Start = Rlist.IndexOf("[rlist_starts ");
            if (Start < 0)
            {
                return;
            }
            string[] Parts = Rlist.Substring(Start + "[rlist_starts ".Length).Split(new[] { ']' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder File = new StringBuilder("[stations]\r\n");
            for (int i = 1; i < Parts.Length; i++)
            {
                File.Append(Parts[i].TrimStart('[')).Append("\r\n");
            }
            File.Append("[end]\r\n");
            System.IO.File.WriteAllText(Path.Combine(Folder, Path.GetFileName(Parts[0]) + ".rls"), File.ToString());
        }
    }
}
