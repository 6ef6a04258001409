/*
 * Checks the options window, Form3. Open_Options opens it on the main window, keeps it in Options
 * and selects a radiolist. The tests then fill its private text boxes with Edit and run its
 * private click handlers through Call. They read the results back from the .rls, statistics, image
 * and settings files, from the main window and from the recorded messages. Here index 0 of the
 * radiolist box is Favorites and index 1 is Rock, the only radiolist written.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace V_Radio_II.Tests
{
    public class OptionsTests : ProgramTest
    {
        /// <summary>
        /// Set by Open_Options and read by Edit, so Open_Options must run first.
        /// </summary>
        private Form3 Options;

        private Form3 Open_Options(Form1 MainForm, int List)
        {
            Options = new Form3(MainForm);
            Options.Show();
            Options.RadioListBox.SelectedIndex = List;
            return Options;
        }

        private void Edit(string Name, string Stream, string Website, string Button)
        {
            Field<TextBox>(Options, "AStatName").Text = Name;
            Field<TextBox>(Options, "AStatStream").Text = Stream;
            Field<TextBox>(Options, "AStatURL").Text = Website;
            // Button is a handler name; the two nulls are its sender and event arguments.
            Call(Options, Button, null, null);
        }

        private static string[] Names(string Rls)
        {
            return File.ReadAllLines(Rls).Skip(1).TakeWhile(Line => Line != "[end]").Select(Line => Line.Split(',')[0]).ToArray();
        }

        [Fact]
        public void General_Options_Are_Saved_At_Once_And_Reach_The_Main_Window_On_Close()
        {
            Form1 MainForm = Start();
            Open_Options(MainForm, 0);
            Field<CheckBox>(Options, "EnableStatisticsTrack").Checked = false;
            // The file changes while the window is still open; carriage returns are dropped so
            // either line ending matches.
            Assert.Contains("[Enable Statistics]\nFalse", File.ReadAllText("Settings/Settings.ini").Replace("\r", ""));
            // After the reset, selecting on start, statistics and auto connect are expected on
            // once the window closes, and the taskbar option set after the reset is kept.
            Call(Options, "Reset2DefaultButton_Click", null, null);
            Options.ShowInTaskbarWhileMinimized.Checked = true;
            Options.Close();

            Assert.True(MainForm.TrackStats && MainForm.SelectonStartup && MainForm.AutoConnectonStartup && MainForm.ShowInTaskbarWhenMinimized);
            // A new main window reads the option back from the settings file.
            Assert.True(Start().ShowInTaskbarWhenMinimized);

            MainForm.Hide();
            // A left click on the tray icon shows the hidden window again.
            Call(MainForm, "TrayIcon_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.True(MainForm.Visible);
        }

        [Fact]
        public void Stations_Are_Added_Renamed_With_Image_And_Statistics_Moved_Deleted_And_Refused_When_Invalid()
        {
            Write("Stations/Radiolists/Rock.rls", Rlist("Alpha", "Beta"));
            Write("Stations/Statistics/Alpha.txt", "[playtime] 5, [hits] 1, [rating] 0");
            Directory.CreateDirectory("Stations/Images/Rock");
            new Bitmap(8, 8).Save("Stations/Images/Rock/Alpha.png", ImageFormat.Png);
            Open_Options(Start(), 1);
            Options.ActiveStationList.SelectedIndex = 0;
            Assert.Equal("Alpha", Field<TextBox>(Options, "AStatName").Text);

            // Renaming Alpha to Alpha2 also renames its statistics file and its image in
            // Stations/Images/Rock.
            Edit("Alpha2", "s1", "w", "ApplyAStatChanges_Click");
            Assert.Equal(new[] { "Alpha2", "Beta" }, Names("Stations/Radiolists/Rock.rls"));
            Assert.True(File.Exists("Stations/Statistics/Alpha2.txt"));
            Assert.True(File.Exists("Stations/Images/Rock/Alpha2.png"));
            Assert.False(File.Exists("Stations/Images/Rock/Alpha.png"));
            new Bitmap(4, 4).Save("Picked.png", ImageFormat.Png);
            // Pointing the image box at another file and applying copies that file's bytes over
            // the station's image.
            Field<PictureBox>(Options, "AStatImage").ImageLocation = "Picked.png";
            Call(Options, "ApplyAStatChanges_Click", null, null);
            Assert.Equal(File.ReadAllBytes("Picked.png"), File.ReadAllBytes("Stations/Images/Rock/Alpha2.png"));

            // With no station selected the add appends Gamma; the test expects Gamma to stay
            // selected, so Up moves it above Beta and Delete removes it.
            Options.ActiveStationList.SelectedIndex = -1;
            Edit("Gamma", "s3", "w", "AddNewAStation_Click");
            Call(Options, "UpAButton_Click", null, null);
            Assert.Equal(new[] { "Alpha2", "Gamma", "Beta" }, Names("Stations/Radiolists/Rock.rls"));
            Call(Options, "DeleteAStation_Click", null, null);
            Assert.Equal(new[] { "Alpha2", "Beta" }, Names("Stations/Radiolists/Rock.rls"));

            Options.ActiveStationList.SelectedIndex = -1;
            // Each add is refused: an empty name, a comma in the name, a name already listed; the
            // file keeps its two stations.
            Edit("", "s4", "w", "AddNewAStation_Click");
            Edit("De,lta", "s4", "w", "AddNewAStation_Click");
            Edit("Beta", "s4", "w", "AddNewAStation_Click");
            Assert.Equal(new[] { "Name and Stream Fields cannot be empty!", "Name, Stream and URL cannot contain the characters: ',' '&' '['", "Entry already exists!" }, Messages.Skip(Messages.Count - 3));
            Assert.Equal(2, Names("Stations/Radiolists/Rock.rls").Length);
        }

        [Fact]
        public void Sorting_By_Hits_Uses_The_Stations_Statistics()
        {
            Write("Stations/Radiolists/Rock.rls", Rlist("Alpha", "Beta", "Gamma"));
            Write("Stations/Statistics/Beta.txt", "[playtime] 1, [hits] 9, [rating] 0");
            Write("Stations/Statistics/Gamma.txt", "[playtime] 1, [hits] 5, [rating] 0");
            Open_Options(Start(), 1);

            // Beta (9 hits) and Gamma (5) come first; Alpha has no statistics file and comes last.
            Call(Options, "Hits90_Click", null, null);
            Assert.Equal(new[] { "Beta", "Gamma", "Alpha" }, Names("Stations/Radiolists/Rock.rls"));
            Call(Options, "SortNameAZ_Click", null, null);
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Names("Stations/Radiolists/Rock.rls"));
        }

        [Fact]
        public void Radiolists_Are_Added_Renamed_And_Deleted_But_Favorites_Are_Kept_And_The_Main_Window_Follows()
        {
            Form1 MainForm = Start();
            Open_Options(MainForm, 0);
            // With Favorites selected, rename and delete are refused, and these are the only
            // messages so far; the station added next goes into Favorites.
            Call(Options, "RenameRlistButton_Click", null, null);
            Call(Options, "RemoveRlistButton_Click", null, null);
            Assert.Equal(new[] { "You cannot rename the Favorites!", "You cannot delete Favorites!" }, Messages.ToArray());
            Edit("Fav", "http://127.0.0.1:" + Port + "/Fav.mp3", "w", "AddNewAStation_Click");

            // A new list starts as NewRlist1; typing Chill and pressing Enter renames it. A second
            // NewRlist1 is added, the box is left, and Remove deletes it.
            Call(Options, "AddRlistButton_Click", null, null);
            Assert.True(File.Exists("Stations/Radiolists/NewRlist1.rls"));
            Options.RadioListBox.Text = "Chill";
            Call(Options, "RadioListBox_KeyPress", null, new KeyPressEventArgs('\r'));
            Assert.True(File.Exists("Stations/Radiolists/Chill.rls"));
            Call(Options, "AddRlistButton_Click", null, null);
            Call(Options, "RadioListBox_Leave", null, null);
            Call(Options, "RemoveRlistButton_Click", null, null);
            Assert.False(File.Exists("Stations/Radiolists/NewRlist1.rls"));

            // On close the main window reloads: Fav is its first favorite and Chill its only
            // radiolist.
            Options.Close();
            Assert.Equal("Fav", MainForm.FavoriteMenu.Favorite.Station_List[0].Name);
            Assert.Equal(new[] { "Chill" }, MainForm.RlistMenu.Rlist.Select(List => List.Name));
        }
    }
}
