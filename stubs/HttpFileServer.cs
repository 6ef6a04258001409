// Stand-in for the station-image server www.stations.example and for the stations' stream
// servers: a small HTTP server on 127.0.0.1 that answers GET with the file at the request
// path under its folder, or 404. With http_proxy pointing at it, it also takes the full
// URLs that a proxy is sent, so http://www.stations.example/Stations/X.png is Stations/X.png.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Stubs
{
    public class HttpFileServer : LoopbackServer
    {
        private readonly string Folder;

        public HttpFileServer(string folder)
        {
            Folder = Path.GetFullPath(folder);
        }

        protected override void Serve(TcpClient Client)
        {
            using (Client)
            {
                NetworkStream Stream = Client.GetStream();
                StreamReader Reader = new StreamReader(Stream, Encoding.ASCII);
                string[] RequestLine = (Reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(Reader.ReadLine()))
                {
                }

                string Target = RequestLine.Length > 1 ? RequestLine[1] : "/";
                if (Target.StartsWith("http://"))
                {
                    Target = new Uri(Target).AbsolutePath;
                }
                string FilePath = Path.GetFullPath(Path.Combine(Folder, Uri.UnescapeDataString(Target).TrimStart('/')));

                byte[] Body = new byte[0];
                string Status = "404 Not Found";
                if (RequestLine[0] == "GET" && FilePath.StartsWith(Folder + Path.DirectorySeparatorChar) && File.Exists(FilePath))
                {
                    Body = File.ReadAllBytes(FilePath);
                    Status = "200 OK";
                }
                byte[] Head = Encoding.ASCII.GetBytes("HTTP/1.0 " + Status + "\r\nContent-Length: " + Body.Length + "\r\nConnection: close\r\n\r\n");
                Stream.Write(Head, 0, Head.Length);
                Stream.Write(Body, 0, Body.Length);
            }
        }
    }
}
