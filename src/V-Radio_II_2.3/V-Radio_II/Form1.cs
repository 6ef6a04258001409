/*
 * Main window of the radio player: builds its controls in code, loads boolean options from
 * Settings/Settings.ini, and hands station choices from the favorites, history and radiolist panes
 * to Set_Active_Station. Set_Active_Station starts the AudioPlayer, records the station in history
 * and in Settings/LastPlayed.rls, and refreshes the info label and rating stars. Per-station play
 * time, hit count and rating live in Stations/Statistics/<name>.txt. They are read before a
 * station plays, then rewritten on each counted hit, each counted one-second timer tick and each
 * star click. The constructor's order matters: folders and settings come first, then the player
 * and controls, then the pane menus that attach to them, and last the optional V-Net connection
 * and replay of the last station.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace V_Radio_II
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Chooses how Set_Info builds the label: ListenTo joins the text with "Listen to" and the
        /// given station's name, while Playback joins it with the active station's name, or nothing
        /// if none is active.
        /// </summary>
        public enum InfoStyle
        {
            ListenTo,
            Playback
        }

        public ImageList FavoriteBorders;
        public ContextMenuStrip FavoriteBoxMenu;
        public ContextMenuStrip StationImageMenu;
        public NotifyIcon TrayIcon;
        public ContextMenuStrip TrayMenu;
        public ToolStripMenuItem TrayFavoritesMenu;
        public Button SlidePrevious;
        public Button SlideNext;
        public Label InfoLabel;
        /// <summary>
        /// Five rating stars laid out 22 pixels apart; the star handlers map a star back to its
        /// 1-based position with Array.IndexOf.
        /// </summary>
        public PictureBox[] Stars;
        public CheckBox MuteButton;
        public Button OptionsButton;
        public Button[] PaneButtons;
        /// <summary>
        /// Ticks every 1000 ms; each counted tick adds one second of play time to the active
        /// station.
        /// </summary>
        public Timer StatsTimer;

        public FavoritesMenu FavoriteMenu;
        public HistoryMenu History;
        public RadiolistMenu RlistMenu;
        public SlideBar Slider;
        public PaneManager Manager;

        /// <summary>
        /// Null until the first successful Set_Active_Station; the timer, the stars and the info
        /// label all read it.
        /// </summary>
        public Station ActiveStation;
        public AudioPlayer Player;
        /// <summary>
        /// Null when no connection is open or the last attempt failed.
        /// </summary>
        public TcpClient client;
        public Encoding encoder = Encoding.UTF8;

        /// <summary>
        /// These defaults stand when Settings/Settings.ini is missing or lacks a key; Load_Settings
        /// runs before any of them is read.
        /// </summary>
        public bool SelectonStartup = true;
        public bool TrackStats = true;
        public bool TrackonMute = false;
        public bool AutoRateStations = false;
        public bool AutoConnectonStartup = true;
        public bool ShowInTaskbarWhenMinimized = false;

        /// <summary>
        /// Folders are created first so later settings and statistics writes have a place, and
        /// Load_Settings must run before AutoConnectonStartup and SelectonStartup are tested below.
        /// </summary>
        public Form1()
        {
            Directory.CreateDirectory("Settings/");
            Directory.CreateDirectory("Stations/Statistics/");
            Load_Settings();

            // The player exists before the controls so the mute handler has a target.
            Player = new AudioPlayer();
            InitializeComponent();

            // The pane menus come after InitializeComponent because they add controls to this
            // form; Slider is built after RlistMenu, so RlistMenu's first load sees a null Slider.
            FavoriteMenu = new FavoritesMenu(this);
            History = new HistoryMenu(this);
            RlistMenu = new RadiolistMenu(this);
            Slider = new SlideBar(this);
            Manager = new PaneManager(FavoriteMenu, History, RlistMenu);
            // Pane 0 is Favorites, matching the order of the pane buttons.
            Manager.Set_Pane(0);

            // With no active station yet, this shows the prompt, and Update_Stars(null, 0) hides
            // all five stars.
            Remove_Info();
            Update_Stars(null, 0);

            if (AutoConnectonStartup)
            {
                Connect_VNet();
            }
            if (SelectonStartup)
            {
                Select_Last_Played();
            }
        }

        /// <summary>
        /// Each pane button's handler captures its own copy of the loop index, so the buttons open
        /// panes 0, 1 and 2 rather than the loop's final value.
        /// </summary>
        private void InitializeComponent()
        {
            FavoriteBorders = new ImageList();
            FavoriteBorders.ImageSize = new Size(58, 58);
            FavoriteBorders.ColorDepth = ColorDepth.Depth32Bit;
            // "Add" is missing art: a blank placeholder.
            FavoriteBorders.Images.Add("Add", new Bitmap(58, 58));

            FavoriteBoxMenu = new ContextMenuStrip();
            FavoriteBoxMenu.Items.Add("Remove from Favorites", null, RemoveFavorite_Click);

            StationImageMenu = new ContextMenuStrip();
            StationImageMenu.Items.Add("Add to Favorites", null, AddFavorite_Click);

            TrayFavoritesMenu = new ToolStripMenuItem("Favorites");
            TrayMenu = new ContextMenuStrip();
            TrayMenu.Items.Add(TrayFavoritesMenu);
            TrayMenu.Items.Add("Exit", null, delegate { Close(); });

            TrayIcon = new NotifyIcon();
            TrayIcon.Text = "V-Radio";
            TrayIcon.Icon = SystemIcons.Application;
            TrayIcon.ContextMenuStrip = TrayMenu;
            TrayIcon.MouseClick += new MouseEventHandler(TrayIcon_MouseClick);
            TrayIcon.Visible = true;

            InfoLabel = new Label();
            InfoLabel.Location = new Point(10, 8);
            InfoLabel.Size = new Size(440, 20);
            InfoLabel.Font = new Font("Verdana", 10f, FontStyle.Bold);

            Stars = new PictureBox[5];
            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i] = new PictureBox();
                Stars[i].Size = new Size(20, 20);
                Stars[i].Location = new Point(10 + i * 22, 34);
                Stars[i].MouseEnter += new EventHandler(Star_MouseEnter);
                Stars[i].MouseLeave += new EventHandler(Star_MouseLeave);
                Stars[i].MouseClick += new MouseEventHandler(Star_MouseClick);
            }

            SlidePrevious = new Button();
            SlidePrevious.Text = "<";
            SlidePrevious.Bounds = new Rectangle(10, 90, 30, 62);
            SlidePrevious.Click += delegate { Slider.Slide(-1); };

            SlideNext = new Button();
            SlideNext.Text = ">";
            SlideNext.Bounds = new Rectangle(420, 90, 30, 62);
            SlideNext.Click += delegate { Slider.Slide(1); };

            MuteButton = new CheckBox();
            MuteButton.Appearance = Appearance.Button;
            MuteButton.Text = "Mute";
            MuteButton.Bounds = new Rectangle(10, 190, 80, 26);
            MuteButton.CheckedChanged += delegate { Player.Muted = MuteButton.Checked; };

            OptionsButton = new Button();
            OptionsButton.Text = "Options";
            OptionsButton.Bounds = new Rectangle(96, 190, 80, 26);
            OptionsButton.Click += delegate { new Form3(this).ShowDialog(this); };

            string[] PaneNames = { "Favorites", "History", "Radiolists" };
            PaneButtons = new Button[PaneNames.Length];
            for (int i = 0; i < PaneNames.Length; i++)
            {
                int Pane = i;
                PaneButtons[i] = new Button();
                PaneButtons[i].Text = PaneNames[i];
                PaneButtons[i].Bounds = new Rectangle(470 + i * 66, 4, 64, 24);
                PaneButtons[i].Click += delegate { Manager.Set_Pane(Pane); };
            }

            StatsTimer = new Timer();
            StatsTimer.Interval = 1000;
            StatsTimer.Tick += new EventHandler(StatsTimer_Tick);
            StatsTimer.Start();

            Controls.Add(InfoLabel);
            Controls.AddRange(Stars);
            Controls.Add(SlidePrevious);
            Controls.Add(SlideNext);
            Controls.Add(MuteButton);
            Controls.Add(OptionsButton);
            Controls.AddRange(PaneButtons);

            ClientSize = new Size(690, 230);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Text = "V-Radio II";
            Resize += new EventHandler(Form1_Resize);
            FormClosed += new FormClosedEventHandler(Form1_FormClosed);
        }

        /// <summary>
        /// Reads header and value lines, e.g. "[Auto Connect]" followed by "False". Each line is
        /// tried as a header against the next line, and an unknown header or a value that is not a
        /// bool leaves the default.
        /// </summary>
        private void Load_Settings()
        {
            if (!File.Exists("Settings/Settings.ini"))
            {
                return;
            }

            string[] Lines = File.ReadAllLines("Settings/Settings.ini");
            // Stopping at Length - 1 keeps the last line from being read as a header with no value
            // line.
            for (int i = 0; i + 1 < Lines.Length; i++)
            {
                bool Value;
                if (!bool.TryParse(Lines[i + 1], out Value))
                {
                    continue;
                }
                switch (Lines[i])
                {
                    case "[Select on Startup]": SelectonStartup = Value; break;
                    case "[Enable Statistics]": TrackStats = Value; break;
                    case "[Track Stats on Mute]": TrackonMute = Value; break;
                    case "[Auto Rate Stats]": AutoRateStations = Value; break;
                    case "[Auto Connect]": AutoConnectonStartup = Value; break;
                    case "[Show when Minimized]": ShowInTaskbarWhenMinimized = Value; break;
                }
            }
        }

        /// <summary>
        /// Returns false when either station is null, even if both are. With NameOnly the names are
        /// compared ignoring case via ToUpper; otherwise name, stream and website must all match
        /// exactly.
        /// </summary>
        public bool is_Same_Station(Station First, Station Second, bool NameOnly)
        {
            if (First == null || Second == null)
            {
                return false;
            }
            if (NameOnly)
            {
                return First.Name.ToUpper() == Second.Name.ToUpper();
            }
            return First.Name == Second.Name && First.Stream == Second.Stream && First.Website == Second.Website;
        }

        public void Set_Info(string Text, InfoStyle Style, Station Stat)
        {
            if (Style == InfoStyle.ListenTo)
            {
                // Stat must be non-null for this style.
                InfoLabel.Text = Text + " Listen to " + Stat.Name;
            }
            else
            {
                InfoLabel.Text = Text + " " + (ActiveStation == null ? "" : ActiveStation.Name);
            }
        }

        public void Remove_Info()
        {
            if (ActiveStation == null)
            {
                InfoLabel.Text = "Choose a station to listen to.";
            }
            else
            {
                // Playback reads ActiveStation and ignores the station argument, so null is
                // passed.
                Set_Info("Now Playing:", InfoStyle.Playback, null);
            }
        }

        /// <summary>
        /// Index points into the favorites list or into the radiolist selected in RlistMenu; Name
        /// is used only to find or draw the 75x75 image.
        /// </summary>
        public bool Choose_Station(int Index, string Name, bool fromFavorites)
        {
            Station Stat;
            if (fromFavorites)
            {
                Stat = FavoriteMenu.Favorite.Station_List[Index];
            }
            else
            {
                Stat = RlistMenu.Rlist[RlistMenu.SelectedIndex].Station_List[Index];
            }
            return Set_Active_Station(Stat, Make_Station_Image(new Size(75, 75), Name));
        }

        /// <summary>
        /// If the stream cannot be opened, a warning is shown and nothing else changes, so
        /// ActiveStation keeps the previous station.
        /// </summary>
        public bool Set_Active_Station(Station Stat, Image StationImage)
        {
            if (!Player.Play(Stat.Stream))
            {
                MessageBox.Show("Cannot play " + Stat.Name + "! Its stream cannot be reached.", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            ActiveStation = Stat;
            // Saved counters are loaded before the hit is added, so hits accumulate across
            // sessions.
            Read_Statistics(Stat);
            if (TrackStats)
            {
                Stat.Hits++;
                Save_Statistics(Stat);
            }

            History.Add(Stat, StationImage, DateTime.Now);

            // Written in the radiolist format that Select_Last_Played reads back at startup: a
            // [stations] header, one "name,stream,website" line and [end].
            TextWriter tw = new StreamWriter("Settings/LastPlayed.rls");
            tw.WriteLine("[stations]");
            tw.WriteLine(Stat.Name + "," + Stat.Stream + "," + Stat.Website);
            tw.WriteLine("[end]");
            tw.Close();

            Remove_Info();
            // Hovered 0 draws the saved rating, not a hover preview.
            Update_Stars(Stat, 0);
            return true;
        }

        private void Select_Last_Played()
        {
            Radiolist LastPlayed = new Radiolist("LastPlayed", "", 1);
            LastPlayed.Load_Stations("Settings/LastPlayed.rls");
            // The station is replayed only when the file yields at least one.
            if (LastPlayed.StationsCount > 0)
            {
                Set_Active_Station(LastPlayed.Station_List[0], Make_Station_Image(new Size(75, 75), LastPlayed.Station_List[0].Name));
            }
        }

        /// <summary>
        /// The using block disposes the image read from disk, so the returned Bitmap is a separate
        /// copy that stays valid afterwards.
        /// </summary>
        public static Image Load_Image(string ImagePath)
        {
            using (Image FileImage = Image.FromFile(ImagePath))
            {
                return new Bitmap(FileImage);
            }
        }

        /// <summary>
        /// The box takes ownership of NewImage and the image it replaces is disposed, so callers
        /// must not keep using the old one.
        /// </summary>
        public static void Set_Image(PictureBox Box, Image NewImage)
        {
            Image OldImage = Box.Image;
            Box.Image = NewImage;
            if (OldImage != null)
            {
                OldImage.Dispose();
            }
        }

        /// <summary>
        /// Looks for Stations/Favorites/Images/&lt;Name&gt;.png first, then in each subfolder of
        /// Stations/Images/, taking the first match; a found file is scaled to ImageSize.
        /// </summary>
        public Image Make_Station_Image(Size ImageSize, string Name)
        {
            string ImagePath = "Stations/Favorites/Images/" + Name + ".png";
            if (!File.Exists(ImagePath) && Directory.Exists("Stations/Images/"))
            {
                foreach (string Folder in Directory.GetDirectories("Stations/Images/"))
                {
                    if (File.Exists(Folder + "/" + Name + ".png"))
                    {
                        ImagePath = Folder + "/" + Name + ".png";
                        break;
                    }
                }
            }
            if (File.Exists(ImagePath))
            {
                using (Image FileImage = Image.FromFile(ImagePath))
                {
                    return new Bitmap(FileImage, ImageSize);
                }
            }

            // With no image file, draws a colored tile with the name centered in white, its font
            // height one seventh of the tile height.
            Image TempImage = new Bitmap(ImageSize.Width, ImageSize.Height);
            Graphics MyGraphics = Graphics.FromImage(TempImage);
            // Hash is 0..999 and sets the color: Hash 537 gives red 40 + 57 = 97, green 40 + 53 =
            // 93 and blue 90 + 50 = 140. Red stays within 40..159, green 40..139 and blue 90..180.
            int Hash = Math.Abs(Name.GetHashCode() % 1000);
            MyGraphics.FillRectangle(new SolidBrush(Color.FromArgb(255, 40 + Hash % 120, 40 + Hash / 10 % 100, 90 + Hash / 100 * 10)), 0, 0, ImageSize.Width, ImageSize.Height);
            StringFormat Format = new StringFormat();
            Format.Alignment = StringAlignment.Center;
            Format.LineAlignment = StringAlignment.Center;
            MyGraphics.DrawString(Name, new Font("Verdana", ImageSize.Height / 7, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.White,
                new RectangleF(2, 2, ImageSize.Width - 4, ImageSize.Height - 4), Format);
            MyGraphics.Dispose();
            Format.Dispose();
            return TempImage;
        }

        /// <summary>
        /// PlayTime is in seconds: 3725 with 1 hit gives "Played 1h 02m, 1 hit". Minutes are
        /// zero-padded and seconds dropped.
        /// </summary>
        public string Get_PTime(int PlayTime, int Hits)
        {
            return "Played " + PlayTime / 3600 + "h " + (PlayTime / 60 % 60).ToString("00") + "m, " + Hits + (Hits == 1 ? " hit" : " hits");
        }

        /// <summary>
        /// The file holds one line such as "[playtime] 3725, [hits] 4, [rating] 3". A missing file
        /// leaves the counters as they are, and a part that is not a key and an integer separated
        /// by one space is skipped.
        /// </summary>
        public void Read_Statistics(Station Stat)
        {
            string StatsPath = "Stations/Statistics/" + Stat.Name + ".txt";
            if (!File.Exists(StatsPath))
            {
                return;
            }
            foreach (string Part in File.ReadAllText(StatsPath).Split(','))
            {
                string[] Pair = Part.Trim().Split(' ');
                int Value;
                if (Pair.Length != 2 || !int.TryParse(Pair[1], out Value))
                {
                    continue;
                }
                switch (Pair[0])
                {
                    case "[playtime]": Stat.PlayTime = Value; break;
                    case "[hits]": Stat.Hits = Value; break;
                    case "[rating]": Stat.Rating = Value; break;
                }
            }
        }

        public void Save_Statistics(Station Stat)
        {
            // Example: 7300 seconds and 12 hits give 2 + 2 = 4 stars, and 25 hits alone reach the
            // cap of 5.
            if (AutoRateStations)
            {
                // One star for each hour played and for each five hits, five at most.
                Stat.Rating = Math.Min(5, Stat.PlayTime / 3600 + Stat.Hits / 5);
            }
            // The whole file is rewritten on each call, in the format Read_Statistics parses.
            File.WriteAllText("Stations/Statistics/" + Stat.Name + ".txt",
                "[playtime] " + Stat.PlayTime + ", [hits] " + Stat.Hits + ", [rating] " + Stat.Rating);
        }

        private void StatsTimer_Tick(object sender, EventArgs e)
        {
            // Counting pauses with no station, with statistics off, or while muted unless
            // TrackonMute is set.
            if (ActiveStation == null || !TrackStats || (Player.Muted && !TrackonMute))
            {
                return;
            }
            // One tick is one second of play, and the file is rewritten on every counted tick.
            ActiveStation.PlayTime++;
            Save_Statistics(ActiveStation);
            if (AutoRateStations)
            {
                // Play time can raise an automatic rating, so the stars are redrawn.
                Update_Stars(ActiveStation, 0);
            }
        }

        /// <summary>
        /// A positive Hovered previews that many stars in orange. Otherwise the station's rating is
        /// filled in gold, and every star is hidden when Stat is null.
        /// </summary>
        public void Update_Stars(Station Stat, int Hovered)
        {
            int Filled = Hovered > 0 ? Hovered : (Stat == null ? 0 : Stat.Rating);
            // Ten points alternate between outer radius 9.5 and inner radius 4, 36 degrees apart,
            // starting straight up from the center (10, 10) of the 20x20 image.
            PointF[] Points = new PointF[10];
            for (int j = 0; j < 10; j++)
            {
                double Angle = Math.PI * j / 5 - Math.PI / 2;
                float Radius = j % 2 == 0 ? 9.5f : 4f;
                Points[j] = new PointF(10 + Radius * (float)Math.Cos(Angle), 10 + Radius * (float)Math.Sin(Angle));
            }
            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i].Visible = Stat != null;
                Image TempImage = new Bitmap(20, 20);
                Graphics MyGraphics = Graphics.FromImage(TempImage);
                // A rating above 5 fills all five stars; zero or below fills none.
                if (i < Filled)
                {
                    MyGraphics.FillPolygon(Hovered > 0 ? Brushes.Orange : Brushes.Gold, Points);
                }
                MyGraphics.DrawPolygon(Pens.Gray, Points);
                MyGraphics.Dispose();
                Set_Image(Stars[i], TempImage);
            }
        }

        private void Star_MouseEnter(object sender, EventArgs e)
        {
            // The preview is suppressed under automatic rating because clicks are ignored then as
            // well.
            if (!AutoRateStations)
            {
                Update_Stars(ActiveStation, Array.IndexOf(Stars, sender) + 1);
            }
        }

        private void Star_MouseLeave(object sender, EventArgs e)
        {
            Update_Stars(ActiveStation, 0);
        }

        private void Star_MouseClick(object sender, MouseEventArgs e)
        {
            if (ActiveStation == null || AutoRateStations)
            {
                return;
            }
            // Clicking star k sets the rating to k and saves it at once.
            ActiveStation.Rating = Array.IndexOf(Stars, sender) + 1;
            Save_Statistics(ActiveStation);
            Update_Stars(ActiveStation, 0);
        }

        private void RemoveFavorite_Click(object sender, EventArgs e)
        {
            // SourceControl is the favorite box the menu was opened on. Its position plus the
            // favorites offset curPosition gives the list index, and a negative box index is
            // ignored.
            int Index = FavoriteMenu.Get_FavBoxI(FavoriteBoxMenu.SourceControl);
            if (Index >= 0)
            {
                FavoriteMenu.Remove_Favorite(Index + FavoriteMenu.curPosition);
            }
        }

        private void AddFavorite_Click(object sender, EventArgs e)
        {
            // The clicked image's position plus FirstInList picks the station in the slider's
            // active radiolist.
            int Index = Slider.FirstInList + Array.IndexOf(Slider.StationImage, StationImageMenu.SourceControl);
            FavoriteMenu.Add_Favorite(Slider.ActiveRlist.Station_List[Index], Slider.Get_Station_Image(Index));
        }

        public void TrayFavorite_Click(object sender, EventArgs e)
        {
            ToolStripItem Item = (ToolStripItem)sender;
            // The item's position in the tray submenu serves as the favorites index, and its text
            // as the name for the image.
            Choose_Station(TrayFavoritesMenu.DropDownItems.IndexOf(Item), Item.Text, true);
        }

        private void TrayIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // A left click restores the window hidden by Form1_Resize; the right button opens
            // TrayMenu through the icon's ContextMenuStrip.
            if (e.Button == MouseButtons.Left)
            {
                Show();
                WindowState = FormWindowState.Normal;
                Activate();
            }
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized && !ShowInTaskbarWhenMinimized)
            {
                // The tray icon then remains the way back to the window.
                Hide();
            }
        }

        /// <summary>
        /// Any open connection is closed first. Host and port come from the VNetHost and VNetPort
        /// appSettings of the executable's config, and any failure there or in connecting leaves
        /// client null.
        /// </summary>
        public void Connect_VNet()
        {
            if (client != null)
            {
                client.Close();
            }
            try
            {
                KeyValueConfigurationCollection Settings = ConfigurationManager.OpenExeConfiguration(typeof(Form1).Assembly.Location).AppSettings.Settings;
                client = new TcpClient(Settings["VNetHost"].Value, Convert.ToInt32(Settings["VNetPort"].Value));
            }
            catch
            {
                client = null;
            }
        }

        public bool is_Connected()
        {
            // A readable socket with no bytes available means the peer closed the connection, so
            // that case reconnects just as a missing or disconnected client does.
            if (client == null || !client.Connected || (client.Client.Poll(0, SelectMode.SelectRead) && client.Client.Available == 0))
            {
                Connect_VNet();
            }
            if (client == null)
            {
                MessageBox.Show("You are not connected to the V-Net!", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The timer stops first so no tick writes statistics during shutdown, and hiding the
            // tray icon removes it from the notification area.
            StatsTimer.Stop();
            Player.Stop();
            TrayIcon.Visible = false;
            if (client != null)
            {
                client.Close();
            }
        }
    }
}
