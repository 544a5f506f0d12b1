using System;
using System.Collections.Generic;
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
            public readonly List<DropOperation> Drops = new List<DropOperation>();

            public DragListBox(Form form, params string[] items)
            {
                SelectionMode = SelectionMode.MultiExtended;
                Items.AddRange(items);
                Dropped += delegate(object sender, DroppedEventArgs e) { Drops.Add(e.Operation); };
                Height = 200;
                form.Controls.Add(this);
            }

            /// <summary>Drags the source's selection over this list and drops it before the item at index.</summary>
            public DragDropEffects Drop(IDragDropSource source, int index, int keyState = 1)
            {
                Point target = PointToScreen(new Point(2, index < Items.Count ? GetItemRectangle(index).Top + 1 : ClientRectangle.Bottom - 1));
                DragEventArgs drag = new DragEventArgs(new DataObject("IDragDropSource", source), keyState, target.X, target.Y, DragDropEffects.All, DragDropEffects.None);
                OnDragEnter(drag);
                OnDragOver(drag);
                if (drag.Effect != DragDropEffects.None)
                    OnDragDrop(drag);
                return drag.Effect;
            }

            public string[] Contents
            {
                get { return Items.Cast<string>().ToArray(); }
            }
        }

        private static Form NewForm()
        {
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

                Assert.Equal(DragDropEffects.Move, list.Drop(list, 4));

                Assert.Equal(new[] { "a", "d", "b", "c" }, list.Contents);
                Assert.Equal(new[] { 2, 3 }, list.SelectedIndices.Cast<int>());
                Assert.Equal(DropOperation.Reorder, list.Drops.Single());
            }
        }

        [Fact]
        public void MoveToAnotherListOfTheGroup()
        {
            using (Form form = NewForm())
            {
                DragListBox source = new DragListBox(form, "a", "b", "c") { DragDropGroup = "g" };
                DragListBox target = new DragListBox(form, "x", "y") { DragDropGroup = "g", Left = 200 };
                source.SetSelected(1, true);

                Assert.Equal(DragDropEffects.Move, target.Drop(source, 1));

                Assert.Equal(new[] { "a", "c" }, source.Contents);
                Assert.Equal(new[] { "x", "b", "y" }, target.Contents);
                Assert.Equal(DropOperation.MoveToHere, target.Drops.Single());
                Assert.Equal(DropOperation.MoveFromHere, source.Drops.Single());
            }
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 8 + 1)]
        public void CopyLeavesTheSourceItsItems(bool sourceAllowsMove, int keyState)
        {
            using (Form form = NewForm())
            {
                DragListBox source = new DragListBox(form, "a", "b") { IsDragDropMoveSource = sourceAllowsMove };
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
                DragListBox target = new DragListBox(form, "x") { DragDropGroup = refusal == "other group" ? "h" : "g", IsDragDropTarget = refusal != "not a target", Left = 200 };
                source.Sorted = refusal == "sorted";
                source.SetSelected(0, true);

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
                list.Dropped += delegate { throw new InvalidOperationException("handler failed"); };
                list.SetSelected(0, true);

                Assert.Throws<InvalidOperationException>(() => list.Drop(list, 2));

                List<Exception> reported = new List<Exception>();
                list.UnhandledException += (sender, e) => reported.Add(e.Exception);
                list.Drop(list, 0);
                Assert.Equal("handler failed", reported.Single().Message);
            }
        }
    }
}
