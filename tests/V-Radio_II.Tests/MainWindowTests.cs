/*
 * Checks the main window right after start: the favorites pane shows with its slider while the
 * history is hidden. The pane buttons switch panes, and the options window opens with its two tabs
 * and seven button images.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace V_Radio_II.Tests
{
    public class MainWindowTests : ProgramTest
    {
        [Fact]
        public void Main_Window_Starts_With_Its_Panes_And_Opens_Options()
        {
            Form1 MainForm = Start();

            Assert.True(MainForm.Visible);
            Assert.All(MainForm.FavoriteMenu.FavoriteBox, Box => Assert.True(Box.Visible));
            Assert.True(MainForm.FavoriteMenu.SBar.Visible);
            Assert.False(MainForm.History.HistoryBox[0].Visible);

            // PaneButtons[1] shows the history and hides the favorites; PaneButtons[2] shows the
            // radiolists.
            MainForm.PaneButtons[1].PerformClick();
            Assert.True(MainForm.History.HistoryBox[0].Visible);
            Assert.False(MainForm.FavoriteMenu.FavoriteBox[0].Visible);
            MainForm.PaneButtons[2].PerformClick();
            Assert.True(MainForm.RlistMenu.RlistBox[0].Visible);

            Form3 Options = new Form3(MainForm);
            Options.Show();
            Assert.Equal(new[] { "General", "Stations" }, Options.Tabs.TabPages.Cast<TabPage>().Select(Tab => Tab.Text));
            Assert.Equal(7, Options.ButtonImages.Images.Count);
            Options.Close();
        }
    }
}
