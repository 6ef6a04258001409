/*
 * Runs the favorites pane: a grid of picture boxes, three per row, over a fixed-capacity
 * Radiolist. The list is saved to and loaded from Stations/Favorites/Favorites.rls, with one PNG
 * per station under Stations/Favorites/Images. Add_Favorite, Remove_Favorite and Load_Favorites
 * change the list and its name-keyed ImageList, then Save_Favorites or Update_Interface repaints
 * the boxes, the scroll bar and the tray submenu. curPosition is the list index shown in box 0;
 * Scroll_List, the bar handlers and the add/remove paths move it in steps of 3, and
 * Paint_FavoriteBox maps box i to entry i + curPosition.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace V_Radio_II
{
    partial class Form1
    {


        public class FavoritesMenu : PaneMenu
        {
            /// <summary>
            /// Thumbnails keyed by station name; Paint_FavoriteBox and the remove paths look
            /// entries up by that name, so each listed favorite needs a matching key here.
            /// </summary>
            public ImageList Images;
            public PictureBox[] FavoriteBox;
            public int FavBoxN;
            /// <summary>
            /// List index of the station drawn in box 0; every assignment sets it to a multiple of
            /// 3, so each grid row starts on a list row.
            /// </summary>
            public int curPosition;
            /// <summary>
            /// Holds at most 50 favorites; Add_Favorite reports the list as full once no null slot
            /// is left.
            /// </summary>
            public Radiolist Favorite;
            /// <summary>
            /// Hover flag per box, read by Paint_FavoriteBox to choose the border and the info
            /// text.
            /// </summary>
            private bool[] is_Mouse_Over;
            /// <summary>
            /// Left edge of the grid in form pixels, shared by all instances.
            /// </summary>
            public static int XLoc = 470;

            /// <summary>
            /// favboxN must be at least 3, since the scroll bar is placed from FavoriteBox[2]; the
            /// default of 9 gives a 3 by 3 grid.
            /// </summary>
            public FavoritesMenu(Form1 mform, int favboxN = 9)
            {
                MainForm = mform;
                FavBoxN = favboxN;

                Images = new ImageList();
                Mouse_Down = false;

                Images.ImageSize = new Size(125, 125);
                Images.ColorDepth = ColorDepth.Depth24Bit;

                Favorite = new Radiolist("Favorites", "", 50);

                FavoriteBox = new PictureBox[FavBoxN];
                is_Mouse_Over = new bool[FavBoxN];

                for (int i = 0; i < FavBoxN; i++)
                {
                    is_Mouse_Over[i] = false;
                    FavoriteBox[i] = new PictureBox();

                    FavoriteBox[i].Height = 58;
                    FavoriteBox[i].Width = 58;
                    FavoriteBox[i].SizeMode = PictureBoxSizeMode.StretchImage;
                    // Boxes are 58 px with a 4 px gap, so box i sits in column i % 3 and row i /
                    // 3; box 4 lands at Left 532, Top 94.
                    FavoriteBox[i].Left = XLoc + (FavoriteBox[i].Width + 4) * (i % 3);
                    FavoriteBox[i].Top = 32 + (FavoriteBox[i].Height + 4) * (i / 3);
                    FavoriteBox[i].MouseClick += new MouseEventHandler(FavoritesBox_MouseClick);
                    FavoriteBox[i].MouseEnter += new EventHandler(FavoritesBox_MouseEnter);
                    FavoriteBox[i].MouseLeave += new EventHandler(FavoritesBox_MouseLeave);
                }

                // The boxes go straight onto the main form, so Hide_Pane and Show_Pane toggle them
                // one by one.
                MainForm.Controls.AddRange(FavoriteBox);

                curPosition = 0;

                // Passes a track top at the first box, a height reaching the last box's bottom and
                // an x 3 px right of the third column: 32, 182 and 655 for 9 boxes.
                Create_Scroll_Bar(FavoriteBox[0].Top, FavoriteBox[favboxN - 1].Bottom - FavoriteBox[0].Top, FavoriteBox[2].Right + 3);

                Image TempImage = new Bitmap(58, 58);
                Graphics MyGraphics = Graphics.FromImage(TempImage);

                for (int i = 0; i < 58; i++)
                {
                    for (int j = 0; j < 58; j++)
                    {
                        // Alpha grows with distance from the centre (29,29): 6 per pixel beyond
                        // radius 5, truncated. A corner pixel at about 41.0 gets 36 * 6 = 216,
                        // which stays within 255.
                        MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(6 * (int)Math.Max(Math.Sqrt(Math.Pow(i - 29, 2) + Math.Pow(j - 29, 2)) - 5, 0), 180, 40, 50)),
                            i, j, 1, 1);
                    }
                }
                // A white 50 px square covers the inside, leaving a 4 px glowing border;
                // Paint_FavoriteBox draws the station image over this square.
                MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(255, Color.White)), 4, 4, 50, 50);
                // Both border bitmaps are stored by key on the main form and copied on each paint,
                // so they must exist before Load_Favorites triggers the first repaint.
                MainForm.FavoriteBorders.Images.Add("Selected", TempImage);

                TempImage = new Bitmap(58, 58);
                MyGraphics = Graphics.FromImage(TempImage);

                for (int i = 0; i < 58; i++)
                {
                    for (int j = 0; j < 58; j++)
                    {
                        // Same glow in another colour with a step of 7; a corner pixel gets 36 * 7
                        // = 252.
                        MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(7 * (int)Math.Max(Math.Sqrt(Math.Pow(i - 29, 2) + Math.Pow(j - 29, 2)) - 5, 0), 30, 30, 80)),
                            i, j, 1, 1);
                    }
                }
                MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(255, Color.White)), 4, 4, 50, 50);
                MainForm.FavoriteBorders.Images.Add("NotSelected", TempImage);

                // Loading paints the boxes; the pane then starts hidden until Show_Pane.
                Load_Favorites();
                Hide_Pane();
            }

            public override void Hide_Pane()
            {
                for (int i = 0; i < FavBoxN; i++)
                {
                    FavoriteBox[i].Visible = false;
                }

                BBar.Visible = false;
                SBar.Visible = false;
            }

            public override void Show_Pane()
            {
                for (int i = 0; i < FavBoxN; i++)
                {
                    FavoriteBox[i].Visible = true;
                }

                BBar.Visible = true;
                SBar.Visible = true;
            }

            public void Load_Favorites()
            {
                // Relative path, resolved against the process's current directory.
                string MyFolder = "Stations/Favorites/";

                if (!Directory.Exists(MyFolder))
                {
                    Directory.CreateDirectory(MyFolder);
                }

                // Load_Stations empties the list first, so a missing file leaves zero favorites.
                Favorite.Load_Stations(MyFolder + "Favorites.rls");

                // Clearing before the loop keeps exactly the thumbnails of the current favorites
                // and drops keys of stations no longer listed.
                Images.Images.Clear();

                // Open the favorites and images.
                for (int i = 0; i < Favorite.StationsCount; i++)
                {
                    // A saved PNG named after the station is used when present; otherwise a 125 px
                    // image is generated from the name, so every listed station gets a key.
                    if (Favorite.Station_List[i] != null && File.Exists(MyFolder + "Images/" + Favorite.Station_List[i].Name + ".png"))
                    {
                        Images.Images.Add(Favorite.Station_List[i].Name, Load_Image(MyFolder + "Images/" + Favorite.Station_List[i].Name + ".png"));
                    }
                    else if (Favorite.Station_List[i] != null)
                    {
                        Images.Images.Add(Favorite.Station_List[i].Name, MainForm.Make_Station_Image(Images.ImageSize, Favorite.Station_List[i].Name));
                    }
                }

                // The tray submenu and the grid are rebuilt only after the list is final.
                Update_TrayList();
                Update_Interface();
            }

            /// <summary>
            /// Returns true only when a favorite is appended or updated; each refusal shows a
            /// message and returns false.
            /// </summary>
            public bool Add_Favorite(Station NewFavorite, Image StationImage)
            {
                // Station names become file names, so a name whose path resolves outside the
                // images folder is refused before anything changes.
                if (!Is_Inside_Folder("Stations/Favorites/Images/", "Stations/Favorites/Images/" + NewFavorite.Name + ".png"))
                {
                    MessageBox.Show(NewFavorite.Name + " cannot be added to Favorites!", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Remove_Favorite keeps filled entries packed at the front, so the first null slot
                // is index StationsCount and every existing favorite is compared before it.
                for (int i = 0; i < Favorite.Station_List.Length; i++)
                {
                    if (Favorite.Station_List[i] == null)
                    {
                        Favorite.Station_List[i] = new Station(NewFavorite);
                        Favorite.StationsCount++;

                        string FavoritesFolder = "Stations/Favorites/Images/";
                        if (!Directory.Exists(FavoritesFolder))
                        {
                            Directory.CreateDirectory(FavoritesFolder);
                        }

                        // Any stale PNG of the same name is removed before the new image is
                        // written and read back into the ImageList.
                        File.Delete(FavoritesFolder + Favorite.Station_List[i].Name + ".png");
                        StationImage.Save(FavoritesFolder + NewFavorite.Name + ".png");

                        Images.Images.Add(Favorite.Station_List[i].Name, Load_Image(FavoritesFolder + Favorite.Station_List[i].Name + ".png"));

                        // Saving also repaints the grid and rebuilds the tray list.
                        Save_Favorites();

                        if (Favorite.StationsCount >= FavBoxN)
                        {
                            // Scrolls so the last row is in view. With 9 boxes and 10 favorites,
                            // (10 - 9 + 2) / 3 * 3 = 3, showing entries 3 to 11, including the new
                            // one at index 9.
                            curPosition = (Favorite.StationsCount - FavBoxN + 2) / 3 * 3;
                            Update_Interface();
                        }
                        // Step 0 only moves the scroll thumb to match curPosition and the list
                        // length.
                        Scroll_List(0);

                        MainForm.Manager.Set_Pane(0);
                        return true;
                    }
                    else if (MainForm.is_Same_Station(NewFavorite, Favorite.Station_List[i], true))
                    {
                        // Reached when the comparison with true matches. If the comparison with
                        // false also matches, the entry counts as a duplicate; otherwise the user
                        // may replace it.
                        if (MainForm.is_Same_Station(NewFavorite, Favorite.Station_List[i], false))
                        {
                            MessageBox.Show(NewFavorite.Name + " is already on Favorites!", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        else
                        {
                            if (DialogResult.Yes == MessageBox.Show(NewFavorite.Name + " is already on Favorites! Do you wish to update it?", "V-Radio", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                            {
                                string FavoritesFolder = "Stations/Favorites/Images/";
                                if (!Directory.Exists(FavoritesFolder))
                                {
                                    Directory.CreateDirectory(FavoritesFolder);
                                }

                                // The old entry's file and image key are removed by the old name
                                // before the entry is replaced; the new name's file is then
                                // written fresh.
                                string OldImage = FavoritesFolder + Favorite.Station_List[i].Name + ".png";
                                if (Is_Inside_Folder(FavoritesFolder, OldImage))
                                {
                                    File.Delete(OldImage);
                                }
                                Images.Images.RemoveByKey(Favorite.Station_List[i].Name);
                                Favorite.Station_List[i] = new Station(NewFavorite);

                                File.Delete(FavoritesFolder + Favorite.Station_List[i].Name + ".png");
                                StationImage.Save(FavoritesFolder + NewFavorite.Name + ".png");

                                Images.Images.Add(Favorite.Station_List[i].Name, Load_Image(FavoritesFolder + Favorite.Station_List[i].Name + ".png"));
                                Save_Favorites();

                                // Scrolls to the row that holds the updated entry; index 7 gives
                                // curPosition 6.
                                curPosition = i / 3 * 3;
                                Update_Interface();
                                Scroll_List(0);

                                MainForm.Manager.Set_Pane(0);
                                return true;
                            }
                            return false;
                        }
                    }
                }

                // Reached only when every slot is filled and none of them matches.
                MessageBox.Show("Favorites are full. Cannot add more stations!", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            /// <summary>
            /// Position is an index into Station_List, not a box number; an empty slot is ignored.
            /// </summary>
            public void Remove_Favorite(int Position)
            {
                if (Favorite.Station_List[Position] == null)
                {
                    return;
                }
                // File errors are swallowed, so the entry is still removed from the list.
                try
                {
                    string ImagePath = "Stations/Favorites/Images/" + Favorite.Station_List[Position].Name + ".png";
                    if (Is_Inside_Folder("Stations/Favorites/Images/", ImagePath))
                    {
                        File.Delete(ImagePath);
                    }
                }
                catch { }
                Images.Images.RemoveByKey(Favorite.Station_List[Position].Name);

                // Shifts later entries left by one slot to keep the filled part packed; the freed
                // last slot is then nulled.
                for (int i = Position; i < Favorite.StationsCount - 1; i++)
                {
                    Favorite.Station_List[i] = Favorite.Station_List[i + 1];
                }
                Favorite.Station_List[Favorite.StationsCount - 1] = null;
                Favorite.StationsCount--;

                Save_Favorites();

                // Pulls the view up one row once it passes the last valid start. With 9 boxes, 12
                // favorites left and curPosition 6, 6 > 12 - 9 + 2 = 5, so curPosition becomes 3.
                if (curPosition != 0 && curPosition > Favorite.StationsCount - FavBoxN + 2)
                {
                    curPosition -= 3;
                    Update_Interface();
                }
                Scroll_List(0);
            }

            public void Save_Favorites()
            {
                // Rewrites the whole file in the [stations] … [end] layout that
                // Radiolist.Load_Stations parses.
                TextWriter tw = new StreamWriter("Stations/Favorites/Favorites.rls");
                tw.WriteLine("[stations]");
                for (int i = 0; i < Favorite.StationsCount; i++)
                {
                    // One name,stream,website line per favorite; Load_Stations keeps only lines
                    // that split into exactly three parts.
                    tw.WriteLine(Favorite.Station_List[i].Name + "," + Favorite.Station_List[i].Stream + "," + Favorite.Station_List[i].Website);
                }
                tw.WriteLine("[end]");
                tw.Flush();
                tw.Close();

                Update_Interface();
                Update_TrayList();
            }

            public override void Update_Interface()
            {
                // Repaints every box before drawing the track and the thumb.
                for (int i = 0; i < FavBoxN; i++)
                {
                    Paint_FavoriteBox(i);
                }

                Image TempImage = new Bitmap(BBar_Size.Width, BBar_Size.Height);
                Graphics MyGraphics = Graphics.FromImage(TempImage);
                // The track is brighter while hovered: alpha 150 instead of 120.
                int opacity = 120;
                if (BBar_is_Mouse_Over)
                {
                    opacity = 150;
                }
                MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(opacity, 90, 95, 140)), 0, 0, TempImage.Width, TempImage.Height);
                MyGraphics.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(255, 210, 210, 210))), 0, 0, TempImage.Width - 1, TempImage.Height - 1);
                MyGraphics.Dispose();
                Set_Image(BBar, TempImage);

                // Thumb height is the visible share of rows. With 9 boxes, 14 favorites give (14 +
                // 2) / 3 = 5 rows, so a 182 px track yields 180 * 3 / 5 = 108; with 9 or fewer
                // favorites the thumb fills the track.
                int SBar_Height = (BBar.Height - 2) * (FavBoxN / 3) / Math.Max((Favorite.StationsCount + 2) / 3, FavBoxN / 3);

                TempImage = new Bitmap(BBar_Size.Width - 2, SBar_Height);
                MyGraphics = Graphics.FromImage(TempImage);
                opacity = 200;
                if (SBar_is_Mouse_Over)
                {
                    opacity = 230;
                }
                MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(opacity, Color.Silver)), 0, 0, TempImage.Width, TempImage.Height);
                MyGraphics.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(100, 80, 70, 110))), 0, 0, TempImage.Width - 1, TempImage.Height - 1);
                MyGraphics.Dispose();
                Set_Image(SBar, TempImage);

                // Keeps the thumb above the track, which it overlaps.
                SBar.BringToFront();
            }

            private void Update_TrayList()
            {
                // The submenu is hidden while there are no favorites.
                if (Favorite.StationsCount == 0)
                {
                    MainForm.TrayFavoritesMenu.Visible = false;
                }
                else
                {
                    MainForm.TrayFavoritesMenu.Visible = true;
                }

                // Items are rebuilt in list order, so item i shows favorite i.
                MainForm.TrayFavoritesMenu.DropDownItems.Clear();
                for (int i = 0; i < Favorite.StationsCount; i++)
                {
                    MainForm.TrayFavoritesMenu.DropDownItems.Add(Favorite.Station_List[i].Name);
                    MainForm.TrayFavoritesMenu.DropDownItems[i].Click += new EventHandler(MainForm.TrayFavorite_Click);
                }
            }

            public void Paint_FavoriteBox(int i)
            {
                if (FavoriteBox == null || FavoriteBox[i] == null)
                {
                    return;
                }

                Image TempImage;

                // Starts from a copy of the stored border, so drawing never alters the shared
                // image.
                if (is_Mouse_Over[i])
                {
                    TempImage = new Bitmap(MainForm.FavoriteBorders.Images["Selected"]);
                }
                else
                {
                    TempImage = new Bitmap(MainForm.FavoriteBorders.Images["NotSelected"]);
                }

                Graphics MyGraphics = Graphics.FromImage(TempImage);

                // Box i shows entry i + curPosition; past the array end or on an empty slot, the
                // box stays blank.
                if (i + curPosition < Favorite.Station_List.Length && Favorite.Station_List[i + curPosition] != null)
                {
                    MyGraphics.DrawImage(Images.Images[Favorite.Station_List[i + curPosition].Name], 4, 4, 50, 50);
                    FavoriteBox[i].ContextMenuStrip = MainForm.FavoriteBoxMenu;                    
                }
                else
                {
                    // An empty box offers to add the active station; the Add icon shows only while
                    // the box is hovered and a station is active.
                    if (is_Mouse_Over[i] && MainForm.ActiveStation != null)
                    {
                        MyGraphics.DrawImage(MainForm.FavoriteBorders.Images["Add"], 12, 12, 34, 34);
                    }
                    FavoriteBox[i].ContextMenuStrip = null;
                }

                MyGraphics.Dispose();
                Set_Image(FavoriteBox[i], TempImage);

                if (is_Mouse_Over[i])
                {
                    if(i + curPosition < Favorite.Station_List.Length && Favorite.Station_List[i + curPosition] != null)
                    {
                        // The info line shows a 1-based position: box 2 with curPosition 3 reads
                        // "6/" followed by the count.
                        MainForm.Set_Info((i + curPosition + 1) + "/" + Favorite.StationsCount, InfoStyle.ListenTo, 
                            Favorite.Station_List[i + curPosition]);
                    }
                    else if(MainForm.ActiveStation != null)
                    {
                        MainForm.Set_Info("Add to Favorites:", InfoStyle.Playback, null);
                    }
                }
            }

            public void FavoritesBox_MouseClick(object sender, MouseEventArgs e)
            {
                // A null e is treated as a left click, so the handler can also be called directly
                // from code.
                if (e != null && e.Button != MouseButtons.Left)
                {
                    return;
                }

                int BoxIndex = Get_FavBoxI(sender);
                if (BoxIndex >= 0 && BoxIndex + curPosition < Favorite.Station_List.Length && Favorite.Station_List[BoxIndex + curPosition] != null)
                {
                    // Passes the list index, not the box number.
                    MainForm.Choose_Station(BoxIndex + curPosition, Favorite.Station_List[BoxIndex + curPosition].Name, true);
                    return;
                }

                if (MainForm.ActiveStation != null)
                {
                    // Clicking a blank box adds the active station with a 75 px generated image.
                    Add_Favorite(MainForm.ActiveStation, MainForm.Make_Station_Image(new Size(75, 75), MainForm.ActiveStation.Name));
                }
            }

            public void FavoritesBox_MouseEnter(object sender, EventArgs e)
            {
                int Index = Get_FavBoxI(sender);
                is_Mouse_Over[Index] = true;
                Paint_FavoriteBox(Index);
            }

            public void FavoritesBox_MouseLeave(object sender, EventArgs e)
            {
                // Info is cleared before the repaint; a hovered repaint would set it again.
                MainForm.Remove_Info();
                int Index = Get_FavBoxI(sender);
                is_Mouse_Over[Index] = false;
                Paint_FavoriteBox(Index);
            }

            public override void BBar_MouseClick(object sender, MouseEventArgs e)
            {
                // Clicking the track does nothing until the list fills the grid.
                if (e.Button != MouseButtons.Left || Favorite.StationsCount < FavBoxN)
                {
                    return;
                }

                int SBar_relativeTop = SBar.Top - BBar.Top;

                // Clicks above the thumb scroll up one row; clicks below it scroll down one row.
                if (e.Y < SBar_relativeTop)
                {
                    Scroll_List(1);
                }
                else if (e.Y > SBar_relativeTop + SBar.Height)
                {
                    Scroll_List(-1);
                }
            }

            public override void SBar_MouseMove(object sender, MouseEventArgs e)
            {
                // Dragging does nothing unless Mouse_Down is set and there are more favorites than
                // boxes.
                if (!Mouse_Down || Favorite.StationsCount <= FavBoxN)
                {
                    return;
                }
                // The new thumb top follows the cursor, offset by where the thumb was grabbed,
                // clamped to stay 1 px inside the track.
                int y = SBar.Top + e.Y - PosY_Clicked;

                if (y < BBar.Top + 1)
                {
                    y = BBar.Top + 1;
                }
                else if (y > BBar.Bottom - 1 - SBar.Height)
                {
                    y = BBar.Bottom - 1 - SBar.Height;
                }

                // Maps the thumb offset to a row start. With 15 favorites and 9 boxes there are
                // (15 + 2 - 9) / 3 + 1 = 3 row positions. A 108 px thumb on a 182 px track leaves
                // a divisor of 72, so offset 36 gives 36 * 3 / 72 = 1, that is curPosition 3.
                int tempcurPosition = (y - BBar.Top - 2) * ((Favorite.StationsCount + 2 - FavBoxN) / 3 + 1) /
                        (BBar.Height - 2 - SBar.Height) * 3;

                if (tempcurPosition != curPosition)
                {
                    curPosition = tempcurPosition;
                    Update_Interface();
                }
                // The thumb follows the cursor even when the row has not changed.
                SBar.Top = y;
            }

            public int Get_FavBoxI(Object favbox)
            {
                for (int i = 0; i < FavBoxN; i++)
                {
                    if ((PictureBox)favbox == FavoriteBox[i])
                    {
                        return i;
                    }
                }
                // Returns -1 when sender is not one of the boxes.
                return -1; // Error
            }

            /// <summary>
            /// Resolves both paths to absolute form and checks, ignoring case, that the file lies
            /// under the folder. The added trailing separator stops a sibling such as Images2 from
            /// matching, and a name containing .. that climbs out resolves elsewhere and fails.
            /// </summary>
            private static bool Is_Inside_Folder(string Folder, string FilePath)
            {
                string FullFolder = Path.GetFullPath(Folder);
                if (!FullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    FullFolder += Path.DirectorySeparatorChar;
                }
                return Path.GetFullPath(FilePath).StartsWith(FullFolder, StringComparison.OrdinalIgnoreCase);
            }

            public override void Scroll_List(int Step)
            {
                // No scrolling while all favorites fit in the grid.
                if (Favorite.StationsCount < FavBoxN)
                {
                    return;
                }

                bool Update = false;

                // A negative Step moves down one row per unit until the last start row, (count + 2
                // - FavBoxN) / 3; a positive Step moves up until 0. Units left over are dropped.
                while (Step < 0 && curPosition / 3 != (Favorite.StationsCount + 2 - FavBoxN) / 3)
                {
                    curPosition += 3;
                    Step++;
                    Update = true;
                }

                while (Step > 0 && curPosition != 0)
                {
                    curPosition -= 3;
                    Step--;
                    Update = true;
                }

                // Places the thumb by row. 15 favorites give 5 rows, so curPosition 6 (row 2) sits
                // 180 * 2 / 5 = 72 px below Top + 1 on a 182 px track.
                SBar.Top = BBar.Top + 1 + (BBar.Height - 2) * (curPosition / 3) / ((Favorite.StationsCount + 2) / 3);

                // Repaints only when the position actually moved.
                if (Update)
                {
                    Update_Interface();
                }
            }
        }
    }
}
