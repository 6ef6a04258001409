/*
 * Drives the options form's radiolist upload through three cases: not connected, an empty list and
 * a filled one. A throwaway loopback listener lets the main form's auto-connect succeed, then a
 * stub server takes the same port and the filled list is expected as a file under VNet.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace V_Radio_II.Tests
{
    public class VNetTests : ProgramTest
    {
        [Fact]
        public void A_Radiolist_Uploaded_From_Options_Lands_On_The_VNet_Only_When_Connected()
        {
            Write("Stations/Radiolists/Empty.rls", "");
            Write("Stations/Radiolists/Rock.rls", Rlist("Alpha", "Beta"));
            Form3 Options = new Form3(Start());
            Options.Show();
            // This main form starts before Settings.ini enables auto-connect, and upload is
            // refused as not connected.
            Options.RadioListBox.SelectedIndex = Options.RadioListBox.Items.IndexOf("Rock");
            Call(Options, "UploadRlistButton_Click", null, null);
            Assert.Equal("You are not connected to the V-Net!", Messages.Last());

            // The port is read from the app's own config, so listener and stub use the port the
            // form dials.
            int VNetPort = Convert.ToInt32(ConfigurationManager.OpenExeConfiguration(typeof(Form1).Assembly.Location).AppSettings.Settings["VNetPort"].Value);
            TcpListener Dropped = new TcpListener(IPAddress.Loopback, VNetPort);
            Dropped.Start();
            File.WriteAllText("Settings/Settings.ini", "[Auto Connect]\nTrue\n");
            Form1 MainForm = Start();
            Assert.True(MainForm.client.Connected);
            // Closing the accepted socket and stopping the listener frees the port for the stub
            // server.
            Dropped.AcceptTcpClient().Close();
            Dropped.Stop();
            new Stubs.VNetServer("VNet").Start(VNetPort);

            Options = new Form3(MainForm);
            Options.Show();
            Options.RadioListBox.SelectedIndex = Options.RadioListBox.Items.IndexOf("Empty");
            Call(Options, "UploadRlistButton_Click", null, null);
            Assert.Equal("You can't upload an empty radiolist!", Messages.Last());

            Options.RadioListBox.SelectedIndex = Options.RadioListBox.Items.IndexOf("Rock");
            Call(Options, "UploadRlistButton_Click", null, null);
            // The file may appear only after the handler returns, so the test polls for it.
            Wait_For(() => File.Exists("VNet/Rock.rls"));
            // The stored file keeps the list's lines with each \n turned into \r\n.
            Assert.Equal(Rlist("Alpha", "Beta").Replace("\n", "\r\n"), File.ReadAllText("VNet/Rock.rls"));
            Options.Close();
        }
    }
}
