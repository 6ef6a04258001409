/*
 * Adds scroll-thumb dragging and background image downloading to the radiolist pane.
 * ImageDownloader_DoWork runs on a BackgroundWorker thread, starts one asynchronous WebClient
 * download per station and polls the list's Remaining_Images counter, which each
 * Downloader_DownloadDataCompleted callback decrements. StateMutex guards that counter and
 * is_Downloading on both sides. Progress reports carry the radiolist's index instead of a
 * percentage. The progress and completion handlers repaint that list's row if it is visible, and
 * completion also reselects the list when it is the selected one.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Threading;


namespace V_Radio_II
{
    partial class Form1
    {
        public partial class RadiolistMenu : PaneMenu
        {
            private static int XLoc = 470;            

            public override void SBar_MouseMove(object sender, MouseEventArgs e)
            {
                // Dragging does nothing unless Mouse_Down is set and there are more lists than
                // visible rows.
                if (!Mouse_Down || Rlist.Length <= ShowingN)
                {
                    return;
                }
                int y = SBar.Top + e.Y - PosY_Clicked;

                if (y < BBar.Top + 1)
                {
                    y = BBar.Top + 1;
                }
                else if (y > BBar.Bottom - 1 - SBar.Height)
                {
                    y = BBar.Bottom - 1 - SBar.Height;
                }

                // Maps the thumb offset to a first index. With 20 lists, ShowingN 8 and 60 px of
                // free travel, offset 30 gives 30 * 13 / 60 = 6.
                int tempFirstIndex = (y - BBar.Top - 2) * (Rlist.Length - ShowingN + 1) / (BBar.Height - 2 - SBar.Height);

                if (tempFirstIndex != FirstIndexDisplayed)
                {
                    FirstIndexDisplayed = tempFirstIndex;
                    Update_Interface();
                }
                SBar.Top = y;
            }

            /// <summary>
            /// Exact, case-sensitive match on name; returns -1 when no list matches.
            /// </summary>
            public int Get_Rlist_Index(string RlistName)
            {
                int Index = -1;
                for (int i = 0; i < Rlist.Length; i++)
                {
                    if (Rlist[i].Name == RlistName)
                    {
                        Index = i;
                        break;
                    }
                }
                return Index;
            }

            public void ImageDownloader_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
            {
                Radiolist Rl = (Radiolist)e.Argument;

                // is_Downloading is checked and set under the mutex, so a second worker on the
                // same list returns early. That worker leaves no Result, which RunWorkerCompleted
                // ignores.
                StateMutex.WaitOne();
                if (Rl.is_Downloading)
                {
                    StateMutex.ReleaseMutex();
                    return;
                }
                Rl.is_Downloading = true;
                // The counter starts at the station count; each finished download decrements it,
                // whether or not it succeeded.
                Rl.Remaining_Images = Rl.StationsCount;
                StateMutex.ReleaseMutex();

                (sender as System.ComponentModel.BackgroundWorker).ReportProgress(Get_Rlist_Index(Rl.Name));

                // Downloads are started without waiting; StateArgs tells each callback which list
                // and station the bytes belong to.
                for (int i = 0; i < Rl.StationsCount; i++)
                {
                    StateArgs Args = new StateArgs();
                    Args.ImageID = i;
                    Args.Rlist = Rl;

                    WebClient Webclient = new WebClient();
                    Webclient.DownloadDataCompleted += new DownloadDataCompletedEventHandler(Downloader_DownloadDataCompleted);
                    Webclient.DownloadDataAsync(new Uri("http://www.stations.example/Stations/" + Rl.Station_List[i].Name + ".png"), Args);
                }

                // Polls every 50 ms and reports progress only when the counter has changed; with
                // zero stations the loop is skipped.
                int Remaining = Rl.Remaining_Images;

                while (Remaining > 0)
                {
                    StateMutex.WaitOne();
                    if (Rl.Remaining_Images != Remaining)
                    {
                        Remaining = Rl.Remaining_Images;
                        (sender as System.ComponentModel.BackgroundWorker).ReportProgress(Get_Rlist_Index(Rl.Name));
                    }
                    StateMutex.ReleaseMutex();

                    Thread.Sleep(50);
                }

                // Setting Result is what lets RunWorkerCompleted clear the flag and report
                // success.
                e.Result = Rl;
            }

            public void ImageDownloader_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
            {
                // ProgressPercentage holds the list index; subtracting the first displayed index
                // gives the visible row, so index 12 with FirstIndexDisplayed 10 is row 2.
                int Position = e.ProgressPercentage - FirstIndexDisplayed;
                if (Position >= 0 && Position < ShowingN)
                {
                    Update_Interface(Position);
                }
            }

            public void ImageDownloader_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
            {
                // A null Result means the worker returned early because the list was already
                // downloading.
                if (e.Result == null)
                {
                    return;
                }

                StateMutex.WaitOne();
                (e.Result as Radiolist).is_Downloading = false;
                StateMutex.ReleaseMutex();

                int Position = Get_Rlist_Index((e.Result as Radiolist).Name) - FirstIndexDisplayed;

                if (Position >= 0 && Position < ShowingN)
                {
                    Update_Interface(Position);
                }

                // Compares the list's index with SelectedIndex and, on a match, runs
                // Choose_Radiolist again with false.
                if (Position + FirstIndexDisplayed == SelectedIndex)
                {
                    Choose_Radiolist(SelectedIndex, false);
                }

                MessageBox.Show((e.Result as Radiolist).Name + " has been successfully updated!", "V-Radio", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            private void Downloader_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
            {
                (sender as WebClient).Dispose();
                StateMutex.WaitOne();
                ((StateArgs)e.UserState).Rlist.Remaining_Images--;
                StateMutex.ReleaseMutex();

                if (e.Error != null || e.Result == null || e.Result.Length == 0)
                {
                    return;
                }

                string ImageFolder = "Stations/Images/" + ((StateArgs)e.UserState).Rlist.Name + "/";
                string ImagePath = ImageFolder +
                    ((StateArgs)e.UserState).Rlist.Station_List[((StateArgs)e.UserState).ImageID].Name + ".png";

                // The station name is part of the file path, so a name resolving outside the
                // list's image folder is skipped.
                if (!Is_Inside_Folder(ImageFolder, ImagePath))
                {
                    return;
                }

                // Overwrites any existing image of the same name.
                File.WriteAllBytes(ImagePath, e.Result);
            }

            private static bool Is_Inside_Folder(string Folder, string FilePath)
            {
                string FullFolder = Path.GetFullPath(Folder);
                if (!FullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    FullFolder += Path.DirectorySeparatorChar;
                }
                return Path.GetFullPath(FilePath).StartsWith(FullFolder, StringComparison.OrdinalIgnoreCase);
            }            
        }
    }
}
