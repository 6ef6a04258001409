/*
 * Base class for panes that share a custom vertical scroll bar made of two PictureBoxes: a
 * fixed-width track (BBar) and a slider (SBar) placed over it. Subclasses supply hiding, showing
 * and redrawing. Hover on either box sets its flag and calls Update_Interface, and a press on the
 * slider records the drag state read by SBar_MouseMove overrides. MainForm must be set before
 * Create_Scroll_Bar, because the boxes are added to its controls. PaneManager switches between
 * panes so that only one is shown at a time.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace V_Radio_II
{
    partial class Form1
    {
        public abstract class PaneMenu
        {
            public Form1 MainForm;
            public bool Mouse_Down;
            public int PosY_Clicked;
            public PictureBox BBar;
            public PictureBox SBar;
            public Size BBar_Size;
            public bool BBar_is_Mouse_Over;
            public bool SBar_is_Mouse_Over;

            public void Create_Scroll_Bar(int Top, int Height, int Left)
            {
                // The track is always 12 pixels wide, and only its height comes from the caller.
                BBar_Size = new Size(12, Height);

                BBar = new PictureBox();
                BBar.Size = BBar_Size;
                BBar.Top = Top;
                BBar.Left = Left;
                BBar.MouseClick += new MouseEventHandler(BBar_MouseClick);
                BBar.MouseEnter += delegate { BBar_is_Mouse_Over = true; Update_Interface(); };
                BBar.MouseLeave += delegate { BBar_is_Mouse_Over = false; Update_Interface(); };

                SBar = new PictureBox();
                SBar.SizeMode = PictureBoxSizeMode.AutoSize;
                // The slider sits one pixel inside the track's top-left corner, so it is drawn
                // within the track's border.
                SBar.Top = Top + 1;
                SBar.Left = Left + 1;
                // PosY_Clicked is the Y offset inside the slider where the press happened, so a
                // drag override can keep the same grab point under the cursor.
                SBar.MouseDown += delegate(object sender, MouseEventArgs e) { Mouse_Down = true; PosY_Clicked = e.Y; };
                SBar.MouseUp += delegate { Mouse_Down = false; };
                SBar.MouseMove += new MouseEventHandler(SBar_MouseMove);
                SBar.MouseEnter += delegate { SBar_is_Mouse_Over = true; Update_Interface(); };
                SBar.MouseLeave += delegate { SBar_is_Mouse_Over = false; Update_Interface(); };

                MainForm.Controls.Add(SBar);
                MainForm.Controls.Add(BBar);
                // Brought to front so the slider stays above the track and is the one that
                // receives mouse input where they overlap.
                SBar.BringToFront();
            }

            public abstract void Hide_Pane();

            public abstract void Show_Pane();

            public abstract void Update_Interface();

            /// <summary>
            /// Empty virtual handlers give panes without scrolling a no-op; panes that scroll
            /// override them.
            /// </summary>
            public virtual void BBar_MouseClick(object sender, MouseEventArgs e)
            {
            }

            public virtual void SBar_MouseMove(object sender, MouseEventArgs e)
            {
            }

            public virtual void Scroll_List(int Step)
            {
            }
        }

        public class PaneManager
        {
            public PaneMenu[] Panes;
            public int ActivePane;

            /// <summary>
            /// Through params, callers can pass panes one by one. If an array is passed, that same
            /// array is kept, not copied.
            /// </summary>
            public PaneManager(params PaneMenu[] panes)
            {
                Panes = panes;
            }

            /// <summary>
            /// Every pane, including the target, is hidden before the chosen one is shown. An
            /// out-of-range Index throws only after all panes are already hidden, and ActivePane is
            /// left unchanged.
            /// </summary>
            public void Set_Pane(int Index)
            {
                for (int i = 0; i < Panes.Length; i++)
                {
                    Panes[i].Hide_Pane();
                }
                Panes[Index].Show_Pane();
                ActivePane = Index;
            }
        }
    }
}
