/*
 * Keeps a newest-first history of the last Memory stations chosen, each with its thumbnail and the
 * time it was chosen, and draws one box per entry down the pane. Add shifts the parallel Stat and
 * ListenTime arrays down one slot, drops the oldest thumbnail and stores the new one under the
 * station's name. Update_Interface then redraws every filled box. Hover handlers flip
 * is_Mouse_Over and redraw, and a left click makes the entry's station active again with its
 * stored image.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace V_Radio_II
{
    partial class Form1
    {
        

        public class HistoryMenu : PaneMenu
        {
            /// <summary>
            /// HistoryBox, ListenTime, is_Mouse_Over and Stat are parallel arrays of length Memory,
            /// with index 0 holding the newest entry.
            /// </summary>
            public PictureBox[] HistoryBox;
            public DateTime[] ListenTime;
            public bool[] is_Mouse_Over;
            public int Memory;
            public int CurEntries;
            public Station[] Stat;
            public ImageList Images;
            public static int XLoc = 470;

            /// <summary>
            /// Memory sets how many entries and boxes exist; the default is 3.
            /// </summary>
            public HistoryMenu(Form1 mform, int memory = 3)
            {
                MainForm = mform;
                Memory = memory;
                CurEntries = 0;

                ListenTime = new DateTime[Memory];
                Stat = new Station[Memory];

                Images = new ImageList();
                Images.ImageSize = new Size(75, 75);
                Images.ColorDepth = ColorDepth.Depth24Bit;

                HistoryBox = new PictureBox[Memory];
                is_Mouse_Over = new bool[Memory];

                for (int i = 0; i < Memory; i++)
                {
                    Stat[i] = null;
                    is_Mouse_Over[i] = false;
                    HistoryBox[i] = new PictureBox();

                    HistoryBox[i].Height = 58;
                    HistoryBox[i].Width = 200;
                    HistoryBox[i].SizeMode = PictureBoxSizeMode.AutoSize;
                    HistoryBox[i].Left = XLoc;
                    // Boxes are 58 px tall with a 3 px gap: box 0 at Top 32, box 1 at 93, box 2 at
                    // 154.
                    HistoryBox[i].Top = 32 + i * (HistoryBox[i].Height + 3);
                    HistoryBox[i].MouseClick += new MouseEventHandler(HistoryBox_MouseClick);
                    HistoryBox[i].MouseEnter += new EventHandler(HistoryBox_MouseEnter);
                    HistoryBox[i].MouseLeave += new EventHandler(HistoryBox_MouseLeave);

                    MainForm.Controls.Add(HistoryBox[i]);
                }

                Update_Interface();
                Hide_Pane();
            }

            /// <summary>
            /// Nothing is stored when the station equals the newest entry, but the boxes are still
            /// redrawn.
            /// </summary>
            public void Add(Station Stat2Add, Image Image2Add, DateTime TimeClicked)
            {
                if (!is_Last_Played(Stat2Add))
                {
                    // The oldest slot is about to be overwritten, so its thumbnail key is dropped
                    // first.
                    if (Stat[Memory - 1] != null && Images.Images.ContainsKey(Stat[Memory - 1].Name))
                    {
                        Images.Images.RemoveByKey(Stat[Memory - 1].Name);
                    }

                    // Walks from the end so each entry moves down before its slot is overwritten.
                    for (int i = Memory - 1; i > 0; i--)
                    {
                        Stat[i] = Stat[i - 1];
                        ListenTime[i] = ListenTime[i - 1];
                    }

                    Stat[0] = Stat2Add;
                    ListenTime[0] = TimeClicked;

                    // Stored under the station name, which Update_Interface and the click handler
                    // use for lookups.
                    Images.Images.Add(Stat2Add.Name, Image2Add);
                }
                Update_Interface();
            }

            public override void Update_Interface()
            {
                Image TempImage;
                Graphics MyGraphics;
                Font MyFont;

                // With no entries, only box 0 shows the empty notice; the other boxes keep
                // whatever image they had.
                if (Stat[0] == null)
                {
                    TempImage = new Bitmap(HistoryBox[0].Width, HistoryBox[0].Height);
                    MyGraphics = Graphics.FromImage(TempImage);
                    MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(255, Color.Black)), 0, 0, TempImage.Width, TempImage.Height);
                    MyFont = new Font("Verdana", 12, FontStyle.Bold, GraphicsUnit.Pixel);
                    MyGraphics.DrawString("History is empty!", MyFont, new SolidBrush(Color.FromArgb(255, Color.IndianRed)), 42, TempImage.Height / 2);
                    MyGraphics.Dispose();
                    Set_Image(HistoryBox[0], TempImage);
                    return;
                }

                for (int i = 0; i < Memory; i++)
                {
                    if (Stat[i] != null)
                    {
                        TempImage = new Bitmap(HistoryBox[i].Width, HistoryBox[i].Height);
                        MyGraphics = Graphics.FromImage(TempImage);
                        // Hovered entries get a stronger background: alpha 160 instead of 96.
                        int opacity = 96;
                        if (is_Mouse_Over[i])
                        {
                            opacity = 160;
                        }
                        MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(opacity, Color.SaddleBrown)), 0, 0, TempImage.Width, TempImage.Height);
                        // A white backing sits under the 54 px thumbnail drawn at the same spot.
                        MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(255, Color.White)), 2, 2, 54, 54);
                        MyGraphics.DrawImage(Images.Images[Stat[i].Name], 2, 2, 54, 54);

                        SolidBrush MyBrush = new SolidBrush(Color.FromArgb(255, 255, 255));
                        int FontSize = 15;
                        // The font shrinks 1 px at a time from 15 until the name fits the 142 px
                        // right of the thumbnail; the do loop creates a font before its first
                        // measurement.
                        do
                        {
                            MyFont = new Font("Verdana", FontSize--, FontStyle.Bold, GraphicsUnit.Pixel);
                        } while (MyGraphics.MeasureString(Stat[i].Name, MyFont).Width > TempImage.Width - 58);
                        MyGraphics.DrawString(Stat[i].Name, MyFont, MyBrush, 60, 4);

                        MyBrush = new SolidBrush(Color.FromArgb(255, 255, 0));
                        // The play-time line shrinks from 11 px in the same way, to fit 139 px.
                        string Text = MainForm.Get_PTime(Stat[i].PlayTime, Stat[i].Hits);
                        FontSize = 11;
                        do
                        {
                            MyFont = new Font("Verdana", FontSize--, FontStyle.Regular, GraphicsUnit.Pixel);
                        } while (MyGraphics.MeasureString(Text, MyFont).Width > TempImage.Width - 61);
                        MyGraphics.DrawString(Text, MyFont, MyBrush, 61, 22);

                        MyBrush = new SolidBrush(Color.FromArgb(255, 65, 105, 225));
                        MyFont = new Font("Verdana", 12, FontStyle.Bold, GraphicsUnit.Pixel);
                        MyGraphics.DrawString(Get_Time(ListenTime[i]), MyFont, MyBrush, 61, 37);
                        MyGraphics.Dispose();

                        Set_Image(HistoryBox[i], TempImage);
                    }
                }
            }

            /// <summary>
            /// Formats as "Today @ 09:07", "Yesterday @ 21:30" or, for older dates, day/month such
            /// as "5/3 @ 09:07".
            /// </summary>
            private string Get_Time(DateTime StationTime)
            {
                string Date = "";
                if (StationTime.Date == DateTime.Now.Date)
                {
                    Date += "Today @ ";
                }
                else if (StationTime.Date == DateTime.Now.Date.AddDays(-1))
                {
                    Date += "Yesterday @ ";
                }
                else
                {
                    // Day and month are not zero-padded.
                    Date += StationTime.Day + "/" + StationTime.Month + " @ ";
                }

                // Hour and minute are padded by hand to two digits.
                if (StationTime.Hour < 10)
                {
                    Date += "0";
                }
                Date += StationTime.Hour + ":";

                if (StationTime.Minute < 10)
                {
                    Date += "0";
                }
                Date += StationTime.Minute;

                return Date;
            }

            public override void Hide_Pane()
            {
                for (int i = 0; i < Memory; i++)
                {
                    HistoryBox[i].Visible = false;
                }
            }

            public override void Show_Pane()
            {
                for (int i = 0; i < Memory; i++)
                {
                    HistoryBox[i].Visible = true;
                }
            }

            /// <summary>
            /// Any hover change redraws every box.
            /// </summary>
            public void HistoryBox_MouseEnter(object sender, EventArgs e)
            {
                int Index = Get_HisBoxI(sender);
                is_Mouse_Over[Index] = true;
                Update_Interface();
            }

            public void HistoryBox_MouseLeave(object sender, EventArgs e)
            {
                int Index = Get_HisBoxI(sender);
                is_Mouse_Over[Index] = false;
                Update_Interface();
            }

            public void HistoryBox_MouseClick(object sender, MouseEventArgs e)
            {
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }

                int Index = Get_HisBoxI(sender);
                // Clicks on boxes without an entry do nothing.
                if (Stat[Index] != null)
                {
                    MainForm.Set_Active_Station(Stat[Index], Images.Images[Stat[Index].Name]);
                }
            }

            public int Get_HisBoxI(Object hisbox)
            {
                for (int i = 0; i < Memory; i++)
                {
                    if ((PictureBox)hisbox == HistoryBox[i])
                    {
                        return i;
                    }
                }
                // Returns -1 when sender is not one of the boxes.
                return -1; // Error
            }

            /// <summary>
            /// Compares only with the newest entry, passing false to is_Same_Station, so a station
            /// played earlier but not last is added again.
            /// </summary>
            public bool is_Last_Played(Station Stat2Compare)
            {
                if (MainForm.is_Same_Station(Stat[0], Stat2Compare, false))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
