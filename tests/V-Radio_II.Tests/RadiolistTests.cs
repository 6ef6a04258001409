using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace V_Radio_II.Tests
{
    public class RadiolistTests : ProgramTest
    {
        [Fact]
        public void Reading_A_Radiolist_Again_Leaves_Exactly_The_Files_Stations()
        {
            Write("List.rls", Rlist("Alpha", "Beta", "Gamma"));
            // Built directly, with no window; loading the file again after it shrank leaves one
            // station and clears the next slot to null.
            Form1.Radiolist List = new Form1.Radiolist("List", "", 50);
            List.Load_Stations("List.rls");
            Assert.Equal(3, List.StationsCount);

            Write("List.rls", Rlist("Beta"));
            List.Load_Stations("List.rls");
            Assert.Equal(1, List.StationsCount);
            Assert.Equal("Beta", List.Station_List[0].Name);
            Assert.Null(List.Station_List[1]);
        }

        [Fact]
        public void The_Pane_Lists_Every_Radiolist_And_Scrolls_By_Track_And_Slider()
        {
            // Seven radiolists, List1 to List7, with one station each; only List7 has an image.
            for (int i = 1; i <= 7; i++)
            {
                Write("Stations/Radiolists/List" + i + ".rls", Rlist("Station" + i));
            }
            Directory.CreateDirectory("Stations/Images/List7");
            new Bitmap(8, 8).Save("Stations/Images/List7/Station7.png", ImageFormat.Png);
            Form1 MainForm = Start();
            Form1.RadiolistMenu Pane = MainForm.RlistMenu;
            MainForm.Manager.Set_Pane(2);
            Assert.Equal(7, Pane.Rlist.Length);

            // A click near the bottom of the track scrolls down by one list, and a click near its
            // top scrolls back up by one.
            Pane.BBar_MouseClick(Pane.BBar, new MouseEventArgs(MouseButtons.Left, 1, 1, Pane.BBar.Height - 2, 0));
            Assert.Equal(1, Pane.FirstIndexDisplayed);
            Pane.BBar_MouseClick(Pane.BBar, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Assert.Equal(0, Pane.FirstIndexDisplayed);

            Pane.Mouse_Down = true;
            Pane.PosY_Clicked = 0;
            // The drag state is set directly; dragging the slider the whole track height stops at
            // first index 2.
            Pane.SBar_MouseMove(Pane.SBar, new MouseEventArgs(MouseButtons.Left, 0, 1, Pane.BBar.Height, 0));
            Assert.Equal(2, Pane.FirstIndexDisplayed);

            // With first index 2, box 4 is list 2 + 4 = 6, List7, which becomes the slide bar's
            // list and the pane's selection.
            Call(Pane, "RlistBox_MouseClick", Pane.RlistBox[4], new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Assert.Equal("List7", MainForm.Slider.ActiveRlist.Name);
            Assert.Equal(6, Pane.SelectedIndex);
        }

        [Fact]
        public void The_Slide_Bar_Shows_Moves_Enlarges_And_Adds_To_Favorites()
        {
            Write("Stations/Radiolists/Rock.rls", Rlist("A", "B", "C", "D", "E", "F", "G"));
            Directory.CreateDirectory("Stations/Images/Rock");
            new Bitmap(8, 8).Save("Stations/Images/Rock/B.png", ImageFormat.Png);
            Form1 MainForm = Start();
            Form1.SlideBar Slider = MainForm.Slider;
            // Rock already has an image folder, so choosing it with true is expected to start no
            // download.
            MainForm.RlistMenu.Choose_Radiolist(0, true);
            Assert.False(MainForm.RlistMenu.ImageDownloader.IsBusy);

            Assert.True(Slider.StationImage[4].Visible);
            Assert.Equal(8, Slider.StationImage[1].Image.Width);
            // Three clicks on next are expected to reach only first index 2, and previous goes
            // back to 1.
            MainForm.SlideNext.PerformClick();
            MainForm.SlideNext.PerformClick();
            MainForm.SlideNext.PerformClick();
            Assert.Equal(2, Slider.FirstInList);
            MainForm.SlidePrevious.PerformClick();
            Assert.Equal(1, Slider.FirstInList);

            // Hover enlarges slot 2 from 62 to 93 pixels; with index 1 shown first, slot 2 is
            // index 3, the fourth of seven, D.
            Call(Slider, "StationImage_MouseEnter", Slider.StationImage[2], null);
            Assert.Equal(93, Slider.StationImage[2].Width);
            Assert.Equal("4/7 Listen to D", MainForm.InfoLabel.Text);
            Call(Slider, "StationImage_MouseLeave", Slider.StationImage[2], null);
            Assert.Equal(62, Slider.StationImage[2].Width);

            // Item 0 of the station menu on slot 0 adds B, the first shown station, to favorites
            // with its image.
            Click_Menu(MainForm.StationImageMenu, Slider.StationImage[0], 0);
            Assert.Equal("B", MainForm.FavoriteMenu.Favorite.Station_List[0].Name);
            Assert.True(File.Exists("Stations/Favorites/Images/B.png"));
        }

        [Fact]
        public void Choosing_A_List_Without_Images_Downloads_Them_And_Refreshes_The_Slide_Bar()
        {
            Write("Stations/Radiolists/Rock.rls", Rlist("Alpha", "Beta"));
            Directory.CreateDirectory("Served/Stations");
            Bitmap Red = new Bitmap(8, 8);
            Red.SetPixel(1, 1, Color.Red);
            Red.Save("Served/Stations/Alpha.png", ImageFormat.Png);
            Form1 MainForm = Start();
            // The default proxy is process-wide, so it is restored in finally even if the wait
            // times out.
            IWebProxy OldProxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + Port);
            try
            {
                MainForm.RlistMenu.Choose_Radiolist(0, true);
                Wait_For(() => Messages.Contains("Rock has been successfully updated!"));
            }
            finally
            {
                WebRequest.DefaultWebProxy = OldProxy;
            }

            // Only Alpha's image is served, so only Alpha.png is downloaded and slot 0 shows it,
            // as its red pixel proves; Beta's slot gets a 93-pixel image.
            Assert.True(File.Exists("Stations/Images/Rock/Alpha.png"));
            Assert.False(File.Exists("Stations/Images/Rock/Beta.png"));
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)MainForm.Slider.StationImage[0].Image).GetPixel(1, 1).ToArgb());
            Assert.Equal(93, MainForm.Slider.StationImage[1].Image.Width);
        }
    }
}
