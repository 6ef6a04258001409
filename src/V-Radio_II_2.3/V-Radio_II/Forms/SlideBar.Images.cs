/*
 * Shows a sliding window of BoxN station thumbnails from the active Radiolist, starting at list
 * position FirstInList. Load_Radiolist and Slide change the window and then call Update_Images.
 * That method hides boxes past the end of the list and loads each visible image from disk, or
 * generates one when no file exists. Hover handlers grow one box from Small to Big around its
 * centre and show station info. The per-box is_Mouse_Over flags keep a box from being grown or
 * shrunk twice.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace V_Radio_II
{
    partial class Form1
    {
        public partial class SlideBar
        {
            public Radiolist ActiveRlist;

            public void Load_Radiolist(Radiolist Rlist)
            {
                ActiveRlist = Rlist;
                // A new list always starts from its first station.
                FirstInList = 0;
                Update_Images();
            }

            public void Update_Images()
            {
                for (int i = 0; i < BoxN; i++)
                {
                    int Index = FirstInList + i;
                    StationImage[i].SizeMode = PictureBoxSizeMode.StretchImage;
                    // A null list hides every box. With 3 stations and BoxN 5, boxes 3 and 4 are
                    // hidden.
                    StationImage[i].Visible = ActiveRlist != null && Index < ActiveRlist.StationsCount;
                    if (StationImage[i].Visible)
                    {
                        StationImage[i].Image = Get_Station_Image(Index);
                    }
                }
            }

            public Image Get_Station_Image(int Index)
            {
                // The path is relative to the working directory and is built from the list name
                // and the station name.
                string ImagePath = "Stations/Images/" + ActiveRlist.Name + "/" + ActiveRlist.Station_List[Index].Name + ".png";
                if (File.Exists(ImagePath))
                {
                    return Load_Image(ImagePath);
                }
                // The fallback image is generated at the Big size and is then stretched into
                // whichever size the box currently has.
                return MainForm.Make_Station_Image(Big, ActiveRlist.Station_List[Index].Name);
            }

            public void Slide(int Step)
            {
                if (ActiveRlist == null)
                {
                    return;
                }
                // The start is clamped so the window never runs past the end. For example, 20
                // stations, BoxN 5, start 14 and Step 3 give min(17, 15) = 15. With fewer stations
                // than boxes, the negative upper bound is raised to 0.
                FirstInList = Math.Max(0, Math.Min(FirstInList + Step, ActiveRlist.StationsCount - BoxN));
                Update_Images();
            }

            private void StationImage_MouseEnter(object sender, EventArgs e)
            {
                int i = Array.IndexOf(StationImage, sender);
                if (is_Mouse_Over[i])
                {
                    return;
                }
                // Any other enlarged box is shrunk first, so only one is big at a time. The null
                // event args are never read.
                for (int j = 0; j < BoxN; j++)
                {
                    StationImage_MouseLeave(StationImage[j], null);
                }
                is_Mouse_Over[i] = true;
                // The box moves left and up by half the size difference so it grows around its
                // centre. For example, Small 80 and Big 100 shift it by 10. The leave handler adds
                // back the same integer half, so the box returns exactly to its position.
                StationImage[i].Bounds = new Rectangle(StationImage[i].Left - (Big.Width - Small.Width) / 2, StationImage[i].Top - (Big.Height - Small.Height) / 2, Big.Width, Big.Height);
                StationImage[i].BringToFront();
                // The label is 1-based, so the first box at start 0 shows "1/20".
                MainForm.Set_Info((FirstInList + i + 1) + "/" + ActiveRlist.StationsCount, InfoStyle.ListenTo, ActiveRlist.Station_List[FirstInList + i]);
            }

            private void StationImage_MouseLeave(object sender, EventArgs e)
            {
                int i = Array.IndexOf(StationImage, sender);
                if (!is_Mouse_Over[i])
                {
                    return;
                }
                is_Mouse_Over[i] = false;
                StationImage[i].Bounds = new Rectangle(StationImage[i].Left + (Big.Width - Small.Width) / 2, StationImage[i].Top + (Big.Height - Small.Height) / 2, Small.Width, Small.Height);
                MainForm.Remove_Info();
            }

            private void StationImage_MouseClick(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    int i = Array.IndexOf(StationImage, sender);
                    // The box index is turned into a list index by adding FirstInList.
                    MainForm.Choose_Station(FirstInList + i, ActiveRlist.Station_List[FirstInList + i].Name, false);
                }
            }
        }
    }
}
