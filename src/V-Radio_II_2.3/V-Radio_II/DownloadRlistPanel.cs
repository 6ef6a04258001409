/*
 * Builds two columns of text labels on the "Radiolists" tab and fills them with radiolist names
 * from the main form's VNetData. The constructor creates N labels per column, stacks them under
 * the form's RecAddedLabel and MostDownloadedLabel headings, and adds them to the tab page.
 * Update_Panel can then be called whenever that data changes: it blanks every label and writes the
 * current names into them. The labels belong to the tab page's control collection once they are
 * added.
 */
using System;
using System.Windows.Forms;

namespace V_Radio_II {
    public class DownloadRlistPanel {
        private Form3 SettingsForm;
        public int RecentlyAddedRlistN, MostDownloadedN;

        public Label[] RecentlyAddedRlist, MostDownloaded;

        public DownloadRlistPanel(Form3 sForm, int N = 5) {
            SettingsForm = sForm;
            RecentlyAddedRlistN = N; MostDownloadedN = N;
            RecentlyAddedRlist = new Label[N];
            MostDownloaded = new Label[N];

            for (int i = 0; i < N; ++i) {
                RecentlyAddedRlist[i] = new Label();
                RecentlyAddedRlist[i].AutoSize = true; RecentlyAddedRlist[i].Height = sForm.RecAddedLabel.Height;
                // Each label sits 2 px below its heading, and each following one is one label
                // height plus 1 px lower. For a heading whose Bottom is 40 and a height of 13, the
                // labels get Top values of 42, 56, 70 and so on.
                RecentlyAddedRlist[i].Top = sForm.RecAddedLabel.Bottom + 2 + i * (RecentlyAddedRlist[i].Height + 1);
                RecentlyAddedRlist[i].Left = sForm.RecAddedLabel.Left + 6;

                MostDownloaded[i] = new Label();
                MostDownloaded[i].AutoSize = true; MostDownloaded[i].Height = sForm.MostDownloadedLabel.Height;
                MostDownloaded[i].Top = sForm.MostDownloadedLabel.Bottom + 2 + i * (MostDownloaded[i].Height + 1);
                MostDownloaded[i].Left = sForm.MostDownloadedLabel.Left + 6;

                // Add to Control.Collection
                SettingsForm.VNetTabs.TabPages["Radiolists"].Controls.AddRange(new Control[] { RecentlyAddedRlist[i],
                                                                                               MostDownloaded[i]
                                                                                             });
            }

        }

        public void Update_Panel() {
            // The count is the smaller of the data length and the number of labels. With 3 names
            // and 5 labels, rI is 3 and the last two labels stay empty. Names beyond the fifth are
            // not shown.
            int rI = Math.Min(SettingsForm.MainForm.VNetData.RecentlyAddedRlist.Length, RecentlyAddedRlistN);
            int dI = Math.Min(SettingsForm.MainForm.VNetData.MostDownloadedRlist.Length, MostDownloadedN);
            // Clearing every label first stops names from an earlier call staying on screen when
            // the new list is shorter or has null entries.
            foreach (Label L in RecentlyAddedRlist) L.Text = "";
            foreach (Label L in MostDownloaded) L.Text = "";

            for (int i = 0; i < rI; ++i) if (SettingsForm.MainForm.VNetData.RecentlyAddedRlist[i] != null)
                    RecentlyAddedRlist[i].Text = SettingsForm.MainForm.VNetData.RecentlyAddedRlist[i];
            for (int i = 0; i < dI; ++i) if (SettingsForm.MainForm.VNetData.MostDownloadedRlist[i] != null)
                    MostDownloaded[i].Text = SettingsForm.MainForm.VNetData.MostDownloadedRlist[i];
        }
    }
}
