using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace V_Radio_II.Tests
{
    // Each test runs in a fresh working folder, as the program does from its output folder.
    public abstract class ProgramTest : IDisposable
    {
        private readonly string OldFolder = Environment.CurrentDirectory;
        protected readonly string Folder;
        protected readonly int Port;
        protected readonly List<string> Messages = new List<string>();
        private readonly List<Form> Forms = new List<Form>();
        private System.Windows.Forms.Timer Dismisser;

        protected ProgramTest()
        {
            Folder = Path.Combine(Path.GetTempPath(), "vradio-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Environment.CurrentDirectory = Folder;
            // Only Enable Statistics is True, so tests start with statistics on and every other
            // option off.
            Write("Settings/Settings.ini", "[Select on Startup]\nFalse\n[Enable Statistics]\nTrue\n[Track Stats on Mute]\nFalse\n[Auto Rate Stats]\nFalse\n[Auto Connect]\nFalse\n[Show when Minimized]\nFalse\n");
            Dismiss_Messages(DialogResult.Yes);
            // Port 0 lets the system choose a free port, and Start returns the one bound; the
            // server's folder is Served, where Rlist writes each station's stream.
            Port = new Stubs.HttpFileServer(Path.Combine(Folder, "Served")).Start(0);
        }

        protected static void Write(string FilePath, string Text)
        {
            // GetFullPath gives a bare name such as "List.rls" a non-empty directory, so
            // CreateDirectory has a folder to create.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, Text);
        }

        // A .rls text of these stations, each with a stream that the stand-in HTTP server serves.
        protected string Rlist(params string[] Names)
        {
            string Text = "[stations]\n";
            foreach (string Name in Names)
            {
                Write("Served/" + Name + ".mp3", "sound of " + Name);
                Text += Name + ",http://127.0.0.1:" + Port + "/" + Name + ".mp3,http://" + Name + ".example\n";
            }
            return Text + "[end]\n";
        }

        protected Form1 Start()
        {
            Form1 MainForm = new Form1();
            MainForm.StatsTimer.Stop(); // tests tick it themselves
            MainForm.Show();
            Forms.Add(MainForm);
            // DoEvents runs the messages queued by Show before the test looks at the window.
            Application.DoEvents();
            return MainForm;
        }

        // Every MessageBox shown is recorded and answered with Answer, as a user would click it.
        protected void Dismiss_Messages(DialogResult Answer)
        {
            // Only one dismisser runs; a new call replaces the earlier timer and its answer.
            if (Dismisser != null)
            {
                Dismisser.Dispose();
            }
            Dismisser = new System.Windows.Forms.Timer();
            Dismisser.Interval = 50;
            // The timer ticks on the UI thread, also while a modal message box runs its own
            // message loop, so it can answer boxes that block the test.
            Dismisser.Tick += delegate
            {
                // Iterates over a copy, since answering a box closes it and can change
                // Application.OpenForms; MessageBoxForm and msgbox_text are private names in the
                // WinForms implementation the tests run on.
                foreach (Form Open in new List<Form>(Application.OpenForms.Cast()))
                {
                    if (Open.GetType().Name == "MessageBoxForm" && Open.Visible)
                    {
                        Messages.Add((string)Open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Open));
                        Open.DialogResult = Answer;
                    }
                }
            };
            Dismisser.Start();
        }

        protected static void Wait_For(Func<bool> Condition)
        {
            // Fails after 20 seconds; each 20 ms round runs DoEvents, so timer ticks and other
            // UI-thread callbacks the condition waits on can happen.
            DateTime Limit = DateTime.Now.AddSeconds(20);
            while (!Condition())
            {
                Assert.True(DateTime.Now < Limit, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        // Clicks an item of a context menu opened on Source, as a right click on Source does.
        protected static void Click_Menu(ContextMenuStrip Menu, Control Source, int Item)
        {
            typeof(ContextMenuStrip).GetField("source_control", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Menu, Source);
            Menu.Items[Item].PerformClick();
        }

        protected static object Call(object Target, string Method, params object[] Args)
        {
            // Args are the method's own parameters, so Call(x, "Y_Click", null, null) passes a
            // null sender and null event arguments.
            return Target.GetType().InvokeMember(Method, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Target, Args);
        }

        protected static T Field<T>(object Target, string Name)
        {
            // GetField returns null for an unknown name, so a misspelt field ends in a
            // NullReferenceException here.
            return (T)Target.GetType().GetField(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Target);
        }

        public void Dispose()
        {
            foreach (Form Open in Forms)
            {
                Open.Close();
            }
            Application.DoEvents();
            Dismisser.Dispose();
            // The working folder is restored before the delete, since a folder in use as the
            // current directory may not be deletable.
            Environment.CurrentDirectory = OldFolder;
            // A file still held open leaves the folder behind instead of failing the test.
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    static class FormsExtensions
    {
        /// <summary>
        /// FormCollection is not generic; this yields each open form typed as Form, so the
        /// dismisser can copy them into a List&lt;Form&gt;.
        /// </summary>
        public static IEnumerable<Form> Cast(this FormCollection Forms)
        {
            foreach (Form Open in Forms)
            {
                yield return Open;
            }
        }
    }
}
