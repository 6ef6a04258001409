using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace V_Radio_II.Tests
{
    public class PlaybackTests : ProgramTest
    {
        private static readonly MouseEventArgs LeftClick = new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0);

        private Form1 Start_With_Rock()
        {
            Write("Stations/Radiolists/Rock.rls", Rlist("Alpha", "Beta"));
            Form1 MainForm = Start();
            MainForm.RlistMenu.Choose_Radiolist(0, false);
            return MainForm;
        }

        [Fact]
        public void Clicking_A_Slide_Bar_Station_Plays_It_And_Records_It()
        {
            Form1 MainForm = Start_With_Rock();

            Call(MainForm.Slider, "StationImage_MouseClick", MainForm.Slider.StationImage[1], LeftClick);

            Assert.Equal("Beta", MainForm.ActiveStation.Name);
            // The served file is the 13 characters "sound of Beta", so the wait ends once the
            // player has read all of it.
            Wait_For(() => MainForm.Player.BytesRead == "sound of Beta".Length);
            Assert.Equal("Now Playing: Beta", MainForm.InfoLabel.Text);
            Assert.Equal("Beta", MainForm.History.Stat[0].Name);
            Assert.True(MainForm.Stars[0].Visible);
            // Statistics are on in the test settings, so the first play writes one hit and no
            // playtime.
            Assert.Equal("[playtime] 0, [hits] 1, [rating] 0", File.ReadAllText("Stations/Statistics/Beta.txt"));
            Assert.Contains("Beta", File.ReadAllText("Settings/LastPlayed.rls"));
        }

        [Fact]
        public void An_Unreachable_Stream_Is_Reported_And_Keeps_The_Station_Playing()
        {
            Form1 MainForm = Start_With_Rock();
            MainForm.Choose_Station(0, "Alpha", false);

            // Nothing is expected to listen on port 1; Set_Active_Station returns false, keeps
            // Alpha active and adds nothing to the history.
            Assert.False(MainForm.Set_Active_Station(new Station("Gone", "http://127.0.0.1:1/gone", "x", 0, TimeSpan.Zero), null));

            Assert.Equal("Alpha", MainForm.ActiveStation.Name);
            Assert.Contains("Cannot play Gone! Its stream cannot be reached.", Messages);
            Assert.Null(MainForm.History.Stat[1]);
        }

        [Fact]
        public void History_Keeps_One_Entry_For_A_Repeat_And_Replays_A_Clicked_Entry()
        {
            Form1 MainForm = Start_With_Rock();
            MainForm.Choose_Station(0, "Alpha", false);
            // Choosing the playing station again adds no second entry; Beta then pushes Alpha to
            // entry 1, and clicking that entry brings Alpha back to entry 0.
            MainForm.Choose_Station(0, "Alpha", false);
            Assert.Null(MainForm.History.Stat[1]);

            MainForm.Choose_Station(1, "Beta", false);
            Assert.Equal("Alpha", MainForm.History.Stat[1].Name);

            MainForm.History.HistoryBox_MouseClick(MainForm.History.HistoryBox[1], LeftClick);
            Assert.Equal("Alpha", MainForm.ActiveStation.Name);
            Assert.Equal("Alpha", MainForm.History.Stat[0].Name);
            // Alpha was played three times, by two choices and the history click; 7500 is 7200 for
            // 2 hours plus 300 for 5 minutes, and one hit takes no s.
            Assert.Equal("Played 0h 00m, 3 hits", MainForm.Get_PTime(MainForm.History.Stat[0].PlayTime, MainForm.History.Stat[0].Hits));
            Assert.Equal("Played 2h 05m, 1 hit", MainForm.Get_PTime(7500, 1));
        }

        [Fact]
        public void Statistics_Are_Read_Back_And_Count_Only_When_Enabled_And_Not_Muted_Unless_Allowed()
        {
            Write("Stations/Statistics/Alpha.txt", "[playtime] 100, [hits] 4, [rating] 2");
            Form1 MainForm = Start_With_Rock();
            MainForm.Choose_Station(0, "Alpha", false);
            // Choosing Alpha raised its hits from 4 to 5, and the tick adds one to the playtime,
            // 100 to 101.
            Call(MainForm, "StatsTimer_Tick", null, EventArgs.Empty);
            Assert.Equal("[playtime] 101, [hits] 5, [rating] 2", File.ReadAllText("Stations/Statistics/Alpha.txt"));

            // While muted a tick adds no playtime unless TrackonMute is set.
            MainForm.MuteButton.Checked = true;
            Assert.True(MainForm.Player.Muted);
            Call(MainForm, "StatsTimer_Tick", null, EventArgs.Empty);
            Assert.Equal(101, MainForm.ActiveStation.PlayTime);

            MainForm.TrackonMute = true;
            Call(MainForm, "StatsTimer_Tick", null, EventArgs.Empty);
            Assert.Equal(102, MainForm.ActiveStation.PlayTime);

            // With statistics off, neither choosing Beta nor a tick writes a statistics file.
            MainForm.TrackStats = false;
            MainForm.Choose_Station(1, "Beta", false);
            Call(MainForm, "StatsTimer_Tick", null, EventArgs.Empty);
            Assert.False(File.Exists("Stations/Statistics/Beta.txt"));
        }

        [Fact]
        public void Clicking_A_Star_Rates_The_Station_Unless_Auto_Rating_Is_On()
        {
            Form1 MainForm = Start_With_Rock();
            Assert.False(MainForm.Stars[0].Visible);
            MainForm.Choose_Station(0, "Alpha", false);

            // Star index 3 gives rating 4.
            Call(MainForm, "Star_MouseClick", MainForm.Stars[3], LeftClick);
            Assert.Equal("[playtime] 0, [hits] 1, [rating] 4", File.ReadAllText("Stations/Statistics/Alpha.txt"));

            // With auto rating on, the click on the first star is ignored and the tick writes
            // rating 2 for 10 hits, along with playtime 1.
            MainForm.AutoRateStations = true;
            MainForm.ActiveStation.Hits = 10;
            Call(MainForm, "Star_MouseClick", MainForm.Stars[0], LeftClick);
            Call(MainForm, "StatsTimer_Tick", null, EventArgs.Empty);
            Assert.Equal("[playtime] 1, [hits] 10, [rating] 2", File.ReadAllText("Stations/Statistics/Alpha.txt"));
        }

        [Fact]
        public void The_Last_Played_Station_Is_Selected_At_The_Next_Start_When_Set()
        {
            // Beta is played in a first window. A window started with Select on Startup False
            // chooses no station, and one started after the file is rewritten with that option
            // True selects Beta and lists it first in history.
            Start_With_Rock().Choose_Station(1, "Beta", false);

            Assert.Null(Start().ActiveStation);

            File.WriteAllText("Settings/Settings.ini", "[Select on Startup]\nTrue\n");
            Form1 Restarted = Start();
            Assert.Equal("Beta", Restarted.ActiveStation.Name);
            Assert.Equal("Beta", Restarted.History.Stat[0].Name);
        }
    }
}
