/*
 * Tests the multi-select drag-and-drop list box in two ways: by calling its drag handlers
 * directly, and by driving a real mouse drag through xdotool. The nested DragListBox subclass
 * builds a multi-extended list on a shown form and records every Dropped operation. It feeds
 * DragEnter, DragOver and DragDrop in that order, with a data object under the format
 * "IDragDropSource", so one list's selection can be dropped on any list. The tests cover
 * reordering within a list, moving and copying between lists, refused drops, and how exceptions
 * from Dropped handlers surface.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxneMex.MultiDragListBox;
using Xunit;

namespace IxneMex.Tests
{
    public class MultiDragListBoxTests
    {
        /// <summary>Gives the test the drag events that the drag loop gives the control.</summary>
        private class DragListBox : MultiDragListBox.MultiDragListBox
        {
            /// <summary>
            /// Collects e.Operation from each Dropped event in order; tests call Single() on it, so
            /// exactly one drop notification per control is expected.
            /// </summary>
            public readonly List<DropOperation> Drops = new List<DropOperation>();

            /// <summary>
            /// MultiExtended lets several items be selected at once; adding the control to the
            /// shown form gives it a handle, so PointToScreen and GetItemRectangle return real
            /// positions.
            /// </summary>
            public DragListBox(Form form, params string[] items)
            {
                SelectionMode = SelectionMode.MultiExtended;
                Items.AddRange(items);
                Dropped += delegate(object sender, DroppedEventArgs e) { Drops.Add(e.Operation); };
                Height = 200;
                form.Controls.Add(this);
            }

            /// <summary>The screen point at which a drop lands before the item at index.</summary>
            public Point DropPoint(int index)
            {
                // For an index inside the list, the point is one pixel below the top of that item,
                // so it lands on that item. For an index equal to Items.Count, it is one pixel
                // above the client bottom, past the last item. X is 2 to stay just inside the left
                // edge. Example: with 4 items, index 4 gives the bottom point and the drop goes
                // after the last item.
                return PointToScreen(new Point(2, index < Items.Count ? GetItemRectangle(index).Top + 1 : ClientRectangle.Bottom - 1));
            }

            /// <summary>Drags the source's selection over this list and drops it before the item at index.</summary>
            public DragDropEffects Drop(IDragDropSource source, int index, int keyState = 1)
            {
                Point target = DropPoint(index);
                // The payload is the source control itself. keyState 1 is the left button alone,
                // and adding 8, as the copy test does, also holds Ctrl. All effects are allowed,
                // so the control alone picks the effect.
                DragEventArgs drag = new DragEventArgs(new DataObject("IDragDropSource", source), keyState, target.X, target.Y, DragDropEffects.All, DragDropEffects.None);
                // Enter then Over is the order the drag loop uses; the control sets drag.Effect
                // here, and DragDrop is raised only when it chose an effect.
                OnDragEnter(drag);
                OnDragOver(drag);
                if (drag.Effect != DragDropEffects.None)
                    OnDragDrop(drag);
                // Returned so tests can check the effect the control chose, None for a refused
                // drop.
                return drag.Effect;
            }

            public string[] Contents
            {
                // The items as strings in their current order, for comparing whole lists.
                get { return Items.Cast<string>().ToArray(); }
            }
        }

        private static Form NewForm()
        {
            // Shown so the lists get window handles and valid screen coordinates.
            Form form = new Form();
            form.Show();
            return form;
        }

        [Fact]
        public void ReorderMovesTheSelectionToTheDropPoint()
        {
            using (Form form = NewForm())
            {
                DragListBox list = new DragListBox(form, "a", "b", "c", "d");
                list.SetSelected(1, true);
                list.SetSelected(2, true);

                // Dropping b and c at index 4, past the end, moves them after d; they stay
                // selected at their new indices 2 and 3.
                Assert.Equal(DragDropEffects.Move, list.Drop(list, 4));

                Assert.Equal(new[] { "a", "d", "b", "c" }, list.Contents);
                Assert.Equal(new[] { 2, 3 }, list.SelectedIndices.Cast<int>());
                Assert.Equal(DropOperation.Reorder, list.Drops.Single());
            }
        }

        /// <summary>
        /// A real mouse drag, given to the X server with xdotool: press on the item at index from,
        /// move in steps, release where a drop lands before the item at index to. Mono's own
        /// ListBox mouse handling and drag loop see it as they see a user's.
        /// </summary>
        private static void MouseDrag(DragListBox list, int from, int to)
        {
            // The press is 20 pixels in from the left and halfway down the source item.
            Rectangle item = list.RectangleToScreen(list.GetItemRectangle(from));
            Point press = new Point(item.Left + 20, item.Top + item.Height / 2);
            int releaseY = list.DropPoint(to).Y;
            string moves = "";
            // Six moves cover the distance from the press row to the release row in equal steps.
            // The multiply comes before the divide, so the last step hits releaseY exactly:
            // press.Y 100 and releaseY 160 give 110, 120, and so on up to 160.
            for (int k = 1; k <= 6; k++)
                moves += " mousemove " + (press.X + 3) + " " + (press.Y + (releaseY - press.Y) * k / 6) + " sleep 0.1";
            // After mousedown, a small move of 2 pixels right and 1 down leaves the press point
            // before the vertical travel; the sleeps give the UI thread time to handle each event.
            // The wait ends once xdotool has exited and at least one drop is recorded.
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", "mousemove " + press.X + " " + press.Y + " sleep 0.2 mousedown 1 sleep 0.2"
                + " mousemove " + (press.X + 2) + " " + (press.Y + 1) + " sleep 0.1" + moves + " sleep 0.2 mouseup 1") { UseShellExecute = false }))
                WaitDialogTests.Within(() => xdotool.HasExited && list.Drops.Count > 0);
        }

        /// <summary>
        /// Indices are zero-based into Alpha to Foxtrot, and the press is on the last selected
        /// item. In the third case, Bravo and Delta are dropped at 6, the end, so both go after
        /// Foxtrot in their original order.
        /// </summary>
        [Theory]
        [InlineData(new[] { 1 }, 4, "Alpha,Charlie,Delta,Bravo,Echo,Foxtrot", "Bravo")]
        [InlineData(new[] { 4 }, 1, "Alpha,Echo,Bravo,Charlie,Delta,Foxtrot", "Echo")]
        [InlineData(new[] { 1, 3 }, 6, "Alpha,Charlie,Echo,Foxtrot,Bravo,Delta", "Bravo,Delta")]
        public void MouseDragReordersTheSelectionPressedOn(int[] selected, int to, string contents, string dropped)
        {
            using (Form form = NewForm())
            {
                DragListBox list = new DragListBox(form, "Alpha", "Bravo", "Charlie", "Delta", "Echo", "Foxtrot");
                List<object> droppedItems = new List<object>();
                // A second handler collects the dropped items themselves, beside the operations
                // that DragListBox records.
                list.Dropped += delegate(object sender, DroppedEventArgs e) { droppedItems.AddRange(e.DroppedItems); };
                foreach (int index in selected)
                    list.SetSelected(index, true);

                // Pressing on an item that is already selected must keep the whole multi-selection
                // for the drag, which the two-item case checks.
                MouseDrag(list, selected.Last(), to);

                Assert.Equal(contents, string.Join(",", list.Contents));
                Assert.Equal(DropOperation.Reorder, list.Drops.Single());
                Assert.Equal(dropped, string.Join(",", droppedItems));
            }
        }

        [Fact]
        public void MoveToAnotherListOfTheGroup()
        {
            using (Form form = NewForm())
            {
                // Both lists are in DragDropGroup "g", so the target accepts the source's items;
                // Left 200 keeps the two lists from overlapping.
                DragListBox source = new DragListBox(form, "a", "b", "c") { DragDropGroup = "g" };
                DragListBox target = new DragListBox(form, "x", "y") { DragDropGroup = "g", Left = 200 };
                source.SetSelected(1, true);

                // b is dropped before index 1, so it lands between x and y; the target reports
                // MoveToHere and the source MoveFromHere.
                Assert.Equal(DragDropEffects.Move, target.Drop(source, 1));

                Assert.Equal(new[] { "a", "c" }, source.Contents);
                Assert.Equal(new[] { "x", "b", "y" }, target.Contents);
                Assert.Equal(DropOperation.MoveToHere, target.Drops.Single());
                Assert.Equal(DropOperation.MoveFromHere, source.Drops.Single());
            }
        }

        /// <summary>
        /// There are two routes to a copy: a source that does not allow moves, dropped with the
        /// plain left button, or a movable source dropped with Ctrl held (8 + 1).
        /// </summary>
        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 8 + 1)]
        public void CopyLeavesTheSourceItsItems(bool sourceAllowsMove, int keyState)
        {
            using (Form form = NewForm())
            {
                DragListBox source = new DragListBox(form, "a", "b") { IsDragDropMoveSource = sourceAllowsMove };
                // Neither list sets DragDropGroup, so both keep the same default group.
                DragListBox target = new DragListBox(form, "x") { Left = 200 };
                source.SetSelected(0, true);

                Assert.Equal(DragDropEffects.Copy, target.Drop(source, 1, keyState));

                Assert.Equal(new[] { "a", "b" }, source.Contents);
                Assert.Equal(new[] { "x", "a" }, target.Contents);
                Assert.Equal(DropOperation.CopyToHere, target.Drops.Single());
                Assert.Equal(DropOperation.CopyFromHere, source.Drops.Single());
            }
        }

        [Theory]
        [InlineData("other group")]
        [InlineData("not a target")]
        [InlineData("sorted")]
        public void RefusedDropsGetNoEffect(string refusal)
        {
            using (Form form = NewForm())
            {
                DragListBox source = new DragListBox(form, "b", "a") { DragDropGroup = "g" };
                // Each case changes one condition: the target is put in group h, the target has
                // IsDragDropTarget off, or the source is sorted.
                DragListBox target = new DragListBox(form, "x") { DragDropGroup = refusal == "other group" ? "h" : "g", IsDragDropTarget = refusal != "not a target", Left = 200 };
                source.Sorted = refusal == "sorted";
                source.SetSelected(0, true);

                // In the sorted case the source is dropped on itself. In every case the effect is
                // None and neither list raises Dropped.
                Assert.Equal(DragDropEffects.None, (refusal == "sorted" ? source : target).Drop(source, 2));
                Assert.Empty(source.Drops.Concat(target.Drops));
            }
        }

        [Fact]
        public void DroppedHandlerFailureGoesToUnhandledExceptionOrIsThrown()
        {
            using (Form form = NewForm())
            {
                DragListBox list = new DragListBox(form, "a", "b");
                // This throwing handler runs after the recording handler that DragListBox adds in
                // its constructor.
                list.Dropped += delegate { throw new InvalidOperationException("handler failed"); };
                list.SetSelected(0, true);

                // With no UnhandledException subscriber, the handler's exception comes out of
                // OnDragDrop to the caller.
                Assert.Throws<InvalidOperationException>(() => list.Drop(list, 2));

                List<Exception> reported = new List<Exception>();
                // Once a subscriber is attached, the same failure goes to UnhandledException
                // instead of being thrown; a drop at index 0 still raises Dropped.
                list.UnhandledException += (sender, e) => reported.Add(e.Exception);
                list.Drop(list, 0);
                Assert.Equal("handler failed", reported.Single().Message);
            }
        }
    }
}
