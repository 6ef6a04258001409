/*
 * Implements the Options window, with a General tab for startup and statistics settings and a
 * Stations tab for editing the Favorites list and the radiolist files. Each General checkbox
 * change rewrites Settings/Settings.ini through Save_Settings, and Load_Settings reads that file
 * back when the form loads. On the Stations tab, choosing an entry in RadioListBox builds
 * ActiveRadiolist, reads each station's statistics file and fills ActiveStationList, whose row i
 * always shows Station_List[i]. Every edit (apply, add, delete, move, sort) changes the array and
 * the list box together by index and then saves the list at once through Save_Radiolist.
 * Check_Text_Change recomputes which buttons are enabled after almost every change. When the form
 * closes, the settings are copied to MainForm and its menus are told to reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Radiolist = V_Radio_II.Form1.Radiolist;

namespace V_Radio_II
{
    public class Form3 : Form
    {
        /// <summary>
        /// Selects which station value Sort compares; Frequency uses a number parsed from the end
        /// of the station name rather than a stored field.
        /// </summary>
        public enum SortType
        {
            Name,
            Playtime,
            Hits,
            Rating,
            Frequency
        }

        /// <summary>
        /// Owns the ImageList and the sorting ContextMenuStrip, so Dispose releases them together
        /// with the form.
        /// </summary>
        private IContainer components;

        private TabPage StationsTab;

        private TabPage GeneralTab;

        private CheckBox EnableStatisticsTrack;

        private CheckBox SelectLastPlayed;

        private CheckBox AutoRate;

        private CheckBox TrackStatsonMute;

        private TextBox AStatURL;

        private TextBox AStatStream;

        private TextBox AStatName;

        private Button ApplyAStatChanges;

        private Label label3;

        private Label label2;

        private Label label1;

        private PictureBox AStatImage;

        private Label label4;

        private LinkLabel ChangeImage;

        private Button ResetAFields;

        private Button AddNewAStation;

        private Button CloseButton;

        private Button ClearAFields;

        private LinkLabel ResetImage;

        private LinkLabel ClearImage;

        private Button UpAButton;

        private Button DownAButton;

        private Button RemoveRlistButton;

        private Button AddRlistButton;

        private Button Reset2DefaultButton;

        private Button DeleteAStation;

        private ContextMenuStrip SortingMenu;

        private ToolStripMenuItem SortNameAZ;

        private ToolStripMenuItem SortNameZA;

        private Button SortButton;

        private ToolStripMenuItem SortTime09;

        private ToolStripMenuItem SortTime90;

        private ToolStripMenuItem Rating05;

        private ToolStripMenuItem Rating50;

        public TabControl Tabs;

        /// <summary>
        /// Row i shows the name of ActiveRadiolist.Station_List[i]. Every edit handler depends on
        /// this index alignment, so any change to one must be mirrored in the other.
        /// </summary>
        public ListBox ActiveStationList;

        /// <summary>
        /// Index 0 is always "Favorites" and the other entries are .rls file names without the
        /// extension. Index 0 is what switches paths to the Stations/Favorites folders throughout
        /// the form.
        /// </summary>
        public ComboBox RadioListBox;

        private CheckBox AutoConnect2Vnet;

        private Button RenameRlistButton;

        private Label OptionsInfo;

        private ToolStripMenuItem Hits09;

        private ToolStripMenuItem Hits90;

        public CheckBox ShowInTaskbarWhileMinimized;

        private Button UploadRlistButton;

        private Label RlistButtonInfo;

        public ImageList ButtonImages;

        private ToolStripMenuItem Frequency09;

        private ToolStripMenuItem Frequency90;

        /// <summary>
        /// Receives the settings when the form closes, and supplies the favorites, the connection
        /// state and the network client.
        /// </summary>
        public Form1 MainForm;

        /// <summary>
        /// Rebuilt on every RadioListBox selection change. All station edits go to this object and
        /// are written back from it.
        /// </summary>
        public Radiolist ActiveRadiolist;

        public Radiolist FavoriteRadiolist;

        public Station Temp;

        public string TypeofLastRequest = "Station";

        /// <summary>
        /// Name of the radiolist whose station last filled the edit fields. It lets the discard
        /// prompt be skipped once the user has switched to another list.
        /// </summary>
        public string ListofAStation = "";

        /// <summary>
        /// The main form is stored before the controls are built. The controls are filled later, in
        /// Form3_Load.
        /// </summary>
        public Form3(Form1 mForm)
        {
            this.MainForm = mForm;
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Also wires the six General checkboxes to CheckedChanged handlers that save settings.
        /// Because of that, setting Checked from code (in Load_Settings or
        /// Reset2DefaultButton_Click) writes Settings.ini again whenever the value actually
        /// changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form3));
            this.Tabs = new TabControl();
            this.GeneralTab = new TabPage();
            this.ShowInTaskbarWhileMinimized = new CheckBox();
            this.AutoConnect2Vnet = new CheckBox();
            this.Reset2DefaultButton = new Button();
            this.EnableStatisticsTrack = new CheckBox();
            this.SelectLastPlayed = new CheckBox();
            this.AutoRate = new CheckBox();
            this.TrackStatsonMute = new CheckBox();
            this.StationsTab = new TabPage();
            this.ButtonImages = new ImageList(this.components);
            this.RlistButtonInfo = new Label();
            this.UploadRlistButton = new Button();
            this.RenameRlistButton = new Button();
            this.SortButton = new Button();
            this.SortingMenu = new ContextMenuStrip(this.components);
            this.SortNameAZ = new ToolStripMenuItem();
            this.SortNameZA = new ToolStripMenuItem();
            this.SortTime09 = new ToolStripMenuItem();
            this.SortTime90 = new ToolStripMenuItem();
            this.Hits09 = new ToolStripMenuItem();
            this.Hits90 = new ToolStripMenuItem();
            this.Rating05 = new ToolStripMenuItem();
            this.Rating50 = new ToolStripMenuItem();
            this.Frequency09 = new ToolStripMenuItem();
            this.Frequency90 = new ToolStripMenuItem();
            this.DeleteAStation = new Button();
            this.RemoveRlistButton = new Button();
            this.AddRlistButton = new Button();
            this.RadioListBox = new ComboBox();
            this.DownAButton = new Button();
            this.UpAButton = new Button();
            this.ResetImage = new LinkLabel();
            this.ClearImage = new LinkLabel();
            this.ClearAFields = new Button();
            this.ResetAFields = new Button();
            this.AddNewAStation = new Button();
            this.ChangeImage = new LinkLabel();
            this.AStatImage = new PictureBox();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.AStatURL = new TextBox();
            this.AStatStream = new TextBox();
            this.AStatName = new TextBox();
            this.ApplyAStatChanges = new Button();
            this.ActiveStationList = new ListBox();
            this.CloseButton = new Button();
            this.OptionsInfo = new Label();
            this.Tabs.SuspendLayout();
            this.GeneralTab.SuspendLayout();
            this.StationsTab.SuspendLayout();
            this.SortingMenu.SuspendLayout();
            ((ISupportInitialize)this.AStatImage).BeginInit();
            base.SuspendLayout();
            // Tabs
            this.Tabs.Controls.Add(this.GeneralTab);
            this.Tabs.Controls.Add(this.StationsTab);
            this.Tabs.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Tabs.Location = new Point(11, 12);
            this.Tabs.Multiline = true;
            this.Tabs.Name = "Tabs";
            this.Tabs.SelectedIndex = 0;
            this.Tabs.Size = new Size(602, 316);
            this.Tabs.TabIndex = 0;
            // GeneralTab
            this.GeneralTab.Controls.Add(this.ShowInTaskbarWhileMinimized);
            this.GeneralTab.Controls.Add(this.AutoConnect2Vnet);
            this.GeneralTab.Controls.Add(this.Reset2DefaultButton);
            this.GeneralTab.Controls.Add(this.EnableStatisticsTrack);
            this.GeneralTab.Controls.Add(this.SelectLastPlayed);
            this.GeneralTab.Controls.Add(this.AutoRate);
            this.GeneralTab.Controls.Add(this.TrackStatsonMute);
            this.GeneralTab.Location = new Point(4, 25);
            this.GeneralTab.Name = "GeneralTab";
            this.GeneralTab.Padding = new Padding(3);
            this.GeneralTab.Size = new Size(594, 287);
            this.GeneralTab.TabIndex = 0;
            this.GeneralTab.Text = "General";
            this.GeneralTab.UseVisualStyleBackColor = true;
            // ShowInTaskbarWhileMinimized
            this.ShowInTaskbarWhileMinimized.AutoSize = true;
            this.ShowInTaskbarWhileMinimized.Location = new Point(43, 189);
            this.ShowInTaskbarWhileMinimized.Name = "ShowInTaskbarWhileMinimized";
            this.ShowInTaskbarWhileMinimized.Size = new Size(276, 20);
            this.ShowInTaskbarWhileMinimized.TabIndex = 5;
            this.ShowInTaskbarWhileMinimized.Text = "Show V-Radio in Taskbar while Minimized";
            this.ShowInTaskbarWhileMinimized.UseVisualStyleBackColor = true;
            this.ShowInTaskbarWhileMinimized.CheckedChanged += new EventHandler(this.ShowInTaskbarWhileMinimized_CheckedChanged);
            // AutoConnect2Vnet
            this.AutoConnect2Vnet.AutoSize = true;
            this.AutoConnect2Vnet.Location = new Point(43, 163);
            this.AutoConnect2Vnet.Name = "AutoConnect2Vnet";
            this.AutoConnect2Vnet.Size = new Size(249, 20);
            this.AutoConnect2Vnet.TabIndex = 4;
            this.AutoConnect2Vnet.Text = "Auto-Connect to V-Network on Startup";
            this.AutoConnect2Vnet.UseVisualStyleBackColor = true;
            this.AutoConnect2Vnet.CheckedChanged += new EventHandler(this.AutoConnect2Vnet_CheckedChanged);
            // Reset2DefaultButton
            this.Reset2DefaultButton.Location = new Point(373, 225);
            this.Reset2DefaultButton.Name = "Reset2DefaultButton";
            this.Reset2DefaultButton.Size = new Size(188, 27);
            this.Reset2DefaultButton.TabIndex = 6;
            this.Reset2DefaultButton.Text = "Reset to Default";
            this.Reset2DefaultButton.UseVisualStyleBackColor = true;
            this.Reset2DefaultButton.Click += new EventHandler(this.Reset2DefaultButton_Click);
            // EnableStatisticsTrack
            this.EnableStatisticsTrack.AutoSize = true;
            this.EnableStatisticsTrack.Location = new Point(43, 85);
            this.EnableStatisticsTrack.Name = "EnableStatisticsTrack";
            this.EnableStatisticsTrack.Size = new Size(182, 20);
            this.EnableStatisticsTrack.TabIndex = 1;
            this.EnableStatisticsTrack.Text = "Enable Statistics Tracking";
            this.EnableStatisticsTrack.UseVisualStyleBackColor = true;
            this.EnableStatisticsTrack.CheckedChanged += new EventHandler(this.EnableStatisticsTrack_CheckedChanged);
            // SelectLastPlayed
            this.SelectLastPlayed.AutoSize = true;
            this.SelectLastPlayed.Location = new Point(43, 59);
            this.SelectLastPlayed.Name = "SelectLastPlayed";
            this.SelectLastPlayed.Size = new Size(246, 20);
            this.SelectLastPlayed.TabIndex = 0;
            this.SelectLastPlayed.Text = "Select Last Played Station on Startup";
            this.SelectLastPlayed.UseVisualStyleBackColor = true;
            this.SelectLastPlayed.CheckedChanged += new EventHandler(this.SelectLastPlayed_CheckedChanged);
            // AutoRate
            this.AutoRate.AutoSize = true;
            this.AutoRate.Location = new Point(70, 137);
            this.AutoRate.Name = "AutoRate";
            this.AutoRate.Size = new Size(138, 20);
            this.AutoRate.TabIndex = 3;
            this.AutoRate.Text = "Auto-Rate Stations";
            this.AutoRate.UseVisualStyleBackColor = true;
            this.AutoRate.CheckedChanged += new EventHandler(this.AutoRate_CheckedChanged);
            // TrackStatsonMute
            this.TrackStatsonMute.AutoSize = true;
            this.TrackStatsonMute.Location = new Point(70, 111);
            this.TrackStatsonMute.Name = "TrackStatsonMute";
            this.TrackStatsonMute.Size = new Size(191, 20);
            this.TrackStatsonMute.TabIndex = 2;
            this.TrackStatsonMute.Text = "Track Statistics while Muted";
            this.TrackStatsonMute.UseVisualStyleBackColor = true;
            this.TrackStatsonMute.CheckedChanged += new EventHandler(this.TrackStatsonMute_CheckedChanged);
            // StationsTab
            this.StationsTab.Controls.Add(this.RlistButtonInfo);
            this.StationsTab.Controls.Add(this.UploadRlistButton);
            this.StationsTab.Controls.Add(this.RenameRlistButton);
            this.StationsTab.Controls.Add(this.SortButton);
            this.StationsTab.Controls.Add(this.DeleteAStation);
            this.StationsTab.Controls.Add(this.RemoveRlistButton);
            this.StationsTab.Controls.Add(this.AddRlistButton);
            this.StationsTab.Controls.Add(this.RadioListBox);
            this.StationsTab.Controls.Add(this.DownAButton);
            this.StationsTab.Controls.Add(this.UpAButton);
            this.StationsTab.Controls.Add(this.ResetImage);
            this.StationsTab.Controls.Add(this.ClearImage);
            this.StationsTab.Controls.Add(this.ClearAFields);
            this.StationsTab.Controls.Add(this.ResetAFields);
            this.StationsTab.Controls.Add(this.AddNewAStation);
            this.StationsTab.Controls.Add(this.ChangeImage);
            this.StationsTab.Controls.Add(this.AStatImage);
            this.StationsTab.Controls.Add(this.label4);
            this.StationsTab.Controls.Add(this.label3);
            this.StationsTab.Controls.Add(this.label2);
            this.StationsTab.Controls.Add(this.label1);
            this.StationsTab.Controls.Add(this.AStatURL);
            this.StationsTab.Controls.Add(this.AStatStream);
            this.StationsTab.Controls.Add(this.AStatName);
            this.StationsTab.Controls.Add(this.ApplyAStatChanges);
            this.StationsTab.Controls.Add(this.ActiveStationList);
            this.StationsTab.Location = new Point(4, 25);
            this.StationsTab.Name = "StationsTab";
            this.StationsTab.Size = new Size(594, 287);
            this.StationsTab.TabIndex = 2;
            this.StationsTab.Text = "Stations";
            this.StationsTab.UseVisualStyleBackColor = true;
            // ButtonImages
            this.ButtonImages.ImageStream = (ImageListStreamer)resources.GetObject("ButtonImages.ImageStream");
            this.ButtonImages.TransparentColor = Color.White;
            this.ButtonImages.Images.SetKeyName(0, "UP");
            this.ButtonImages.Images.SetKeyName(1, "DOWN");
            this.ButtonImages.Images.SetKeyName(2, "SORT");
            this.ButtonImages.Images.SetKeyName(3, "ADD");
            this.ButtonImages.Images.SetKeyName(4, "RENAME");
            this.ButtonImages.Images.SetKeyName(5, "DELETE");
            this.ButtonImages.Images.SetKeyName(6, "UPLOAD");
            // RlistButtonInfo
            this.RlistButtonInfo.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.RlistButtonInfo.Location = new Point(375, 8);
            this.RlistButtonInfo.Name = "RlistButtonInfo";
            this.RlistButtonInfo.Size = new Size(215, 34);
            this.RlistButtonInfo.TabIndex = 20;
            this.RlistButtonInfo.TextAlign = ContentAlignment.MiddleCenter;
            // UploadRlistButton
            this.UploadRlistButton.AutoSize = true;
            this.UploadRlistButton.ImageKey = "UPLOAD";
            this.UploadRlistButton.ImageList = this.ButtonImages;
            this.UploadRlistButton.Location = new Point(333, 6);
            this.UploadRlistButton.Name = "UploadRlistButton";
            this.UploadRlistButton.Size = new Size(36, 36);
            this.UploadRlistButton.TabIndex = 4;
            this.UploadRlistButton.UseVisualStyleBackColor = true;
            this.UploadRlistButton.Click += new EventHandler(this.UploadRlistButton_Click);
            this.UploadRlistButton.MouseEnter += new EventHandler(this.UploadRlistButton_MouseEnter);
            this.UploadRlistButton.MouseLeave += new EventHandler(this.RlistButton_MouseLeave);
            // RenameRlistButton
            this.RenameRlistButton.AutoSize = true;
            this.RenameRlistButton.ImageKey = "RENAME";
            this.RenameRlistButton.ImageList = this.ButtonImages;
            this.RenameRlistButton.Location = new Point(294, 6);
            this.RenameRlistButton.Name = "RenameRlistButton";
            this.RenameRlistButton.Size = new Size(36, 36);
            this.RenameRlistButton.TabIndex = 3;
            this.RenameRlistButton.UseVisualStyleBackColor = true;
            this.RenameRlistButton.Click += new EventHandler(this.RenameRlistButton_Click);
            this.RenameRlistButton.MouseEnter += new EventHandler(this.RenameRlistButton_MouseEnter);
            this.RenameRlistButton.MouseLeave += new EventHandler(this.RlistButton_MouseLeave);
            // SortButton
            this.SortButton.AutoSize = true;
            this.SortButton.ContextMenuStrip = this.SortingMenu;
            this.SortButton.ImageKey = "SORT";
            this.SortButton.ImageList = this.ButtonImages;
            this.SortButton.Location = new Point(7, 45);
            this.SortButton.Name = "SortButton";
            this.SortButton.Size = new Size(36, 37);
            this.SortButton.TabIndex = 16;
            this.SortButton.UseVisualStyleBackColor = true;
            this.SortButton.MouseClick += new MouseEventHandler(this.SortButton_MouseClick);
            // SortingMenu
            this.SortingMenu.Items.AddRange(new ToolStripItem[]
            {
                this.SortNameAZ,
                this.SortNameZA,
                this.SortTime09,
                this.SortTime90,
                this.Hits09,
                this.Hits90,
                this.Rating05,
                this.Rating50,
                this.Frequency09,
                this.Frequency90
            });
            this.SortingMenu.Name = "SortingMenu";
            this.SortingMenu.Size = new Size(168, 224);
            this.SortingMenu.Opening += new CancelEventHandler(this.SortingMenu_Opening);
            // SortNameAZ
            this.SortNameAZ.Name = "SortNameAZ";
            this.SortNameAZ.Size = new Size(167, 22);
            this.SortNameAZ.Text = "Name (A-Z)";
            this.SortNameAZ.Click += new EventHandler(this.SortNameAZ_Click);
            // SortNameZA
            this.SortNameZA.Name = "SortNameZA";
            this.SortNameZA.Size = new Size(167, 22);
            this.SortNameZA.Text = "Name (Z-A)";
            this.SortNameZA.Click += new EventHandler(this.SortNameZA_Click);
            // SortTime09
            this.SortTime09.Name = "SortTime09";
            this.SortTime09.Size = new Size(167, 22);
            this.SortTime09.Text = "Time Played (0-9)";
            this.SortTime09.Click += new EventHandler(this.SortTime09_Click);
            // SortTime90
            this.SortTime90.Name = "SortTime90";
            this.SortTime90.Size = new Size(167, 22);
            this.SortTime90.Text = "Time Played (9-0)";
            this.SortTime90.Click += new EventHandler(this.SortTime90_Click);
            // Hits09
            this.Hits09.Name = "Hits09";
            this.Hits09.Size = new Size(167, 22);
            this.Hits09.Text = "Hits (0-9)";
            this.Hits09.Click += new EventHandler(this.Hits09_Click);
            // Hits90
            this.Hits90.Name = "Hits90";
            this.Hits90.Size = new Size(167, 22);
            this.Hits90.Text = "Hits (9-0)";
            this.Hits90.Click += new EventHandler(this.Hits90_Click);
            // Rating05
            this.Rating05.Name = "Rating05";
            this.Rating05.Size = new Size(167, 22);
            this.Rating05.Text = "Rating (0-5)";
            this.Rating05.Click += new EventHandler(this.Rating05_Click);
            // Rating50
            this.Rating50.Name = "Rating50";
            this.Rating50.Size = new Size(167, 22);
            this.Rating50.Text = "Rating (5-0)";
            this.Rating50.Click += new EventHandler(this.Rating50_Click);
            // Frequency09
            this.Frequency09.Name = "Frequency09";
            this.Frequency09.Size = new Size(167, 22);
            this.Frequency09.Text = "Frequency (0-9)";
            this.Frequency09.Click += new EventHandler(this.Frequency09_Click);
            // Frequency90
            this.Frequency90.Name = "Frequency90";
            this.Frequency90.Size = new Size(167, 22);
            this.Frequency90.Text = "Frequency (9-0)";
            this.Frequency90.Click += new EventHandler(this.Frequency90_Click);
            // DeleteAStation
            this.DeleteAStation.Location = new Point(219, 245);
            this.DeleteAStation.Name = "DeleteAStation";
            this.DeleteAStation.Size = new Size(120, 25);
            this.DeleteAStation.TabIndex = 13;
            this.DeleteAStation.Text = "Delete Station";
            this.DeleteAStation.UseVisualStyleBackColor = true;
            this.DeleteAStation.Click += new EventHandler(this.DeleteAStation_Click);
            // RemoveRlistButton
            this.RemoveRlistButton.AutoSize = true;
            this.RemoveRlistButton.ImageKey = "DELETE";
            this.RemoveRlistButton.ImageList = this.ButtonImages;
            this.RemoveRlistButton.Location = new Point(216, 6);
            this.RemoveRlistButton.Name = "RemoveRlistButton";
            this.RemoveRlistButton.Size = new Size(36, 36);
            this.RemoveRlistButton.TabIndex = 1;
            this.RemoveRlistButton.UseVisualStyleBackColor = true;
            this.RemoveRlistButton.Click += new EventHandler(this.RemoveRlistButton_Click);
            this.RemoveRlistButton.MouseEnter += new EventHandler(this.RemoveRlistButton_MouseEnter);
            this.RemoveRlistButton.MouseLeave += new EventHandler(this.RlistButton_MouseLeave);
            // AddRlistButton
            this.AddRlistButton.AutoSize = true;
            this.AddRlistButton.ImageKey = "ADD";
            this.AddRlistButton.ImageList = this.ButtonImages;
            this.AddRlistButton.Location = new Point(255, 6);
            this.AddRlistButton.Name = "AddRlistButton";
            this.AddRlistButton.Size = new Size(36, 36);
            this.AddRlistButton.TabIndex = 2;
            this.AddRlistButton.UseVisualStyleBackColor = true;
            this.AddRlistButton.Click += new EventHandler(this.AddRlistButton_Click);
            this.AddRlistButton.MouseEnter += new EventHandler(this.AddRlistButton_MouseEnter);
            this.AddRlistButton.MouseLeave += new EventHandler(this.RlistButton_MouseLeave);
            // RadioListBox
            this.RadioListBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.RadioListBox.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.RadioListBox.FormattingEnabled = true;
            this.RadioListBox.Location = new Point(7, 8);
            this.RadioListBox.Name = "RadioListBox";
            this.RadioListBox.Size = new Size(203, 32);
            this.RadioListBox.TabIndex = 0;
            this.RadioListBox.SelectedIndexChanged += new EventHandler(this.RadioListBox_SelectedIndexChanged);
            this.RadioListBox.KeyPress += new KeyPressEventHandler(this.RadioListBox_KeyPress);
            this.RadioListBox.Leave += new EventHandler(this.RadioListBox_Leave);
            // DownAButton
            this.DownAButton.AutoSize = true;
            this.DownAButton.ImageKey = "DOWN";
            this.DownAButton.ImageList = this.ButtonImages;
            this.DownAButton.Location = new Point(7, 163);
            this.DownAButton.Name = "DownAButton";
            this.DownAButton.Size = new Size(36, 39);
            this.DownAButton.TabIndex = 18;
            this.DownAButton.UseVisualStyleBackColor = true;
            this.DownAButton.Click += new EventHandler(this.DownAButton_Click);
            // UpAButton
            this.UpAButton.AutoSize = true;
            this.UpAButton.BackgroundImageLayout = ImageLayout.None;
            this.UpAButton.ImageKey = "UP";
            this.UpAButton.ImageList = this.ButtonImages;
            this.UpAButton.Location = new Point(7, 111);
            this.UpAButton.Name = "UpAButton";
            this.UpAButton.Size = new Size(36, 39);
            this.UpAButton.TabIndex = 17;
            this.UpAButton.UseVisualStyleBackColor = true;
            this.UpAButton.Click += new EventHandler(this.UpAButton_Click);
            // ResetImage
            this.ResetImage.AutoSize = true;
            this.ResetImage.Location = new Point(380, 206);
            this.ResetImage.Name = "ResetImage";
            this.ResetImage.Size = new Size(85, 16);
            this.ResetImage.TabIndex = 11;
            this.ResetImage.TabStop = true;
            this.ResetImage.Text = "Reset Image";
            this.ResetImage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ResetImage_LinkClicked);
            // ClearImage
            this.ClearImage.AutoSize = true;
            this.ClearImage.Location = new Point(380, 190);
            this.ClearImage.Name = "ClearImage";
            this.ClearImage.Size = new Size(81, 16);
            this.ClearImage.TabIndex = 10;
            this.ClearImage.TabStop = true;
            this.ClearImage.Text = "Clear Image";
            this.ClearImage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ClearImage_LinkClicked);
            // ClearAFields
            this.ClearAFields.Location = new Point(383, 127);
            this.ClearAFields.Name = "ClearAFields";
            this.ClearAFields.Size = new Size(100, 27);
            this.ClearAFields.TabIndex = 8;
            this.ClearAFields.Text = "Clear Fields";
            this.ClearAFields.UseVisualStyleBackColor = true;
            this.ClearAFields.Click += new EventHandler(this.ClearAFields_Click);
            // ResetAFields
            this.ResetAFields.Location = new Point(483, 127);
            this.ResetAFields.Name = "ResetAFields";
            this.ResetAFields.Size = new Size(100, 27);
            this.ResetAFields.TabIndex = 9;
            this.ResetAFields.Text = "Reset Fields";
            this.ResetAFields.UseVisualStyleBackColor = true;
            this.ResetAFields.Click += new EventHandler(this.ResetAFields_Click);
            // AddNewAStation
            this.AddNewAStation.Location = new Point(345, 246);
            this.AddNewAStation.Name = "AddNewAStation";
            this.AddNewAStation.Size = new Size(120, 25);
            this.AddNewAStation.TabIndex = 14;
            this.AddNewAStation.Text = "Add New Station";
            this.AddNewAStation.UseVisualStyleBackColor = true;
            this.AddNewAStation.Click += new EventHandler(this.AddNewAStation_Click);
            // ChangeImage
            this.ChangeImage.AutoSize = true;
            this.ChangeImage.Location = new Point(380, 222);
            this.ChangeImage.Name = "ChangeImage";
            this.ChangeImage.Size = new Size(105, 16);
            this.ChangeImage.TabIndex = 12;
            this.ChangeImage.TabStop = true;
            this.ChangeImage.Text = "Change Image...";
            this.ChangeImage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ChangeImage_LinkClicked);
            // AStatImage
            this.AStatImage.Location = new Point(268, 128);
            this.AStatImage.Name = "AStatImage";
            this.AStatImage.Size = new Size(110, 110);
            this.AStatImage.SizeMode = PictureBoxSizeMode.StretchImage;
            this.AStatImage.TabIndex = 9;
            this.AStatImage.TabStop = false;
            // label4
            this.label4.AutoSize = true;
            this.label4.Location = new Point(219, 132);
            this.label4.Name = "label4";
            this.label4.Size = new Size(49, 16);
            this.label4.TabIndex = 8;
            this.label4.Text = "Image:";
            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new Point(221, 102);
            this.label3.Name = "label3";
            this.label3.Size = new Size(61, 16);
            this.label3.TabIndex = 7;
            this.label3.Text = "Website:";
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new Point(221, 80);
            this.label2.Name = "label2";
            this.label2.Size = new Size(54, 16);
            this.label2.TabIndex = 6;
            this.label2.Text = "Stream:";
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new Point(225, 58);
            this.label1.Name = "label1";
            this.label1.Size = new Size(48, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "Name:";
            // AStatURL
            this.AStatURL.Location = new Point(283, 99);
            this.AStatURL.Name = "AStatURL";
            this.AStatURL.Size = new Size(301, 22);
            this.AStatURL.TabIndex = 7;
            this.AStatURL.TextChanged += new EventHandler(this.AStatURL_TextChanged);
            // AStatStream
            this.AStatStream.Location = new Point(277, 77);
            this.AStatStream.Name = "AStatStream";
            this.AStatStream.Size = new Size(307, 22);
            this.AStatStream.TabIndex = 6;
            this.AStatStream.TextChanged += new EventHandler(this.AStatStream_TextChanged);
            // AStatName
            this.AStatName.Location = new Point(277, 55);
            this.AStatName.Name = "AStatName";
            this.AStatName.Size = new Size(307, 22);
            this.AStatName.TabIndex = 5;
            this.AStatName.TextChanged += new EventHandler(this.AStatName_TextChanged);
            // ApplyAStatChanges
            this.ApplyAStatChanges.Location = new Point(471, 245);
            this.ApplyAStatChanges.Name = "ApplyAStatChanges";
            this.ApplyAStatChanges.Size = new Size(120, 26);
            this.ApplyAStatChanges.TabIndex = 15;
            this.ApplyAStatChanges.Text = "Apply Changes";
            this.ApplyAStatChanges.UseVisualStyleBackColor = true;
            this.ApplyAStatChanges.Click += new EventHandler(this.ApplyAStatChanges_Click);
            // ActiveStationList
            this.ActiveStationList.FormattingEnabled = true;
            this.ActiveStationList.ItemHeight = 16;
            this.ActiveStationList.Location = new Point(49, 45);
            this.ActiveStationList.Name = "ActiveStationList";
            this.ActiveStationList.Size = new Size(161, 228);
            this.ActiveStationList.TabIndex = 4;
            this.ActiveStationList.SelectedIndexChanged += new EventHandler(this.ActiveStationList_SelectedIndexChanged);
            // CloseButton
            this.CloseButton.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.CloseButton.Location = new Point(412, 334);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new Size(201, 27);
            this.CloseButton.TabIndex = 1;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new EventHandler(this.CloseButton_Click);
            // OptionsInfo
            this.OptionsInfo.AutoSize = true;
            this.OptionsInfo.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.OptionsInfo.Location = new Point(12, 337);
            this.OptionsInfo.Name = "OptionsInfo";
            this.OptionsInfo.Size = new Size(313, 20);
            this.OptionsInfo.TabIndex = 2;
            this.OptionsInfo.Text = "Warning: Changes are automatically saved!";
            // Form3
            this.AllowDrop = true;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(623, 370);
            base.Controls.Add(this.CloseButton);
            base.Controls.Add(this.OptionsInfo);
            base.Controls.Add(this.Tabs);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.Name = "Form3";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Options";
            base.FormClosing += new FormClosingEventHandler(this.Form3_FormClosing);
            base.Load += new EventHandler(this.Form3_Load);
            this.Tabs.ResumeLayout(false);
            this.GeneralTab.ResumeLayout(false);
            this.GeneralTab.PerformLayout();
            this.StationsTab.ResumeLayout(false);
            this.StationsTab.PerformLayout();
            this.SortingMenu.ResumeLayout(false);
            ((ISupportInitialize)this.AStatImage).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Settings come first. Load_RadioListBox then selects index 0, which raises
        /// RadioListBox_SelectedIndexChanged and loads Favorites into the station list.
        /// </summary>
        private void Form3_Load(object sender, EventArgs e)
        {
            this.Load_Settings();
            this.Load_RadioListBox();
        }

        /// <summary>
        /// Rebuilds the combo with Favorites at index 0 and then one entry per .rls file. Clearing
        /// the items drops the selection, so setting index 0 afterwards fires a selection change
        /// and reloads Favorites.
        /// </summary>
        public void Load_RadioListBox()
        {
            this.RadioListBox.Items.Clear();
            this.RadioListBox.Items.Add("Favorites");
            this.RadioListBox.SelectedIndex = 0;
            // The folder is created here so GetFiles does not fail on first run and so later file
            // creation in AddRlistButton_Click has a place to go.
            if (!Directory.Exists("Stations/Radiolists/"))
            {
                Directory.CreateDirectory("Stations/Radiolists/");
            }
            string[] files = Directory.GetFiles("Stations/Radiolists/", "*.rls");
            for (int i = 0; i < files.Length; i++)
            {
                // Strips the four-character ".rls" extension. For example,
                // "Stations/Radiolists/Rock.rls" becomes "Rock.rls" (8 characters) and then
                // Substring(0, 4) gives "Rock".
                string fileName = Path.GetFileName(files[i]);
                this.RadioListBox.Items.Add(fileName.Substring(0, fileName.Length - 4));
            }
            this.Check_Text_Change();
        }

        /// <summary>
        /// Runs whenever the chosen radiolist changes, including the programmatic selections made
        /// in Load_RadioListBox and AddRlistButton_Click.
        /// </summary>
        private void RadioListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ActiveStationList.Items.Clear();
            if (this.RadioListBox.SelectedIndex == 0)
            {
                // Favorites is built from the main form's favorite menu rather than read from a
                // file here.
                this.ActiveRadiolist = new Radiolist(this.MainForm.FavoriteMenu.Favorite);
            }
            else
            {
                // The combo text doubles as the list name, so it also decides which .rls file is
                // loaded and where Save_Radiolist writes later.
                this.ActiveRadiolist = new Radiolist(this.RadioListBox.Text, "", 50);
                this.ActiveRadiolist.Load_Stations("Stations/Radiolists/" + this.RadioListBox.Text + ".rls");
            }
            // Statistics are loaded before the rows are filled, so the playtime, hits and rating
            // sorts have values to compare.
            this.Load_Statistics();
            // Only the first StationsCount slots are shown. Slots beyond it are ignored even if
            // they are not null.
            for (int i = 0; i < this.ActiveRadiolist.StationsCount; i++)
            {
                this.ActiveStationList.Items.Add(this.ActiveRadiolist.Station_List[i].Name);
            }
            this.Check_Text_Change();
        }

        /// <summary>
        /// Loads the selected station into the edit fields. If the fields hold text that was typed
        /// but not applied, the user is first asked whether to discard it.
        /// </summary>
        private void ActiveStationList_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Check_Text_Change();
            // A selection of -1 happens when the list is cleared, when the last row is deleted,
            // and when the No answer below resets the selection. In each case this handler returns
            // here.
            if (this.ActiveStationList.SelectedIndex < 0)
            {
                return;
            }
            // AddNewAStation being enabled signals that the fields differ from the stored station
            // (or are a complete new entry), as computed by Check_Text_Change.
            if (this.AddNewAStation.Enabled)
            {
                Station station = this.ActiveRadiolist.Station_List[this.ActiveStationList.SelectedIndex];
                // Compares the fields with the newly selected station. If they already match, no
                // prompt is needed.
                if (station != null && (station.Name != this.AStatName.Text || station.Stream != this.AStatStream.Text || station.Website != this.AStatURL.Text))
                {
                    bool hasChanges = true;
                    // The prompt is suppressed when the fields came from another radiolist, or
                    // when they exactly match some station in this list, meaning they were loaded
                    // and never edited.
                    for (int i = 0; i < this.ActiveStationList.Items.Count; i++)
                    {
                        if (this.ActiveRadiolist.Name != this.ListofAStation)
                        {
                            hasChanges = false;
                            break;
                        }
                        if (this.AStatName.Text == this.ActiveRadiolist.Station_List[i].Name && this.AStatStream.Text == this.ActiveRadiolist.Station_List[i].Stream && this.AStatURL.Text == this.ActiveRadiolist.Station_List[i].Website)
                        {
                            hasChanges = false;
                            break;
                        }
                    }
                    if (hasChanges)
                    {
                        DialogResult dialogResult = MessageBox.Show("Discard current changes?", "V-Radio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dialogResult == DialogResult.No)
                        {
                            // Setting -1 re-enters this handler, which returns early. The fields
                            // therefore keep the unapplied text.
                            this.ActiveStationList.SelectedIndex = -1;
                            this.Check_Text_Change();
                            return;
                        }
                    }
                }
            }
            this.Check_Up_Down_A_Buttons();
            int selectedIndex = this.ActiveStationList.SelectedIndex;
            string imageFolder;
            // Builds the image path for the station. For list "Rock" and station "Jazz" this is
            // "Stations/Images/Rock/Jazz.png"; for Favorites it is
            // "Stations/Favorites/Images/Jazz.png".
            if (this.RadioListBox.SelectedIndex == 0)
            {
                imageFolder = "Stations/Favorites/Images";
            }
            else
            {
                imageFolder = "Stations/Images/" + this.RadioListBox.Text;
            }
            string imagePath = imageFolder + "/" + this.ActiveRadiolist.Station_List[selectedIndex].Name + ".png";
            if (Directory.Exists(imageFolder) && File.Exists(imagePath))
            {
                this.AStatImage.ImageLocation = imagePath;
            }
            else
            {
                // An empty ImageLocation is the marker for "no image". Check_Text_Change and
                // ApplyAStatChanges_Click test for it.
                this.AStatImage.ImageLocation = "";
            }
            this.AStatName.Text = this.ActiveRadiolist.Station_List[selectedIndex].Name;
            this.AStatStream.Text = this.ActiveRadiolist.Station_List[selectedIndex].Stream;
            this.AStatURL.Text = this.ActiveRadiolist.Station_List[selectedIndex].Website;
            // Remembers which list these fields came from, for the discard check above.
            this.ListofAStation = this.ActiveRadiolist.Name;
        }

        /// <summary>
        /// Each keystroke in any of the three fields re-evaluates the button states.
        /// </summary>
        private void AStatName_TextChanged(object sender, EventArgs e)
        {
            this.Check_Text_Change();
        }

        private void AStatStream_TextChanged(object sender, EventArgs e)
        {
            this.Check_Text_Change();
        }

        private void AStatURL_TextChanged(object sender, EventArgs e)
        {
            this.Check_Text_Change();
        }

        /// <summary>
        /// Central rule set for the Up, Down, Sort, Apply, Add and Delete buttons. It is called
        /// after nearly every change on the Stations tab.
        /// </summary>
        private void Check_Text_Change()
        {
            this.Check_Up_Down_A_Buttons();
            if (this.ActiveStationList.Items.Count == 0)
            {
                this.SortButton.Enabled = false;
            }
            else
            {
                this.SortButton.Enabled = true;
            }
            int selectedIndex = this.ActiveStationList.SelectedIndex;
            // With no row selected, only adding is possible. Name and stream must be non-blank,
            // but the website may be empty.
            if (selectedIndex < 0)
            {
                this.ApplyAStatChanges.Enabled = false;
                if (!string.IsNullOrWhiteSpace(this.AStatName.Text) && !string.IsNullOrWhiteSpace(this.AStatStream.Text) && this.RadioListBox.SelectedIndex >= 0)
                {
                    this.AddNewAStation.Enabled = true;
                }
                else
                {
                    this.AddNewAStation.Enabled = false;
                }
                this.DeleteAStation.Enabled = false;
                return;
            }
            string imageFolder;
            if (this.RadioListBox.SelectedIndex == 0)
            {
                imageFolder = "Stations/Favorites/Images/";
            }
            else
            {
                // Unlike the selection handler, this path ends in a slash, and it produces the
                // same full string for the image file.
                imageFolder = "Stations/Images/" + this.RadioListBox.Text + "/";
            }
            string imagePath = imageFolder + this.ActiveRadiolist.Station_List[selectedIndex].Name + ".png";
            // The image folder is created as a side effect, so later copies into it do not fail.
            if (!Directory.Exists(imageFolder))
            {
                Directory.CreateDirectory(imageFolder);
            }
            // Apply and Add are enabled when a text field differs or the image differs. The image
            // differs when a stored png exists but the box points elsewhere or is cleared, or when
            // the box shows an image and no png is stored. For example, picking a new file for a
            // station that has no png makes the last clause true.
            if (this.AStatName.Text != this.ActiveRadiolist.Station_List[selectedIndex].Name || this.AStatStream.Text != this.ActiveRadiolist.Station_List[selectedIndex].Stream || this.AStatURL.Text != this.ActiveRadiolist.Station_List[selectedIndex].Website || (this.AStatImage.ImageLocation != imagePath && File.Exists(imagePath)) || (this.AStatImage.ImageLocation != "" && !File.Exists(imagePath)))
            {
                this.ApplyAStatChanges.Enabled = true;
                this.AddNewAStation.Enabled = true;
            }
            else
            {
                this.ApplyAStatChanges.Enabled = false;
                this.AddNewAStation.Enabled = false;
            }
            // Delete only needs a selection, whether or not the fields have been edited.
            this.DeleteAStation.Enabled = true;
        }

        /// <summary>
        /// Validates the edit fields before they are applied or added. It shows a message and
        /// returns false on the first problem found.
        /// </summary>
        private bool Check_Valid_Entry(bool is_New_Entry = false)
        {
            if (string.IsNullOrWhiteSpace(this.AStatName.Text) || string.IsNullOrWhiteSpace(this.AStatStream.Text))
            {
                MessageBox.Show("Name and Stream Fields cannot be empty!", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // Save_Radiolist separates fields with commas and UploadRlistButton_Click wraps
            // entries in brackets, so these characters in a field would collide with those
            // separators.
            string fields = this.AStatName.Text + this.AStatStream.Text + this.AStatURL.Text;
            int position = 0;
            // A do-while is enough because the blank check above guarantees that the name, and so
            // the joined string, is not empty.
            do
            {
                if (fields[position] == ',' || fields[position] == '&' || fields[position] == '[')
                {
                    MessageBox.Show("Name, Stream and URL cannot contain the characters: ',' '&' '['", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                position++;
            }
            while (position < fields.Length);
            // A match on the name or on the stream counts as a duplicate. When editing, the
            // selected row itself is exempt; when adding, is_New_Entry removes that exemption. For
            // example, keeping row 2's own name while editing row 2 passes, but adding a station
            // with row 0's stream fails.
            for (int i = 0; i < this.ActiveStationList.Items.Count; i++)
            {
                if (this.ActiveRadiolist.Station_List[i].Name == this.AStatName.Text || this.ActiveRadiolist.Station_List[i].Stream == this.AStatStream.Text)
                {
                    if (i != this.ActiveStationList.SelectedIndex || is_New_Entry)
                    {
                        MessageBox.Show("Entry already exists!", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the edited fields into the selected station, moves or copies its image file as
        /// needed, and saves the list.
        /// </summary>
        private void ApplyAStatChanges_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.Check_Valid_Entry(false))
                {
                    return;
                }
                int selectedIndex = this.ActiveStationList.SelectedIndex;
                // Confirmation is asked only when the name changes, because the name keys the
                // image and statistics files.
                if (this.ActiveRadiolist.Station_List[selectedIndex].Name != this.AStatName.Text)
                {
                    DialogResult dialogResult = MessageBox.Show("Are you sure you want to apply changes on the current station?", "V-Radio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.No)
                    {
                        return;
                    }
                }
                string imageFolder;
                if (this.RadioListBox.SelectedIndex == 0)
                {
                    imageFolder = "Stations/Favorites/Images/";
                }
                else
                {
                    imageFolder = "Stations/Images/" + this.RadioListBox.Text + "/";
                }
                // The target image path uses the new name, so a renamed station's image ends up
                // under the new file name.
                string imagePath = imageFolder + this.AStatName.Text + ".png";
                if (!Directory.Exists(imageFolder))
                {
                    Directory.CreateDirectory(imageFolder);
                }
                // A png already exists under the target name, so it is moved aside to
                // "<name>oldpic.png" (replacing any earlier backup) before being replaced or
                // removed.
                if (File.Exists(imagePath))
                {
                    // The box shows some other image, so that image is copied in. If the chosen
                    // file has vanished, the backup is moved back so the station keeps its old
                    // image.
                    if (this.AStatImage.ImageLocation != "" && imagePath != this.AStatImage.ImageLocation)
                    {
                        if (File.Exists(imageFolder + this.AStatName.Text + "oldpic.png"))
                        {
                            File.Delete(imageFolder + this.AStatName.Text + "oldpic.png");
                        }
                        File.Move(imagePath, imageFolder + this.AStatName.Text + "oldpic.png");
                        if (File.Exists(this.AStatImage.ImageLocation))
                        {
                            File.Copy(this.AStatImage.ImageLocation, imagePath);
                        }
                        else
                        {
                            File.Move(imageFolder + this.AStatName.Text + "oldpic.png", imagePath);
                        }
                    }
                    else if (this.AStatImage.ImageLocation == "")
                    {
                        if (File.Exists(imageFolder + this.AStatName.Text + "oldpic.png"))
                        {
                            File.Delete(imageFolder + this.AStatName.Text + "oldpic.png");
                        }
                        File.Move(imagePath, imageFolder + this.AStatName.Text + "oldpic.png");
                    }
                }
                else if (this.AStatImage.ImageLocation != "")
                {
                    if (File.Exists(this.AStatImage.ImageLocation))
                    {
                        File.Copy(this.AStatImage.ImageLocation, imagePath);
                    }
                    if (this.ActiveRadiolist.Station_List[selectedIndex].Name != this.AStatName.Text)
                    {
                        File.Delete(imageFolder + this.ActiveRadiolist.Station_List[selectedIndex].Name + ".png");
                    }
                }
                // OriginalName is left untouched, so Save_Radiolist can still find and rename the
                // station's statistics file.
                this.ActiveRadiolist.Station_List[selectedIndex].Name = this.AStatName.Text;
                this.ActiveRadiolist.Station_List[selectedIndex].Stream = this.AStatStream.Text;
                this.ActiveRadiolist.Station_List[selectedIndex].Website = this.AStatURL.Text;
                // The new name is inserted at the same index and the old row, now at index + 1, is
                // removed. The row keeps its position and stays selected.
                this.ActiveStationList.Items.Insert(selectedIndex, this.AStatName.Text);
                this.ActiveStationList.SelectedIndex = selectedIndex;
                this.ActiveStationList.Items.RemoveAt(selectedIndex + 1);
                this.Check_Text_Change();
                this.Save_Radiolist(this.ActiveRadiolist);
            }
            catch
            {
                // Retry reruns the whole handler, including validation and the rename prompt.
                DialogResult dialogResult = MessageBox.Show("Failed to Apply Changes! Try Again!", "V-Radio", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (dialogResult == DialogResult.Retry)
                {
                    this.ApplyAStatChanges_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Nothing is written to disk here. The chosen path is kept in ImageLocation, and Apply or
        /// Add copies from it later.
        /// </summary>
        private void ChangeImage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "PNG Image Files (*.png)|*.png";
            openFileDialog.ShowDialog();
            // Cancelling the dialog leaves FileName empty, so the current image is kept.
            if (openFileDialog.FileName != "")
            {
                this.AStatImage.Image = Form1.Load_Image(openFileDialog.FileName);
                this.AStatImage.ImageLocation = openFileDialog.FileName;
            }
            openFileDialog.Dispose();
            this.Check_Text_Change();
        }

        /// <summary>
        /// Restores the three text fields from the stored station; their TextChanged handlers then
        /// update the buttons. The image is not reset here.
        /// </summary>
        private void ResetAFields_Click(object sender, EventArgs e)
        {
            if (this.ActiveStationList.SelectedIndex < 0)
            {
                return;
            }
            this.AStatName.Text = this.ActiveRadiolist.Station_List[this.ActiveStationList.SelectedIndex].Name;
            this.AStatStream.Text = this.ActiveRadiolist.Station_List[this.ActiveStationList.SelectedIndex].Stream;
            this.AStatURL.Text = this.ActiveRadiolist.Station_List[this.ActiveStationList.SelectedIndex].Website;
        }

        /// <summary>
        /// With no row selected, the blank name then disables Add through Check_Text_Change.
        /// </summary>
        private void ClearAFields_Click(object sender, EventArgs e)
        {
            this.AStatName.Text = "";
            this.AStatStream.Text = "";
            this.AStatURL.Text = "";
        }

        /// <summary>
        /// Points the box back at the stored png for the selected station, using the same path rule
        /// as the selection handler, or clears it if no png exists.
        /// </summary>
        private void ResetImage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.ActiveStationList.SelectedIndex < 0)
            {
                return;
            }
            string imageFolder;
            if (this.RadioListBox.SelectedIndex == 0)
            {
                imageFolder = "Stations/Favorites/Images";
            }
            else
            {
                imageFolder = "Stations/Images/" + this.RadioListBox.Text;
            }
            string imagePath = imageFolder + "/" + this.ActiveRadiolist.Station_List[this.ActiveStationList.SelectedIndex].Name + ".png";
            if (Directory.Exists(imageFolder) && File.Exists(imagePath))
            {
                this.AStatImage.ImageLocation = imagePath;
            }
            else
            {
                this.AStatImage.ImageLocation = "";
            }
            this.Check_Text_Change();
        }

        /// <summary>
        /// Only the display is cleared. Applying afterwards moves the stored png to the oldpic
        /// backup name.
        /// </summary>
        private void ClearImage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.AStatImage.Image = null;
            this.AStatImage.ImageLocation = "";
            this.Check_Text_Change();
        }

        /// <summary>
        /// Appends the edit fields as a new station at the end of the active list, stores its
        /// chosen image, saves the list and selects the new row.
        /// </summary>
        private void AddNewAStation_Click(object sender, EventArgs e)
        {
            if (!this.Check_Valid_Entry(true))
            {
                return;
            }
            // The list holds at most 50 stations, matching the 50 slots Load_Statistics scans.
            if (this.ActiveStationList.Items.Count >= 50)
            {
                MessageBox.Show("You cannot have more than 50 stations on a radiolist. Please create a new one!", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The next free slot is at index Items.Count. The name is also passed as the last
            // argument, which Save_Radiolist compares with Name as OriginalName.
            this.ActiveRadiolist.Station_List[this.ActiveStationList.Items.Count] = new Station(this.AStatName.Text, this.AStatStream.Text, this.AStatURL.Text, 0, 0, 0, this.AStatName.Text);
            string imageFolder;
            if (this.RadioListBox.SelectedIndex == 0)
            {
                imageFolder = "Stations/Favorites/Images/";
            }
            else
            {
                imageFolder = "Stations/Images/" + this.RadioListBox.Text + "/";
            }
            string imagePath = imageFolder + this.AStatName.Text + ".png";
            string oldImagePath = imageFolder + this.AStatName.Text + "oldpic.png";
            if (!Directory.Exists(imageFolder))
            {
                Directory.CreateDirectory(imageFolder);
            }
            // An existing png under this name is moved to the oldpic backup before the chosen
            // image is copied in.
            if (File.Exists(imagePath))
            {
                if (File.Exists(oldImagePath))
                {
                    File.Delete(oldImagePath);
                }
                File.Move(imagePath, oldImagePath);
            }
            if (File.Exists(this.AStatImage.ImageLocation))
            {
                File.Copy(this.AStatImage.ImageLocation, imagePath);
            }
            // The count grows only after the slot is filled, so Save_Radiolist includes the new
            // station.
            this.ActiveRadiolist.StationsCount++;
            this.ActiveStationList.Items.Add(this.AStatName.Text);
            // Selecting the new row reloads the fields from it, which leaves Apply and Add
            // disabled until the next edit.
            this.ActiveStationList.SelectedIndex = this.ActiveStationList.Items.Count - 1;
            this.Check_Text_Change();
            this.Save_Radiolist(this.ActiveRadiolist);
        }

        /// <summary>
        /// Writes the list as text. A "[stations]" line comes first, then one "name,stream,website"
        /// line per station, then "[end]". For example, one station gives three lines such as
        /// "[stations]", "Jazz,stream,site", "[end]".
        /// </summary>
        private void Save_Radiolist(Radiolist SavingRlist = null)
        {
            string folder;
            // The folder follows the combo selection, not the list passed in, so callers pass
            // ActiveRadiolist while the matching entry is selected.
            if (this.RadioListBox.SelectedIndex == 0)
            {
                folder = "Stations/Favorites/";
            }
            else
            {
                folder = "Stations/Radiolists/";
            }
            // StreamWriter overwrites the whole file on each save.
            TextWriter textWriter = new StreamWriter(folder + SavingRlist.Name + ".rls");
            textWriter.WriteLine("[stations]");
            for (int i = 0; i < SavingRlist.StationsCount; i++)
            {
                textWriter.WriteLine(SavingRlist.Station_List[i].Name + "," + SavingRlist.Station_List[i].Stream + "," + SavingRlist.Station_List[i].Website);
            }
            textWriter.WriteLine("[end]");
            textWriter.Flush();
            textWriter.Close();
            for (int j = 0; j < SavingRlist.StationsCount; j++)
            {
                // Moves the statistics file after a rename, but only when the old file exists and
                // the new name has no file yet, so existing statistics are never overwritten.
                if (SavingRlist.Station_List[j].OriginalName != SavingRlist.Station_List[j].Name && File.Exists("Stations/Statistics/" + SavingRlist.Station_List[j].OriginalName + ".txt") && !File.Exists("Stations/Statistics/" + SavingRlist.Station_List[j].Name + ".txt"))
                {
                    File.Move("Stations/Statistics/" + SavingRlist.Station_List[j].OriginalName + ".txt", "Stations/Statistics/" + SavingRlist.Station_List[j].Name + ".txt");
                }
                if (File.Exists("Stations/Images/" + SavingRlist.Station_List[j].Name + "temp.png"))
                {
                    File.Delete("Stations/Images/" + SavingRlist.Station_List[j].Name + "temp.png");
                }
            }
        }

        /// <summary>
        /// Reached only while Up is enabled, which requires index 1 or more. The station is swapped
        /// with the one above it in the array. In the list box, the row above is moved to just
        /// below the selected row, so for selection 3 the item at 2 goes to 3 and the selected
        /// station now sits at 2.
        /// </summary>
        private void UpAButton_Click(object sender, EventArgs e)
        {
            int selectedIndex = this.ActiveStationList.SelectedIndex;
            Station station = this.ActiveRadiolist.Station_List[selectedIndex - 1];
            this.ActiveRadiolist.Station_List[selectedIndex - 1] = this.ActiveRadiolist.Station_List[selectedIndex];
            this.ActiveRadiolist.Station_List[selectedIndex] = station;
            object item = this.ActiveStationList.Items[selectedIndex - 1];
            this.ActiveStationList.Items.RemoveAt(selectedIndex - 1);
            this.ActiveStationList.Items.Insert(selectedIndex, item);
            this.Check_Up_Down_A_Buttons();
            this.Save_Radiolist(this.ActiveRadiolist);
        }

        /// <summary>
        /// Mirror of the Up move. It requires an index no greater than Items.Count - 2, and the row
        /// below is moved above the selected row.
        /// </summary>
        private void DownAButton_Click(object sender, EventArgs e)
        {
            int selectedIndex = this.ActiveStationList.SelectedIndex;
            Station station = this.ActiveRadiolist.Station_List[selectedIndex];
            this.ActiveRadiolist.Station_List[selectedIndex] = this.ActiveRadiolist.Station_List[selectedIndex + 1];
            this.ActiveRadiolist.Station_List[selectedIndex + 1] = station;
            object item = this.ActiveStationList.Items[selectedIndex + 1];
            this.ActiveStationList.Items.RemoveAt(selectedIndex + 1);
            this.ActiveStationList.Items.Insert(selectedIndex, item);
            this.Check_Up_Down_A_Buttons();
            this.Save_Radiolist(this.ActiveRadiolist);
        }

        /// <summary>
        /// Up is enabled from index 1 and Down up to Items.Count - 2. For example, with 5 rows
        /// index 0 disables Up, and index 4 disables Down because 4 &gt; 3.
        /// </summary>
        private void Check_Up_Down_A_Buttons()
        {
            if (this.ActiveStationList.SelectedIndex < 0)
            {
                this.UpAButton.Enabled = false;
                this.DownAButton.Enabled = false;
                return;
            }
            if (this.ActiveStationList.SelectedIndex < 1)
            {
                this.UpAButton.Enabled = false;
            }
            else
            {
                this.UpAButton.Enabled = true;
            }
            if (this.ActiveStationList.SelectedIndex > this.ActiveStationList.Items.Count - 2)
            {
                this.DownAButton.Enabled = false;
                return;
            }
            this.DownAButton.Enabled = true;
        }

        /// <summary>
        /// Removes the selected station from the array and the list box after confirmation, then
        /// saves. The station's image and statistics files stay on disk.
        /// </summary>
        private void DeleteAStation_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = MessageBox.Show("Really Delete " + this.ActiveStationList.Text + "?", "V-Radio", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (dialogResult == DialogResult.No)
            {
                return;
            }
            int selectedIndex = this.ActiveStationList.SelectedIndex;
            this.ActiveRadiolist.Station_List[selectedIndex] = null;
            // The later stations are shifted left one slot, and the lower count keeps the last
            // slot out of saves and displays.
            this.ActiveRadiolist.StationsCount--;
            for (int i = selectedIndex; i < this.ActiveStationList.Items.Count - 1; i++)
            {
                this.ActiveRadiolist.Station_List[i] = this.ActiveRadiolist.Station_List[i + 1];
            }
            this.ActiveStationList.Items.RemoveAt(selectedIndex);
            // The next row becomes selected, or the previous one when the last row was deleted.
            // Deleting the only row leaves -1.
            if (this.ActiveStationList.Items.Count > selectedIndex)
            {
                this.ActiveStationList.SelectedIndex = selectedIndex;
            }
            else
            {
                this.ActiveStationList.SelectedIndex = selectedIndex - 1;
            }
            this.Save_Radiolist(this.ActiveRadiolist);
            this.Check_Text_Change();
        }

        /// <summary>
        /// Direction true means ascending, so a swap is needed when First sorts after Second. For
        /// example, ("b", "a", true) swaps. string.Compare uses the current culture's ordering.
        /// </summary>
        private bool Need_Swap(string First, string Second, bool Direction)
        {
            return (Direction && string.Compare(First, Second) > 0) || (!Direction && string.Compare(First, Second) < 0);
        }

        /// <summary>
        /// Same ascending and descending rule for numeric values. Equal values never swap, so ties
        /// keep their order.
        /// </summary>
        private bool Need_Swap(int First, int Second, bool Direction)
        {
            return (Direction && First > Second) || (!Direction && First < Second);
        }

        private bool Need_Swap(double First, double Second, bool Direction)
        {
            return (Direction && First > Second) || (!Direction && First < Second);
        }

        private double[] Create_Frequency_Table()
        {
            double[] frequencies = new double[this.ActiveRadiolist.StationsCount];
            for (int i = 0; i < this.ActiveRadiolist.StationsCount; i++)
            {
                string number = "";
                for (int j = this.ActiveRadiolist.Station_List[i].Name.Length - 1; j >= 0; j--)
                {
                    char c = this.ActiveRadiolist.Station_List[i].Name[j];
                    // Scanning stops at the first character from the end that is neither a digit
                    // nor a dot, so only the name's tail is read.
                    if ((c < '0' || c > '9') && c != '.')
                    {
                        break;
                    }
                    number = c + number;
                }
                try
                {
                    frequencies[i] = Convert.ToDouble(number);
                }
                catch
                {
                    frequencies[i] = 0.0;
                }
            }
            return frequencies;
        }

        /// <summary>
        /// Bubble sort that runs Items.Count - 1 full passes, comparing neighbours and swapping
        /// through SwapAStations. The array, the list box rows and the frequency table stay
        /// aligned.
        /// </summary>
        private void Sort(SortType SType, bool Direction)
        {
            double[] frequencies = null;
            if (SType == SortType.Frequency)
            {
                frequencies = this.Create_Frequency_Table();
            }
            // The selected station is remembered by name because sorting moves rows. Setting the
            // list box Text afterwards selects the row with that name again.
            string selectedName = this.ActiveStationList.Text;
            // Items.Count stands for the station count here because the rows mirror the array.
            for (int i = 0; i < this.ActiveStationList.Items.Count - 1; i++)
            {
                for (int j = 0; j < this.ActiveStationList.Items.Count - 1; j++)
                {
                    bool swap = false;
                    if (SType == SortType.Name)
                    {
                        swap = this.Need_Swap(this.ActiveRadiolist.Station_List[j].Name, this.ActiveRadiolist.Station_List[j + 1].Name, Direction);
                    }
                    else if (SType == SortType.Playtime)
                    {
                        swap = this.Need_Swap(this.ActiveRadiolist.Station_List[j].PlayTime, this.ActiveRadiolist.Station_List[j + 1].PlayTime, Direction);
                    }
                    else if (SType == SortType.Hits)
                    {
                        swap = this.Need_Swap(this.ActiveRadiolist.Station_List[j].Hits, this.ActiveRadiolist.Station_List[j + 1].Hits, Direction);
                    }
                    else if (SType == SortType.Rating)
                    {
                        swap = this.Need_Swap(this.ActiveRadiolist.Station_List[j].Rating, this.ActiveRadiolist.Station_List[j + 1].Rating, Direction);
                    }
                    else if (SType == SortType.Frequency)
                    {
                        swap = this.Need_Swap(frequencies[j], frequencies[j + 1], Direction);
                    }
                    if (swap)
                    {
                        this.SwapAStations(j, frequencies);
                    }
                }
            }
            this.ActiveStationList.Text = selectedName;
            this.Save_Radiolist(this.ActiveRadiolist);
            this.Check_Up_Down_A_Buttons();
        }

        /// <summary>
        /// Sort menu handlers pass true for ascending (A-Z, 0-9, 0-5) and false for descending.
        /// </summary>
        private void SortNameAZ_Click(object sender, EventArgs e)
        {
            this.Sort(SortType.Name, true);
        }

        private void SortNameZA_Click(object sender, EventArgs e)
        {
            this.Sort(SortType.Name, false);
        }

        /// <summary>
        /// Reads each station's statistics file from Stations/Statistics, named after the station.
        /// Playtime, hits and rating are taken from "[tag] value," tokens, and fields without a
        /// token keep their current values.
        /// </summary>
        public void Load_Statistics()
        {
            // All 50 slots are scanned and empty ones skipped, rather than stopping at
            // StationsCount.
            for (int i = 0; i < 50; i++)
            {
                if (this.ActiveRadiolist.Station_List[i] != null && File.Exists("Stations/Statistics/" + this.ActiveRadiolist.Station_List[i].Name + ".txt"))
                {
                    TextReader textReader = new StreamReader("Stations/Statistics/" + this.ActiveRadiolist.Station_List[i].Name + ".txt");
                    string line = "";
                    string playTime = "";
                    string hits = "";
                    string rating = "";
                    while ((line = textReader.ReadLine()) != null)
                    {
                        string tag = "";
                        int j = 0;
                        // Reads one tag up to a space. A known tag then takes the characters after
                        // the space up to a comma. For example, "[playtime] 3600,[hits]
                        // 12,[rating] 4" yields "3600", "12" and "4".
                        while (j + 1 < line.Length)
                        {
                            while (j < line.Length && line[j] != ' ')
                            {
                                tag += line[j++];
                            }
                            if (tag == "[playtime]")
                            {
                                for (j++; j < line.Length && line[j] != ','; j++)
                                {
                                    playTime += line[j];
                                }
                            }
                            if (tag == "[hits]")
                            {
                                for (j++; j < line.Length && line[j] != ','; j++)
                                {
                                    hits += line[j];
                                }
                            }
                            if (tag == "[rating]")
                            {
                                for (j++; j < line.Length && line[j] != ','; j++)
                                {
                                    rating += line[j];
                                }
                            }
                            // Skips the comma or space ending the token and resets the tag before
                            // the next one.
                            j++;
                            tag = "";
                        }
                    }
                    if (playTime != "")
                    {
                        this.ActiveRadiolist.Station_List[i].PlayTime = Convert.ToInt32(playTime);
                    }
                    if (hits != "")
                    {
                        this.ActiveRadiolist.Station_List[i].Hits = Convert.ToInt32(hits);
                    }
                    if (rating != "")
                    {
                        this.ActiveRadiolist.Station_List[i].Rating = Convert.ToInt32(rating);
                    }
                    textReader.Close();
                }
            }
        }

        private void SortTime09_Click(object sender, EventArgs e)
        {
            this.Sort(SortType.Playtime, true);
        }

        private void SortTime90_Click(object sender, EventArgs e)
        {
            this.Sort(SortType.Playtime, false);
        }

        /// <summary>
        /// Swaps stations j and j + 1 in the array and, for frequency sorts, in the table. The list
        /// box row is copied to j + 2 and the original removed: rows [A, B, C] with j = 0 become
        /// [A, B, A, C] and then [B, A, C].
        /// </summary>
        private void SwapAStations(int j, double[] Freq = null)
        {
            Station station = this.ActiveRadiolist.Station_List[j];
            this.ActiveRadiolist.Station_List[j] = this.ActiveRadiolist.Station_List[j + 1];
            this.ActiveRadiolist.Station_List[j + 1] = station;
            if (Freq != null)
            {
                double frequency = Freq[j];
                Freq[j] = Freq[j + 1];
                Freq[j + 1] = frequency;
            }
            this.ActiveStationList.Items.Insert(j + 2, this.ActiveStationList.Items[j]);
            this.ActiveStationList.Items.RemoveAt(j);
        }

        private void Rating05_Click(object sender, EventArgs e)
        {
            this.Sort(SortType.Rating, true);
        }

        private void Rating50_Click(object sender, EventArgs e)
        {
            this.Sort(SortType.Rating, false);
        }

        /// <summary>
        /// Deletes only the .rls file. The list's image folder is left, and reloading the combo
        /// returns the selection to Favorites.
        /// </summary>
        private void RemoveRlistButton_Click(object sender, EventArgs e)
        {
            if (this.RadioListBox.SelectedIndex < 0)
            {
                return;
            }
            if (this.RadioListBox.SelectedIndex == 0)
            {
                MessageBox.Show("You cannot delete Favorites!", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            DialogResult dialogResult = MessageBox.Show("Really Delete " + this.RadioListBox.Text + "?", "V-Radio", MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
            if (dialogResult == DialogResult.No)
            {
                return;
            }
            File.Delete("Stations/Radiolists/" + this.RadioListBox.Text + ".rls");
            this.Load_RadioListBox();
        }

        /// <summary>
        /// Settings.ini holds header lines, each followed by a value line, and lines[++i] consumes
        /// that value line. Unknown lines are ignored. All lines are read into memory first, so the
        /// saves triggered by each Checked change cannot lose values still to be read.
        /// </summary>
        public void Load_Settings()
        {
            try
            {
                string[] lines = File.ReadAllLines("Settings/Settings.ini");
                for (int i = 0; i < lines.Length; i++)
                {
                    if (!string.IsNullOrWhiteSpace(lines[i]))
                    {
                        string line;
                        if ((line = lines[i]) != null)
                        {
                            if (!(line == "[Select on Startup]"))
                            {
                                if (!(line == "[Enable Statistics]"))
                                {
                                    if (!(line == "[Track Stats on Mute]"))
                                    {
                                        if (!(line == "[Auto Rate Stats]"))
                                        {
                                            if (!(line == "[Auto Connect]"))
                                            {
                                                if (line == "[Show when Minimized]")
                                                {
                                                    this.ShowInTaskbarWhileMinimized.Checked = Convert.ToBoolean(lines[++i]);
                                                }
                                            }
                                            else
                                            {
                                                this.AutoConnect2Vnet.Checked = Convert.ToBoolean(lines[++i]);
                                            }
                                        }
                                        else
                                        {
                                            this.AutoRate.Checked = Convert.ToBoolean(lines[++i]);
                                        }
                                    }
                                    else
                                    {
                                        this.TrackStatsonMute.Checked = Convert.ToBoolean(lines[++i]);
                                    }
                                }
                                else
                                {
                                    this.EnableStatisticsTrack.Checked = Convert.ToBoolean(lines[++i]);
                                }
                            }
                            else
                            {
                                this.SelectLastPlayed.Checked = Convert.ToBoolean(lines[++i]);
                            }
                        }
                    }
                }
            }
            catch
            {
                this.Reset2DefaultButton_Click(null, null);
            }
        }

        /// <summary>
        /// Writes all six header and value pairs in a fixed order. Convert.ToString produces "True"
        /// or "False", which Load_Settings reads back. Nothing here creates the Settings folder.
        /// </summary>
        public void Save_Settings()
        {
            string[] contents = new string[]
			{
				"[Select on Startup]",
				Convert.ToString(this.SelectLastPlayed.Checked),
				"[Enable Statistics]",
				Convert.ToString(this.EnableStatisticsTrack.Checked),
				"[Track Stats on Mute]",
				Convert.ToString(this.TrackStatsonMute.Checked),
				"[Auto Rate Stats]",
				Convert.ToString(this.AutoRate.Checked),
				"[Auto Connect]",
				Convert.ToString(this.AutoConnect2Vnet.Checked),
				"[Show when Minimized]",
				Convert.ToString(this.ShowInTaskbarWhileMinimized.Checked)
			};
            File.WriteAllLines("Settings/Settings.ini", contents);
        }

        /// <summary>
        /// Each checkbox change rewrites the whole settings file with the current state of all six
        /// boxes.
        /// </summary>
        private void SelectLastPlayed_CheckedChanged(object sender, EventArgs e)
        {
            this.Save_Settings();
        }

        private void AutoPlayLastPlayed_CheckedChanged(object sender, EventArgs e)
        {
            this.Save_Settings();
        }

        private void EnableStatisticsTrack_CheckedChanged(object sender, EventArgs e)
        {
            this.Save_Settings();
        }

        private void TrackStatsonMute_CheckedChanged(object sender, EventArgs e)
        {
            this.Save_Settings();
        }

        private void AutoRate_CheckedChanged(object sender, EventArgs e)
        {
            this.Save_Settings();
        }

        private void ShareStatsonVnet_CheckedChanged(object sender, EventArgs e)
        {
            this.Save_Settings();
        }

        private void AutoConnect2Vnet_CheckedChanged(object sender, EventArgs e)
        {
            this.Save_Settings();
        }

        /// <summary>
        /// Restores the default values. Each box whose value changes fires its handler, so the file
        /// is rewritten. Load_Settings also calls this with null arguments.
        /// </summary>
        private void Reset2DefaultButton_Click(object sender, EventArgs e)
        {
            this.SelectLastPlayed.Checked = true;
            this.EnableStatisticsTrack.Checked = true;
            this.TrackStatsonMute.Checked = false;
            this.AutoRate.Checked = false;
            this.AutoConnect2Vnet.Checked = true;
            this.ShowInTaskbarWhileMinimized.Checked = false;
        }

        /// <summary>
        /// Creates an empty radiolist under the first unused name. If NewRlist1 and NewRlist2
        /// exist, the loop stops at NewRlist3.
        /// </summary>
        private void AddRlistButton_Click(object sender, EventArgs e)
        {
            string folder = "Stations/Radiolists/";
            int number = 1;
            while (File.Exists(folder + "NewRlist" + number + ".rls"))
            {
                number++;
            }
            File.Create(folder + "NewRlist" + number + ".rls").Close();
            this.Load_RadioListBox();
            // Selecting the new entry by text loads the empty list. The user is then put straight
            // into renaming it.
            this.RadioListBox.Text = "NewRlist" + number;
            this.RenameRlistButton_Click(null, null);
        }

        /// <summary>
        /// Renaming is done in place: the combo becomes editable, and the new name is committed in
        /// RadioListBox_Leave on focus loss or Enter.
        /// </summary>
        private void RenameRlistButton_Click(object sender, EventArgs e)
        {
            if (this.RadioListBox.SelectedIndex < 0)
            {
                return;
            }
            if (this.RadioListBox.SelectedIndex == 0)
            {
                MessageBox.Show("You cannot rename the Favorites!", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            this.RadioListBox.DropDownStyle = ComboBoxStyle.DropDown;
            this.RadioListBox.Focus();
        }

        /// <summary>
        /// Commits or discards an in-place rename. It does nothing unless the combo is in editable
        /// mode.
        /// </summary>
        private void RadioListBox_Leave(object sender, EventArgs e)
        {
            if (this.RadioListBox.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                return;
            }
            // The rename goes ahead only when the name changed and no other entry already has it.
            // The image folder and the .rls file both move to the new name.
            if (this.RadioListBox.Text != this.ActiveRadiolist.Name && this.RadioListBox.Items.IndexOf(this.RadioListBox.Text) < 0)
            {
                DialogResult dialogResult = MessageBox.Show("Do you really wanna rename " + this.ActiveRadiolist.Name + " to " + this.RadioListBox.Text + " ?", "V-Radio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    string newName = this.RadioListBox.Text;
                    if (Directory.Exists("Stations/Images/" + this.ActiveRadiolist.Name))
                    {
                        Directory.Move("Stations/Images/" + this.ActiveRadiolist.Name, "Stations/Images/" + this.RadioListBox.Text);
                    }
                    string folder = "Stations/Radiolists/";
                    File.Move(folder + this.ActiveRadiolist.Name + ".rls", folder + this.RadioListBox.Text + ".rls");
                    // Updating the name keeps later Save_Radiolist calls writing to the renamed
                    // file.
                    this.ActiveRadiolist.Name = this.RadioListBox.Text;
                    this.Load_RadioListBox();
                    this.RadioListBox.Text = newName;
                }
            }
            else if (this.RadioListBox.Text != this.ActiveRadiolist.Name)
            {
                MessageBox.Show("A Radiolist with the name " + this.RadioListBox.Text + " already exists!", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Covers every outcome: after a rename this is the new name, and after a cancel or a
            // name clash it is the old one. The combo then goes back to a fixed list.
            this.RadioListBox.Text = this.ActiveRadiolist.Name;
            this.RadioListBox.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Enter commits the rename straight away. The later Leave then returns early because the
        /// combo is no longer editable.
        /// </summary>
        private void RadioListBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.RadioListBox_Leave(sender, null);
            }
        }

        /// <summary>
        /// A left click opens the sort menu at the click point. A right click opens it through the
        /// button's ContextMenuStrip.
        /// </summary>
        private void SortButton_MouseClick(object sender, MouseEventArgs e)
        {
            this.SortingMenu.Show(this.SortButton, e.X, e.Y);
        }

        /// <summary>
        /// Keeps the menu closed while sorting is disabled, which is the case when the list has no
        /// rows.
        /// </summary>
        private void SortingMenu_Opening(object sender, CancelEventArgs e)
        {
            if (!this.SortButton.Enabled)
            {
                this.SortingMenu.Close();
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Copies the six settings to the main form's fields and makes it refresh its stars,
        /// radiolist menu and favorites so edits made here take effect.
        /// </summary>
        private void Update_Main_Form()
        {
            this.MainForm.SelectonStartup = this.SelectLastPlayed.Checked;
            this.MainForm.TrackStats = this.EnableStatisticsTrack.Checked;
            this.MainForm.TrackonMute = this.TrackStatsonMute.Checked;
            this.MainForm.AutoRateStations = this.AutoRate.Checked;
            this.MainForm.AutoConnectonStartup = this.AutoConnect2Vnet.Checked;
            this.MainForm.ShowInTaskbarWhenMinimized = this.ShowInTaskbarWhileMinimized.Checked;
            this.MainForm.Update_Stars(this.MainForm.ActiveStation, 0);
            this.MainForm.RlistMenu.Load_Rlists();
            this.MainForm.RlistMenu.Update_Interface();
            this.MainForm.FavoriteMenu.Load_Favorites();
        }

        private void Hits09_Click(object sender, EventArgs e)
        {
            this.Sort(SortType.Hits, true);
        }

        private void Hits90_Click(object sender, EventArgs e)
        {
            this.Sort(SortType.Hits, false);
        }

        /// <summary>
        /// Runs on every way of closing the form, including CloseButton, so the main form is always
        /// updated.
        /// </summary>
        private void Form3_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Update_Main_Form();
        }

        private void ShowInTaskbarWhileMinimized_CheckedChanged(object sender, EventArgs e)
        {
            this.Save_Settings();
        }

        /// <summary>
        /// These hover handlers put a description in RlistButtonInfo, and RlistButton_MouseLeave
        /// clears it.
        /// </summary>
        private void RemoveRlistButton_MouseEnter(object sender, EventArgs e)
        {
            this.RlistButtonInfo.Text = "Delete Selected Radiolist";
        }

        private void AddRlistButton_MouseEnter(object sender, EventArgs e)
        {
            this.RlistButtonInfo.Text = "Create a New Radiolist";
        }

        private void RenameRlistButton_MouseEnter(object sender, EventArgs e)
        {
            this.RlistButtonInfo.Text = "Rename Selected Radiolist";
        }

        private void UploadRlistButton_MouseEnter(object sender, EventArgs e)
        {
            this.RlistButtonInfo.Text = "Upload Selected Radiolist";
        }

        private void RlistButton_MouseLeave(object sender, EventArgs e)
        {
            this.RlistButtonInfo.Text = "";
        }

        /// <summary>
        /// Sends the selected list to the server as one message, "[rlist_starts Name]" followed by
        /// one "[name,stream,website]" entry per station and then "[rlist_ends]". It needs an
        /// active connection and at least one station.
        /// </summary>
        private void UploadRlistButton_Click(object sender, EventArgs e)
        {
            if (!this.MainForm.is_Connected())
            {
                return;
            }
            if (this.RadioListBox.SelectedIndex < 0)
            {
                return;
            }
            int stationsCount = this.ActiveRadiolist.StationsCount;
            if (stationsCount == 0)
            {
                MessageBox.Show("You can't upload an empty radiolist!", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            string message = "[rlist_starts " + this.RadioListBox.Text + "]";
            for (int i = 0; i < stationsCount; i++)
            {
                message += "[" + this.ActiveRadiolist.Station_List[i].Name + "," + this.ActiveRadiolist.Station_List[i].Stream + "," + this.ActiveRadiolist.Station_List[i].Website + "]";
            }
            message += "[rlist_ends]";
            // The text is encoded by the main form's encoder and sent in a single Send call on its
            // client socket. The confirmation is shown without waiting for a reply.
            this.MainForm.client.Client.Send(this.MainForm.encoder.GetBytes(message));
            MessageBox.Show("The radiolist you selected has been successfully uploaded to the V-Net! It will become available when it's approved by the administator.", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Frequency sorts order stations by the number at the end of their names, ascending here
        /// and descending in Frequency90_Click.
        /// </summary>
        private void Frequency09_Click(object sender, EventArgs e)
        {
            this.Sort(SortType.Frequency, true);
        }

        private void Frequency90_Click(object sender, EventArgs e)
        {
            this.Sort(SortType.Frequency, false);
        }
    }
}
