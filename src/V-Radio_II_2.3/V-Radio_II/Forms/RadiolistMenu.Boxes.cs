/*
 * Radiolist pane: loads every *.rls file in Stations/Radiolists/ into Rlist, sorted by name
 * ignoring case. It shows ShowingN of them at a time in picture boxes, with a scroll bar drawn
 * from BBar as the track and SBar as the thumb. FirstIndexDisplayed is the list shown in the top
 * box and SelectedIndex the chosen list, -1 when none; each scroll or reload clamps the first
 * index and redraws through Update_Interface. Choosing a list hands it to the main form's slider
 * and, when its image folder is empty, starts ImageDownloader in the background. StateMutex guards
 * the download state read for the box captions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace V_Radio_II
{
    partial class Form1
    {
        public partial class RadiolistMenu : PaneMenu
        {
            /// <summary>
            /// Load_Rlists builds a new array and then swaps it in.
            /// </summary>
            public Radiolist[] Rlist;
            public PictureBox[] RlistBox;
            /// <summary>
            /// Hover is tracked per box position, not per list, so the flag stays with the box
            /// while the list scrolls.
            /// </summary>
            private bool[] is_Mouse_Over;
            public int ShowingN;
            public int FirstIndexDisplayed;
            public int SelectedIndex;
            /// <summary>
            /// Held while a list's is_Downloading and Remaining_Images are read, so a caption sees
            /// the two together.
            /// </summary>
            public Mutex StateMutex;
            public BackgroundWorker ImageDownloader;

            public class StateArgs
            {
                public int ImageID;
                public Radiolist Rlist;
            }

            /// <summary>
            /// Boxes stack 36 pixels apart from top 32, so with five boxes the last spans 176..208.
            /// The scroll bar covers 32..208, three pixels right of the boxes.
            /// </summary>
            public RadiolistMenu(Form1 mform, int showingN = 5)
            {
                MainForm = mform;
                ShowingN = showingN;
                FirstIndexDisplayed = 0;
                SelectedIndex = -1;
                StateMutex = new Mutex();
                Rlist = new Radiolist[0];

                ImageDownloader = new BackgroundWorker();
                ImageDownloader.WorkerReportsProgress = true;
                ImageDownloader.DoWork += new DoWorkEventHandler(ImageDownloader_DoWork);
                ImageDownloader.ProgressChanged += new ProgressChangedEventHandler(ImageDownloader_ProgressChanged);
                ImageDownloader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ImageDownloader_RunWorkerCompleted);

                RlistBox = new PictureBox[ShowingN];
                is_Mouse_Over = new bool[ShowingN];

                for (int i = 0; i < ShowingN; i++)
                {
                    RlistBox[i] = new PictureBox();
                    RlistBox[i].Size = new Size(180, 32);
                    RlistBox[i].Left = XLoc;
                    RlistBox[i].Top = 32 + i * (RlistBox[i].Height + 4);
                    RlistBox[i].MouseClick += new MouseEventHandler(RlistBox_MouseClick);
                    RlistBox[i].MouseEnter += new EventHandler(RlistBox_MouseEnter);
                    RlistBox[i].MouseLeave += new EventHandler(RlistBox_MouseLeave);
                }

                MainForm.Controls.AddRange(RlistBox);

                Create_Scroll_Bar(RlistBox[0].Top, RlistBox[ShowingN - 1].Bottom - RlistBox[0].Top, RlistBox[0].Right + 3);

                // Loading runs before Hide_Pane, so the pane starts filled but hidden until it is
                // shown.
                Load_Rlists();
                Hide_Pane();
            }

            public void Load_Rlists()
            {
                string MyFolder = "Stations/Radiolists/";

                if (!Directory.Exists(MyFolder))
                {
                    Directory.CreateDirectory(MyFolder);
                }

                // The selection is remembered by name and looked up again after the reload, since
                // the files may now sort to different positions.
                string Selected = SelectedIndex >= 0 && SelectedIndex < Rlist.Length ? Rlist[SelectedIndex].Name : null;
                string[] Files = Directory.GetFiles(MyFolder, "*.rls");
                Array.Sort(Files, StringComparer.OrdinalIgnoreCase);

                Radiolist[] NewRlist = new Radiolist[Files.Length];
                for (int i = 0; i < Files.Length; i++)
                {
                    NewRlist[i] = new Radiolist(Path.GetFileNameWithoutExtension(Files[i]), Files[i], 50);
                    NewRlist[i].Load_Stations(Files[i]);
                }
                Rlist = NewRlist;

                SelectedIndex = Get_Rlist_Index(Selected);
                // Slider is still null when this first runs from the main form's constructor.
                if (MainForm.Slider != null)
                {
                    MainForm.Slider.Load_Radiolist(SelectedIndex >= 0 ? Rlist[SelectedIndex] : null);
                }
                // Keeps the window full: with 7 lists and 5 boxes the first shown is at most 2,
                // and with 5 or fewer lists it is 0.
                FirstIndexDisplayed = Math.Max(0, Math.Min(FirstIndexDisplayed, Rlist.Length - ShowingN));
                // Step 0 moves nothing but places the thumb and redraws.
                Scroll_List(0);
            }

            public override void Update_Interface()
            {
                for (int i = 0; i < ShowingN; i++)
                {
                    Update_Interface(i);
                }

                Image TempImage = new Bitmap(BBar_Size.Width, BBar_Size.Height);
                Graphics MyGraphics = Graphics.FromImage(TempImage);
                MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(BBar_is_Mouse_Over ? 150 : 120, 90, 95, 140)), 0, 0, TempImage.Width, TempImage.Height);
                MyGraphics.DrawRectangle(new Pen(Color.FromArgb(255, 210, 210, 210)), 0, 0, TempImage.Width - 1, TempImage.Height - 1);
                MyGraphics.Dispose();
                Set_Image(BBar, TempImage);

                // Thumb height is the track's inner height times the visible share: 10 lists with
                // 5 boxes give half, and 5 or fewer lists give the full height.
                TempImage = new Bitmap(BBar_Size.Width - 2, (BBar.Height - 2) * ShowingN / Math.Max(Rlist.Length, ShowingN));
                MyGraphics = Graphics.FromImage(TempImage);
                MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(SBar_is_Mouse_Over ? 230 : 200, Color.Silver)), 0, 0, TempImage.Width, TempImage.Height);
                MyGraphics.DrawRectangle(new Pen(Color.FromArgb(100, 80, 70, 110)), 0, 0, TempImage.Width - 1, TempImage.Height - 1);
                MyGraphics.Dispose();
                Set_Image(SBar, TempImage);

                // Keeps the thumb drawn above the track it overlaps.
                SBar.BringToFront();
            }

            public void Update_Interface(int Position)
            {
                // Boxes past the end of the list are drawn blank; only the top box says "No
                // radiolists!", and only when none are loaded.
                int Index = FirstIndexDisplayed + Position;
                Image TempImage = new Bitmap(RlistBox[Position].Width, RlistBox[Position].Height);
                Graphics MyGraphics = Graphics.FromImage(TempImage);

                if (Index < Rlist.Length)
                {
                    // Hover raises the fill alpha from 96 to 160; the selected list is blue and
                    // the others brown.
                    int opacity = is_Mouse_Over[Position] ? 160 : 96;
                    Color Back = Index == SelectedIndex ? Color.RoyalBlue : Color.SaddleBrown;
                    MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(opacity, Back)), 0, 0, TempImage.Width, TempImage.Height);

                    StateMutex.WaitOne();
                    string Text = Rlist[Index].StationsCount + " stations";
                    if (Rlist[Index].is_Downloading)
                    {
                        Text = "Downloading: " + Rlist[Index].Remaining_Images + " images left";
                    }
                    // The mutex is released before the text is drawn, so it is held only for the
                    // reads.
                    StateMutex.ReleaseMutex();

                    MyGraphics.DrawString(Rlist[Index].Name, new Font("Verdana", 12, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.White, 4, 2);
                    MyGraphics.DrawString(Text, new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Pixel), Brushes.Yellow, 5, 17);
                }
                else if (Position == 0)
                {
                    MyGraphics.DrawString("No radiolists!", new Font("Verdana", 12, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.IndianRed, 40, 8);
                }

                MyGraphics.Dispose();
                Set_Image(RlistBox[Position], TempImage);
            }

            public void Choose_Radiolist(int Index, bool Download)
            {
                // Out-of-range indexes are ignored; otherwise the list becomes selected and is
                // loaded into the slider.
                if (Index < 0 || Index >= Rlist.Length)
                {
                    return;
                }

                SelectedIndex = Index;
                Update_Interface();

                string ImageFolder = "Stations/Images/" + Rlist[Index].Name + "/";
                // Images are fetched only when the folder is missing or holds no .png. If a
                // download is already running, this request starts none.
                if (Download && (!Directory.Exists(ImageFolder) || Directory.GetFiles(ImageFolder, "*.png").Length == 0))
                {
                    Directory.CreateDirectory(ImageFolder);
                    if (!ImageDownloader.IsBusy)
                    {
                        // The radiolist is passed as the worker's argument.
                        ImageDownloader.RunWorkerAsync(Rlist[Index]);
                    }
                }

                MainForm.Slider.Load_Radiolist(Rlist[Index]);
            }

            public override void Hide_Pane()
            {
                for (int i = 0; i < ShowingN; i++)
                {
                    RlistBox[i].Visible = false;
                }

                BBar.Visible = false;
                SBar.Visible = false;
            }

            public override void Show_Pane()
            {
                for (int i = 0; i < ShowingN; i++)
                {
                    RlistBox[i].Visible = true;
                }

                BBar.Visible = true;
                SBar.Visible = true;
            }

            public override void BBar_MouseClick(object sender, MouseEventArgs e)
            {
                // Only left clicks act, and not when every list already fits.
                if (e.Button != MouseButtons.Left || Rlist.Length <= ShowingN)
                {
                    return;
                }

                // e.Y is relative to the track: a click above the thumb scrolls one list back, and
                // a click below it scrolls one forward.
                if (e.Y < SBar.Top - BBar.Top)
                {
                    Scroll_List(1);
                }
                else if (e.Y > SBar.Top - BBar.Top + SBar.Height)
                {
                    Scroll_List(-1);
                }
            }

            public override void Scroll_List(int Step)
            {
                // Step is subtracted, so 1 moves toward the start and -1 toward the end, clamped
                // to 0..Length - ShowingN.
                FirstIndexDisplayed = Math.Max(0, Math.Min(FirstIndexDisplayed - Step, Rlist.Length - ShowingN));
                // The thumb offset is proportional: an inner height of 174 with 10 lists and the
                // first shown at 5 puts it 1 + 87 pixels below the track top.
                SBar.Top = BBar.Top + 1 + (BBar.Height - 2) * FirstIndexDisplayed / Math.Max(Rlist.Length, 1);
                Update_Interface();
            }

            private void RlistBox_MouseClick(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Box position plus the scroll offset gives the list index; a blank box past
                    // the end yields an index that Choose_Radiolist ignores.
                    Choose_Radiolist(FirstIndexDisplayed + Array.IndexOf(RlistBox, sender), true);
                }
            }

            private void RlistBox_MouseEnter(object sender, EventArgs e)
            {
                is_Mouse_Over[Array.IndexOf(RlistBox, sender)] = true;
                // Only the box under the pointer is redrawn.
                Update_Interface(Array.IndexOf(RlistBox, sender));
            }

            private void RlistBox_MouseLeave(object sender, EventArgs e)
            {
                is_Mouse_Over[Array.IndexOf(RlistBox, sender)] = false;
                Update_Interface(Array.IndexOf(RlistBox, sender));
            }
        }
    }
}
