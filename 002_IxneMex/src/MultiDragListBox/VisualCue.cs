using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxneMex.MultiDragListBox
{
    /// <summary>
    /// Defines the visual cue helper class for drag-and-drop operations.
    /// </summary>
    public class VisualCue
    {
        /// <summary>
        /// Defines a value which when assigned to Index indicates no visual cue is necessary.
        /// </summary>
        public const int NoVisualCue = -1;

        /// <summary>
        /// The cue is drawn on the screen in screen coordinates, so it is not clipped to the list
        /// box.
        /// </summary>
        private ListBox _listBox;
        private int _index = NoVisualCue;

        public VisualCue(ListBox listBox)
        {
            _listBox = listBox;
        }

        /// <summary>
        /// Gets the index of where the visual cue is currently drawn.
        /// </summary>
        public int Index
        {
            get { return _index; }
        }

        /// <summary>
        /// Removes the visual cue without drawing a new one.
        /// </summary>
        public void Clear()
        {
            // Drawing inverts pixels, so drawing again at the stored index restores them.
            if (_index != NoVisualCue)
            {
                Draw(_index);
                _index = NoVisualCue;
            }
        }

        /// <summary>
        /// Clears any existing visual cue and draws a new one on the given item.
        /// </summary>
        /// <param name="itemIndex"></param>
        public void Draw(int itemIndex)
        {
            Rectangle rect;
            Point p1, p2, p3, p4;

            // Where a sorted list will place the items is unknown, so a two-pixel vertical line
            // runs down the left edge.
            if (_listBox.Sorted)
            {
                // draw a cue on either side (as we can't predict where it'll sort to)
                rect = _listBox.ClientRectangle;
                rect = _listBox.RectangleToScreen(rect);

                p1 = new Point(rect.Left, rect.Top);
                p2 = new Point(rect.Left, rect.Bottom);
                p3 = new Point(rect.Left+1, rect.Top);
                p4 = new Point(rect.Left+1, rect.Bottom);
            }
            else
            {
                // draw a cue on the current item
                if (_listBox.Items.Count == 0)
                {
                    // there are no items so draw the cue along the top of the list box
                    rect = _listBox.ClientRectangle;
                }
                else if (itemIndex < _listBox.Items.Count)
                {
                    // draw resting above the item
                    rect = _listBox.GetItemRectangle(itemIndex);
                }
                else
                {
                    // beyond the last item so draw resting below the last item
                    rect = _listBox.GetItemRectangle(_listBox.Items.Count - 1);
                    // An index past the end places the cue at the bottom of the last item.
                    rect.Y += rect.Height;
                }

                // adjust bounds so as not to draw cue across scrollbar
                rect.Y -= 1;
                if (rect.Y < _listBox.ClientRectangle.Y)
                    rect.Y = _listBox.ClientRectangle.Y;

                rect = _listBox.RectangleToScreen(rect);

                p1 = new Point(rect.Left, rect.Top);
                p2 = new Point(rect.Right, rect.Top);
                p3 = new Point(rect.Left, rect.Top+1);
                p4 = new Point(rect.Right, rect.Top+1);
            }

            // The DC comes from the whole screen and is released on every call, so no handle is
            // held between drags.
            IntPtr desktopDC = Win32.GetDC(IntPtr.Zero);
            // R2_NOT inverts pixels, so the same lines drawn twice leave the screen as it was.
            Win32.SetROP2(desktopDC, Win32.R2_NOT);
            Win32.MoveToEx(desktopDC, p1.X, p1.Y, IntPtr.Zero);
            Win32.LineTo(desktopDC, p2.X, p2.Y);
            Win32.MoveToEx(desktopDC, p3.X, p3.Y, IntPtr.Zero);
            Win32.LineTo(desktopDC, p4.X, p4.Y);
            Win32.ReleaseDC(IntPtr.Zero, desktopDC);
            // _index records the drawn position so Clear can erase it. Callers clear before
            // drawing, as OnDragOver does.
            _index = itemIndex;
        }
    }
}
