/*
 * Checks the favorites pane end to end. Each test writes .rls files and images into the fresh
 * working folder that ProgramTest sets up, starts the main window, and drives the pane through its
 * handlers and public fields. It then asserts on the boxes, the tray's favorites menu, the files
 * under Stations/Favorites and the message box texts that ProgramTest records and answers with
 * Yes. Scrolling is tested by setting the pane's drag state directly and calling its bar handlers
 * with chosen coordinates.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace V_Radio_II.Tests
{
    public class FavoritesTests : ProgramTest
    {
        /// <summary>
        /// A single left click at (1,1), passed wherever a box handler expects mouse event
        /// arguments.
        /// </summary>
        private static readonly MouseEventArgs LeftClick = new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0);

        [Fact]
        public void Favorites_Show_At_Start_With_Their_Image_Or_A_Generated_One_And_In_The_Tray()
        {
            Write("Stations/Favorites/Favorites.rls", Rlist("Alpha", "Beta"));
            Directory.CreateDirectory("Stations/Favorites/Images");
            // Only Alpha gets an image file, so Beta's entry in the pane's image list, checked
            // below, must be one the program made itself.
            new Bitmap(8, 8).Save("Stations/Favorites/Images/Alpha.png", ImageFormat.Png);
            Form1 MainForm = Start();

            Assert.Equal(2, MainForm.FavoriteMenu.Favorite.StationsCount);
            Assert.True(MainForm.FavoriteMenu.Images.Images.ContainsKey("Beta"));
            Assert.NotNull(MainForm.FavoriteMenu.FavoriteBox[1].Image);
            // The tray menu lists the favorites in the file's order, and clicking its second item
            // makes Beta the active station.
            Assert.Equal(new[] { "Alpha", "Beta" }, MainForm.TrayFavoritesMenu.DropDownItems.Cast<ToolStripItem>().Select(Item => Item.Text));

            MainForm.TrayFavoritesMenu.DropDownItems[1].PerformClick();
            Assert.Equal("Beta", MainForm.ActiveStation.Name);
        }

        [Fact]
        public void A_Click_On_An_Empty_Box_Adds_The_Active_Station_And_The_Box_Menu_Removes_It()
        {
            Write("Stations/Radiolists/Rock.rls", Rlist("Alpha"));
            Form1 MainForm = Start();
            Form1.FavoritesMenu Pane = MainForm.FavoriteMenu;
            // No Favorites.rls exists yet, so the tray's favorites menu starts unavailable; it
            // becomes available after the first add and unavailable again after the last removal.
            Assert.False(MainForm.TrayFavoritesMenu.Available);
            MainForm.RlistMenu.Choose_Radiolist(0, false);
            MainForm.Choose_Station(0, "Alpha", false);
            MainForm.Manager.Set_Pane(2);

            // A left click on an empty box adds the active station: the file must equal
            // Rlist("Alpha") once its line breaks are the platform's, and an image for Alpha is
            // created although none was given.
            Pane.FavoritesBox_MouseClick(Pane.FavoriteBox[0], LeftClick);
            Assert.True(Pane.FavoriteBox[0].Visible);
            Assert.Equal(Rlist("Alpha").Replace("\n", Environment.NewLine), File.ReadAllText("Stations/Favorites/Favorites.rls"));
            Assert.True(File.Exists("Stations/Favorites/Images/Alpha.png"));
            Assert.True(MainForm.TrayFavoritesMenu.Available);

            Pane.FavoritesBox_MouseClick(Pane.FavoriteBox[1], LeftClick);
            Assert.Equal("Alpha is already on Favorites!", Messages.Last());
            MainForm.ActiveStation = new Station("Alpha", "http://localhost:" + Port + "/Alpha.mp3", "x", 0, TimeSpan.Zero);
            Pane.FavoritesBox_MouseClick(Pane.FavoriteBox[1], LeftClick);
            Assert.Equal("Alpha is already on Favorites! Do you wish to update it?", Messages.Last());
            Assert.Contains("http://localhost:", File.ReadAllText("Stations/Favorites/Favorites.rls"));
            MainForm.ActiveStation = new Station("../Alpha", "s", "x", 0, TimeSpan.Zero);
            Pane.FavoritesBox_MouseClick(Pane.FavoriteBox[1], LeftClick);
            Assert.Equal("../Alpha cannot be added to Favorites!", Messages.Last());

            // A click on a filled box plays it, and the active station is the very object in the
            // favorites list, not a copy.
            Pane.FavoritesBox_MouseClick(Pane.FavoriteBox[0], LeftClick);
            Assert.Equal("Alpha", MainForm.ActiveStation.Name);
            Assert.Same(Pane.Favorite.Station_List[0], MainForm.ActiveStation);

            // Item 0 of the box menu, opened on box 0, removes Alpha from the list, the file and
            // the image folder.
            Click_Menu(MainForm.FavoriteBoxMenu, Pane.FavoriteBox[0], 0);
            Assert.Equal(0, Pane.Favorite.StationsCount);
            Assert.DoesNotContain("Alpha", File.ReadAllText("Stations/Favorites/Favorites.rls"));
            Assert.False(File.Exists("Stations/Favorites/Images/Alpha.png"));
            Assert.False(MainForm.TrayFavoritesMenu.Available);
        }

        [Fact]
        public void More_Than_Nine_Favorites_Scroll_By_Rows_And_Fifty_Are_Full()
        {
            // Nine favorites fit the boxes without scrolling, so a drag on the slider leaves the
            // position at 0; Mouse_Down is set in place of a press.
            Write("Stations/Favorites/Favorites.rls", Rlist(Enumerable.Range(1, 9).Select(i => "F" + i).ToArray()));
            Form1 MainForm = Start();
            Form1.FavoritesMenu Pane = MainForm.FavoriteMenu;
            Pane.Mouse_Down = true;
            Pane.SBar_MouseMove(Pane.SBar, new MouseEventArgs(MouseButtons.Left, 0, 1, 30, 0));
            Assert.Equal(0, Pane.curPosition);

            Write("Stations/Favorites/Favorites.rls", Rlist(Enumerable.Range(1, 48).Select(i => "F" + i).ToArray()));
            Pane.Load_Favorites();
            // Add_Favorite returns true when the station was added; after F49 the test expects
            // position 42, the same one the full-height drag below reaches.
            Assert.True(Pane.Add_Favorite(new Station("F49", "s", "x", 0, TimeSpan.Zero), new Bitmap(8, 8)));
            Assert.Equal(42, Pane.curPosition);
            Assert.True(Pane.Add_Favorite(new Station("F50", "s", "x", 0, TimeSpan.Zero), new Bitmap(8, 8)));
            // Scrolling by 20 and back by 1 is expected to leave position 3, and a click at y 0 on
            // the track returns to 0.
            Pane.Scroll_List(20);
            Pane.Scroll_List(-1);
            Assert.Equal(3, Pane.curPosition);
            Pane.BBar_MouseClick(Pane.BBar, new MouseEventArgs(MouseButtons.Left, 1, 1, 0, 0));
            Assert.Equal(0, Pane.curPosition);
            Pane.PosY_Clicked = 0;
            Pane.SBar_MouseMove(Pane.SBar, new MouseEventArgs(MouseButtons.Left, 0, 1, Pane.BBar.Height / 2, 0));
            Assert.Equal(27, Pane.curPosition);
            Pane.SBar_MouseMove(Pane.SBar, new MouseEventArgs(MouseButtons.Left, 0, 1, Pane.BBar.Height, 0));
            Assert.Equal(42, Pane.curPosition);

            MainForm.ActiveStation = new Station("New", "s", "x", 0, TimeSpan.Zero);
            // Hovering box 8 still offers to add the active station, but with fifty favorites the
            // click is refused.
            Pane.FavoritesBox_MouseEnter(Pane.FavoriteBox[8], EventArgs.Empty);
            Assert.Equal("Add to Favorites: New", MainForm.InfoLabel.Text);
            Pane.FavoritesBox_MouseClick(Pane.FavoriteBox[8], LeftClick);
            Assert.Equal("Favorites are full. Cannot add more stations!", Messages.Last());
        }
    }
}
