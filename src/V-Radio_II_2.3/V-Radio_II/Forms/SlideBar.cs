/*
 * Builds the row of station thumbnails that sits between the SlidePrevious and SlideNext controls
 * on the main form. The constructor sets the small and big sizes and the start indices, then
 * Create_StationImages creates BoxN hidden picture boxes of the small size. The boxes share one
 * context menu and the hover and click handlers, and are added to the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace V_Radio_II
{
    partial class Form1
    {
        public partial class SlideBar
        {
            Form1 MainForm;
            public int BoxN;
            public PictureBox[] StationImage;
            public bool[] is_Mouse_Over;
            public Random Rnd;
            private Size Small;
            private Size Big;
            public int FirstInList;
            public int FirstBox;

            public SlideBar(Form1 mForm, int boxN = 5)
            {
                MainForm = mForm;
                BoxN = boxN;
                Small = new Size(62, 62);
                Big = new Size(93, 93);
                FirstInList = 0;
                FirstBox = 0;
                // Seeded from the current millisecond, so the sequence differs between runs.
                Rnd = new Random(DateTime.Now.Millisecond);

                Create_StationImages();
            }

            private void Create_StationImages()
            {
                is_Mouse_Over = new bool[BoxN];
                StationImage = new PictureBox[BoxN];

                // Horizontal reference at which box 2 is placed.
                int Mid = (MainForm.SlideNext.Left + MainForm.SlidePrevious.Left - MainForm.SlidePrevious.Width) / 2;

                for (int i = 0; i < BoxN; i++)
                {
                    is_Mouse_Over[i] = false;
                    StationImage[i] = new PictureBox();

                    StationImage[i].Size = Small;
                    // Centred vertically on SlidePrevious: a 62 px box beside an 80 px tall button
                    // sits 9 px below the button's top.
                    StationImage[i].Top = MainForm.SlidePrevious.Top + (MainForm.SlidePrevious.Height - StationImage[i].Height) / 2;
                    // Boxes step 66 px (62 plus a 4 px gap) from Mid: box 0 at Mid - 132, box 2 at
                    // Mid, box 4 at Mid + 132.
                    StationImage[i].Left = Mid + (i - 2) * 4 + (i - 2) * StationImage[i].Width;
                    StationImage[i].ContextMenuStrip = MainForm.StationImageMenu;
                    StationImage[i].MouseEnter += new EventHandler(StationImage_MouseEnter);
                    StationImage[i].MouseLeave += new EventHandler(StationImage_MouseLeave);
                    StationImage[i].MouseClick += new MouseEventHandler(StationImage_MouseClick);
                    // Starts hidden until something shows it.
                    StationImage[i].Visible = false;
                }

                MainForm.Controls.AddRange(StationImage);
            }
        }
    }
}
