/*
 * Builds a row of N featured-station tiles on the form's WhatsHot container. Each tile is a
 * picture box with a play button and an add-to-favorites button beneath it. The constructor
 * creates and positions the controls, wires their click and hover events, and ends by calling
 * Update_Panel. Update_Panel shows or hides each tile depending on whether
 * VNetData.FeaturedStation holds a station at that index. Hover handlers write a caption into the
 * form's FeaturedLabel, and leaving any control clears it. Clicks hand the station and its image
 * to the main form's Set_Active_Station or FavoriteMenu.Add_Favorite, and give focus back to the
 * main form when the call returns true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace V_Radio_II {
    public class WhatsHotPanel {
        private Form3 SettingsForm;
        private short FeatN;
        public PictureBox[] Featured_Station_Box;
        public Button[] Play_Featured_Station, Set_Favorite_Featured_Station;
        public PictureBox Hot_Station_Box;
        public Button Listen_Hot_Station, Set_Favorite_Hot_Station;

        public WhatsHotPanel(Form3 sForm, short N = 5) {
            SettingsForm = sForm;
            // The 36 x 36 button size is also the unit for horizontal layout. Each tile column is
            // 3 * 36 + 10 = 118 px wide.
            Size bsz = new Size(36, 36);

            Hot_Station_Box = new PictureBox();
            Listen_Hot_Station = new Button();
            Set_Favorite_Hot_Station = new Button();

            FeatN = N;
            Featured_Station_Box = new PictureBox[N];
            Play_Featured_Station = new Button[N];
            Set_Favorite_Featured_Station = new Button[N];

            for (Int16 i = 0; i < N; ++i) {
                Featured_Station_Box[i] = new PictureBox();
                Play_Featured_Station[i] = new Button();
                Set_Favorite_Featured_Station[i] = new Button();

                Play_Featured_Station[i].Click += new System.EventHandler(this.Play_Featured_Station_Click);
                Set_Favorite_Featured_Station[i].Click += new System.EventHandler(this.Set_Favorite_Click);

                Play_Featured_Station[i].Size = bsz;
                Play_Featured_Station[i].Image = sForm.ButtonImages.Images["PLAY"];
                Set_Favorite_Featured_Station[i].Size = bsz;
                Set_Favorite_Featured_Station[i].Image = sForm.ButtonImages.Images["ADD2FAVORITES"];

                Featured_Station_Box[i].Size = new Size(75, 75);
                Featured_Station_Box[i].SizeMode = PictureBoxSizeMode.StretchImage;
                Featured_Station_Box[i].BorderStyle = BorderStyle.FixedSingle;
                Featured_Station_Box[i].Top = 135;
                // For i = 1 the box starts at 15 + 118 = 133.
                Featured_Station_Box[i].Left = 15 + (3 * bsz.Width + 10) * i;

                // The box is 75 px high with Top 135, so Bottom is 210 and both buttons sit at Top
                // 212.
                Play_Featured_Station[i].Top = Featured_Station_Box[i].Bottom + 2;
                Play_Featured_Station[i].Left = 14 + (3 * bsz.Width + 10) * i;
                Set_Favorite_Featured_Station[i].Top = Featured_Station_Box[i].Bottom + 2;
                // For i = 0 the play button spans 14 to 50, and the favorite button starts at 19 +
                // 36 = 55, leaving a 5 px gap.
                Set_Favorite_Featured_Station[i].Left = 19 + bsz.Width + (3 * bsz.Width + 10) * i;

                // All three controls of a tile share Object_MouseLeave, which clears the caption.
                Featured_Station_Box[i].MouseEnter += new EventHandler(FeaturedBox_MouseEnter);
                Featured_Station_Box[i].MouseLeave += new EventHandler(Object_MouseLeave);

                Play_Featured_Station[i].MouseEnter += new EventHandler(PlayFeatured_MouseEnter);
                Play_Featured_Station[i].MouseLeave += new EventHandler(Object_MouseLeave);

                Set_Favorite_Featured_Station[i].MouseEnter += new EventHandler(SetFavorite_MouseEnter);
                Set_Favorite_Featured_Station[i].MouseLeave += new EventHandler(Object_MouseLeave);

                // Add everything to Controls
                sForm.WhatsHot.Controls.AddRange(new Control[] { Featured_Station_Box[i], Play_Featured_Station[i],
                                                           Set_Favorite_Featured_Station[i]
                                                         });
            }

            // This initial call hides the slots that have no station yet, so empty tiles never
            // show at startup.
            Update_Panel();
        }

        /// <summary>
        /// The loop indexes FeaturedStation and FeaturedStationImage up to FeatN - 1, so both
        /// arrays need at least FeatN entries. A populated slot gets a 3D border, its image, and
        /// enabled buttons. A null slot is hidden and its buttons are disabled, so they cannot be
        /// clicked.
        /// </summary>
        public void Update_Panel() {
            for (int i = 0; i < FeatN; ++i) {
                if (SettingsForm.MainForm.VNetData.FeaturedStation[i] != null) {
                    Featured_Station_Box[i].Visible = true;
                    Featured_Station_Box[i].BorderStyle = BorderStyle.Fixed3D;
                    Featured_Station_Box[i].Image = SettingsForm.MainForm.VNetData.FeaturedStationImage[i];

                    Play_Featured_Station[i].Visible = true; Play_Featured_Station[i].Enabled = true;
                    Set_Favorite_Featured_Station[i].Visible = true; Set_Favorite_Featured_Station[i].Enabled = true;
                }
                else {
                    Featured_Station_Box[i].Visible = false;
                    Featured_Station_Box[i].BorderStyle = BorderStyle.FixedSingle;

                    Play_Featured_Station[i].Visible = false; Play_Featured_Station[i].Enabled = false;
                    Set_Favorite_Featured_Station[i].Visible = false; Set_Favorite_Featured_Station[i].Enabled = false;
                }
            }
        }

        /// <summary>
        /// The pressed button is found by comparing references against the play buttons, and its
        /// index selects the station and image. The loop returns after the first match.
        /// </summary>
        private void Play_Featured_Station_Click(Object sender, EventArgs e) {
            for (int i = 0; i < 5; ++i)
                if (sender == Play_Featured_Station[i]) {
                    if (SettingsForm.MainForm.Set_Active_Station(SettingsForm.MainForm.VNetData.FeaturedStation[i],
                                                                 SettingsForm.MainForm.VNetData.FeaturedStationImage[i])) SettingsForm.MainForm.Focus();
                    return;
                }
        }

        /// <summary>
        /// This matches the sender the same way as the play handler, then passes the station and
        /// image to the favorites menu.
        /// </summary>
        private void Set_Favorite_Click(Object sender, EventArgs e) {
            for (int i = 0; i < 5; ++i)
                if (sender == Set_Favorite_Featured_Station[i]) {
                    if (SettingsForm.MainForm.FavoriteMenu.Add_Favorite(SettingsForm.MainForm.VNetData.FeaturedStation[i],
                                                                        SettingsForm.MainForm.VNetData.FeaturedStationImage[i])) SettingsForm.MainForm.Focus();
                    return;
                }
        }

        /// <summary>
        /// The cast is valid because this handler is attached only to picture boxes. The caption
        /// shows the station's Name only when the slot holds a station.
        /// </summary>
        private void FeaturedBox_MouseEnter(object sender, EventArgs e) {
            for (Int16 i = 0; i < FeatN; ++i)
                if (Featured_Station_Box[i] == (PictureBox)sender && SettingsForm.MainForm.VNetData.FeaturedStation[i] != null)
                    SettingsForm.FeaturedLabel.Text = SettingsForm.MainForm.VNetData.FeaturedStation[i].Name;
        }

        private void PlayFeatured_MouseEnter(object sender, EventArgs e) {
            for (Int16 i = 0; i < FeatN; ++i)
                if (Play_Featured_Station[i] == (Button)sender && SettingsForm.MainForm.VNetData.FeaturedStation[i] != null)
                    SettingsForm.FeaturedLabel.Text = "Listen to " + SettingsForm.MainForm.VNetData.FeaturedStation[i].Name;
        }

        private void SetFavorite_MouseEnter(object sender, EventArgs e) {
            for (Int16 i = 0; i < FeatN; ++i)
                if (Set_Favorite_Featured_Station[i] == (Button)sender && SettingsForm.MainForm.VNetData.FeaturedStation[i] != null)
                    SettingsForm.FeaturedLabel.Text = "Add " + SettingsForm.MainForm.VNetData.FeaturedStation[i].Name + " to Favorites";
        }

        private void Object_MouseLeave(object sender, EventArgs e) {
            SettingsForm.FeaturedLabel.Text = "";
        }
    }
}
