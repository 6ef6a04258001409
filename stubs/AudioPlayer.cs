// Stand-in for the audio output device. V-Radio's own code (Form1.Set_Active_Station)
// drives it: Play opens the station's stream URL and reads it on a background thread
// until Stop; the sound it reads is discarded. Muted is only a flag.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace V_Radio_II
{
    public class AudioPlayer
    {
        public bool Muted;
        public long BytesRead;
        private WebResponse Response;

        public bool Play(string Url)
        {
            WebResponse NewResponse;
            try
            {
                WebRequest Request = WebRequest.Create(Url);
                Request.Timeout = 5000;
                NewResponse = Request.GetResponse();
            }
            catch (Exception)
            {
                return false;
            }

            Stop();
            Response = NewResponse;
            Stream Input = Response.GetResponseStream();
            BytesRead = 0;
            new Thread(delegate()
            {
                byte[] Buffer = new byte[4096];
                int Count;
                try
                {
                    while ((Count = Input.Read(Buffer, 0, Buffer.Length)) > 0)
                    {
                        Interlocked.Add(ref BytesRead, Count);
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
            return true;
        }

        public void Stop()
        {
            if (Response != null)
            {
                Response.Close();
                Response = null;
            }
        }
    }
}
