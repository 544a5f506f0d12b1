using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxneMex.MultiDragListBox
{
    /// <summary>
    /// Defines a ListBox which supports multiple-item dragging and comprehensive drag-and-drop operations.
    /// The available operations include reordering, moving between, and copying between list boxes. The operations
    /// are controlled via settings you establish.
    /// </summary>
    public class MultiDragListBox : ListBox, IDragDropSource
    {
        #region Fields

        // multi-drag state
        private Rectangle _dragOriginBox = Rectangle.Empty;
        /// <summary>
        /// These are the indices of the last MultiExtended selection, kept so a plain click on a
        /// selected item can bring the whole group back before a drag.
        /// </summary>
        private int[] _selectionSave = new int[0];
        /// <summary>
        /// This is set while RestoreSelection calls SetSelected, because each call raises
        /// SelectedIndexChanged, and saving then would overwrite _selectionSave halfway through.
        /// </summary>
        private bool _restoringSelection;
        /// <summary>
        /// This is set while DoDragDrop runs: Mono's drag loop still hands this control a mouse
        /// move, after the release and before the drop.
        /// </summary>
        private bool _dragging;

        // drag-drop state
        private VisualCue _visualCue;

        // exception handling delegate
        public class UnhandledExceptionEventArgs: EventArgs
        {
            private Exception _exception;

            public Exception Exception
            {
                get { return _exception; }
            }

            public UnhandledExceptionEventArgs(Exception exception)
            {
                _exception = exception;
            }
        }
        public event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a new instance of a MultiDragListBox
        /// </summary>
        public MultiDragListBox()
        {
            // allow drop
            this.AllowDrop = true;

            // create helper objects
            _visualCue = new VisualCue(this);
        }

        /// <summary>
        /// Defines the drag-and-drop group to which the control belongs. Any existing
        /// drag-and-drop operarations are restricted to take place between controls within
        /// the same group.
        /// </summary>
        [Description("Drag-and-drop group to which the control belongs. Drag-and-drop is restricted to happen between controls having the same DragDropGroup."), Category("Behavior (drag-and-drop)"), DefaultValue("")]
        public string DragDropGroup
        {
            get { return _dragDropGroup; }
            set { _dragDropGroup = value; }
        }
        /// <summary>
        /// The empty string is a group of its own; drags only work between controls whose group
        /// strings are equal.
        /// </summary>
        private string _dragDropGroup = "";

        [Description("Indicates whether the user can copy items from this control by draging them to another control."), Category("Behavior (drag-and-drop)"), DefaultValue(true)]
        public bool IsDragDropCopySource
        {
            get { return _isDragDropCopySource; }
            set { _isDragDropCopySource = value; }
        }
        private bool _isDragDropCopySource = true;

        [Description("Indicates whether the user can remove items from this control by draging them to another control."), Category("Behavior (drag-and-drop)"), DefaultValue(true)]
        public bool IsDragDropMoveSource
        {
            get { return _isDragDropMoveSource; }
            set { _isDragDropMoveSource = value; }
        }
        private bool _isDragDropMoveSource = true;

        /// <summary>
        /// Returns an array of items which are currently selected.
        /// </summary>
        /// <returns></returns>
        public object[] GetSelectedItems()
        {
            // The result is in index order and is an empty array when nothing is selected.
            int count = this.SelectedItems.Count;
            object[] selectedItems = new object[this.SelectedItems.Count];
            if (count > 0)
                this.SelectedItems.CopyTo(selectedItems, 0);
            return selectedItems;
        }

        /// <summary>
        /// Items are removed from the highest index down so the lower indices stay valid.
        /// itemIndexToAdjust drops by one for each removed item before it. Example: with b selected
        /// at 1 in [a,b,c,d] and a drop at 4, removing index 1 leaves [a,c,d] and moves the index
        /// from 4 to 3, still after d.
        /// </summary>
        public void RemoveSelectedItems(ref int itemIndexToAdjust)
        {
            int count = this.SelectedIndices.Count;
            if (count > 0)
            {
                int[] indices = new int[count];
                this.SelectedIndices.CopyTo(indices, 0);
                ObjectCollection items = this.Items;
                for (int i = count - 1; i >= 0; i--)
                {
                    int selectedItemIndex = indices[i];
                    items.RemoveAt(selectedItemIndex);
                    if (selectedItemIndex < itemIndexToAdjust)
                        itemIndexToAdjust--;
                }
            }
        }

        #region IDragDropSource Members

        /// <summary>
        /// Defines a virtual method which can be overridden by derived controls. This method will be called
        /// when the drop operation has completed.
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnDropped(DroppedEventArgs e)
        {
            try
            {
                // An exception from a handler goes to UnhandledException when that has
                // subscribers; otherwise it is rethrown.
                if (Dropped != null)
                    Dropped(this, e);
            }
            catch (Exception ex)
            {
                if (UnhandledException == null)
                    throw;
                UnhandledException(this, new UnhandledExceptionEventArgs(ex));
            }
        }

        /// <summary>
        /// Notifies the subscriber that a free-form dragdrop event has completed.
        /// </summary>
        [Description("Occurs when a extended DragDropListBox drag-and-drop operation is completed."), Category("Drag Drop")]
        public event EventHandler<DroppedEventArgs> Dropped;
        #endregion

        private bool _allowReorder = true;

        [Description("Indicates whether the user can redorder the list by dragging items."), Category("Behavior (drag-and-drop)"), DefaultValue(true)]
        public bool AllowReorder
        {
            get
            {
                return _allowReorder;
            }
            set
            {
                _allowReorder = value;
                // Reordering within the list also needs drops, so AllowDrop stays on while either
                // setting is true.
                this.AllowDrop = _isDragDropTarget || _allowReorder;
            }
        }
        private bool _isDragDropTarget = true;

        [Description("Indicates whether the user can drop items from another control."), Category("Behavior (drag-and-drop)"), DefaultValue(true)]
        public bool IsDragDropTarget
        {
            get { return _isDragDropTarget; }
            set
            {
                _isDragDropTarget = value;
                this.AllowDrop = _isDragDropTarget || _allowReorder;
            }
        }
        #endregion

        #region MultiDragListBox event handlers

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            try
            {
                // raise base event
                base.OnDragDrop(drgevent);

                // clear visual cue prior to copying items
                _visualCue.Clear();

                // get object from drag source and give it the mouse
                IDragDropSource source = drgevent.Data.GetData("IDragDropSource") as IDragDropSource;

                // get the items from the drag source
                object[] dragItems = source.GetSelectedItems();

                // pause sorting as we insert new items
                bool sortPause = this.Sorted;
                // Sorting is turned off so the inserts land at the computed index; setting Sorted
                // back to true later re-sorts the list.
                this.Sorted = false;

                // calculate index of where to drop the new items
                int index = this.DropIndex(drgevent.Y);
                // A reorder takes the originals out before the copies go in, and the drop index
                // moves down by the number of them that were before it. Mono's Items.Insert
                // leaves the selected indices where they were, so a removal after the insert
                // would hit other rows.
                bool reorder = source == this && drgevent.Effect == DragDropEffects.Move;
                if (reorder)
                    this.RemoveSelectedItems(ref index);
                // dropIndex keeps the start of the inserted block, because index moves forward
                // during the insert loop.
                int dropIndex = index;
                if (index >= this.Items.Count)
                {
                    // drop new items after existing items
                    this.Items.AddRange(dragItems);
                }
                else
                {
                    // drop new items before existing items
                    foreach (object dragData in dragItems)
                        this.Items.Insert(index++, dragData);
                }

                // initialize default operation
                DropOperation op;
                if (reorder)
                {
                    op = DropOperation.Reorder;
                }
                else if (drgevent.Effect == DragDropEffects.Move)
                {
                    // remove drag items from old list
                    int indexToAdjust = dropIndex;
                    source.RemoveSelectedItems(ref indexToAdjust);
                    op = DropOperation.MoveToHere;
                }
                else
                {
                    op = DropOperation.CopyToHere;
                }

                this.ClearSelected();

                // select the newly-dragged items
                if (this.SelectionMode == SelectionMode.One)
                {
                    // In One mode only the first dropped item can be selected.
                    this.SelectedIndex = dropIndex;
                }
                else if (this.SelectionMode != SelectionMode.None)
                {
                    // This selects the inserted block dropIndex to dropIndex + n - 1.
                    for (int i = dropIndex; i < (dropIndex + dragItems.Length); i++)
                        this.SetSelected(i, true);
                }

                // resume sorting as things are back to normal
                this.Sorted = sortPause;

                // raise the main event
                DroppedEventArgs e = new DroppedEventArgs();
                e.Operation = op;
                e.Source = source;
                e.Target = this;
                e.DroppedItems = dragItems;
                this.OnDropped(e);

                // raise the paired event in the source
                if (op != DropOperation.Reorder)
                {
                    e = new DroppedEventArgs();
                    // A move to another list reports MoveFromHere to the source and a copy reports
                    // CopyFromHere. A reorder's source is this same control, which already got
                    // Reorder, so it raises no second event.
                    e.Operation = (op == DropOperation.MoveToHere ? DropOperation.MoveFromHere : DropOperation.CopyFromHere);
                    e.Source = source;
                    e.Target = this;
                    e.DroppedItems = dragItems;
                    source.OnDropped(e);
                }

            }
            catch (Exception ex)
            {
                if (UnhandledException == null)
                    throw;
                UnhandledException(this, new UnhandledExceptionEventArgs(ex));
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            try
            {
                // raise the base event then support dragging
                base.OnDragOver(drgevent);
                // The effect is recomputed on every DragOver, so pressing or releasing Ctrl
                // mid-drag switches between copy and move.
                drgevent.Effect = GetDragDropEffect(drgevent);
                if (drgevent.Effect != DragDropEffects.None)
                {
                    // calculate where to drop the items and if it's changed then redraw the visual cue
                    int index = DropIndex(drgevent.Y);
                    // The cue is drawn by inverting pixels, so it is redrawn only when the index
                    // changes; drawing it twice in the same place would erase it.
                    if (index != _visualCue.Index)
                    {
                        _visualCue.Clear();
                        _visualCue.Draw(index);
                    }
                }
            }
            catch (Exception ex)
            {
                if (UnhandledException == null)
                    throw;
                UnhandledException(this, new UnhandledExceptionEventArgs(ex));
            }
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            try
            {
                // raise the base event then support dragging
                base.OnDragEnter(drgevent);
                drgevent.Effect = GetDragDropEffect(drgevent);
            }
            catch (Exception ex)
            {
                if (UnhandledException == null)
                    throw;
                UnhandledException(this, new UnhandledExceptionEventArgs(ex));
            }
        }

        protected override void OnDragLeave(EventArgs e)
        {
            try
            {
                base.OnDragLeave(e);
                _visualCue.Clear();
            }
            catch (Exception ex)
            {
                if (UnhandledException == null)
                    throw;
                UnhandledException(this, new UnhandledExceptionEventArgs(ex));
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                // raise the base event then support multiple-item dragging
                base.OnMouseDown(e);

                // get the item clicked on and if it's valid then save the drag bounds
                int index = IndexFromPoint(e.Location);
                // IndexFromPoint returns -1 over empty space below the items, and only the left
                // button arms a drag.
                if (index >= 0 && Control.MouseButtons == MouseButtons.Left)
                {
                    // only drag-drop if supported
                    if (this._isDragDropCopySource || this._isDragDropMoveSource || this._allowReorder)
                    {
                        // only restore selection if the item was already selected or the shift key was used
                        if (this.GetSelected(index) || Control.ModifierKeys == Keys.Shift)
                        {
                            this.RestoreSelection(index);

                            // determine the bounds of the drag area
                            Size dragSize = SystemInformation.DragSize;
                            // The box is centred on the click. Example: a DragSize of 4x4 and a
                            // click at (50,20) give the rectangle (48,18,4,4); the drag starts
                            // once the pointer leaves it.
                            _dragOriginBox = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (UnhandledException == null)
                    throw;
                UnhandledException(this, new UnhandledExceptionEventArgs(ex));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                // raise the base event then support multiple-item drag
                base.OnMouseUp(e);

                // clear the drag rectangle
                _dragOriginBox = Rectangle.Empty;
            }
            catch (Exception ex)
            {
                if (UnhandledException == null)
                    throw;
                UnhandledException(this, new UnhandledExceptionEventArgs(ex));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                // raise the base event then support multiple-item dragging. Mono's ListBox
                // stretches the selection over each move while its button counts as held, even
                // once a drag is armed or running, so those moves are kept from it.
                if (_dragOriginBox == Rectangle.Empty && !_dragging)
                    base.OnMouseMove(e);

                // if the mouse left is down and the drag area is valid and the mouse has left that area then drag
                if (_dragOriginBox != Rectangle.Empty && !_dragOriginBox.Contains(e.X, e.Y))
                {
                    // drag away!
                    DataObject dragData = new DataObject("IDragDropSource", this);
                    // The box is cleared before the drag starts: a drag loop that sends mouse
                    // moves to this control while DoDragDrop runs (Mono's does) would otherwise
                    // start a second, nested drag.
                    _dragOriginBox = System.Drawing.Rectangle.Empty;
                    _dragging = true;
                    try
                    {
                        DoDragDrop(dragData, DragDropEffects.All);
                    }
                    finally
                    {
                        _dragging = false;
                    }
                }
            }
            catch (Exception ex)
            {
                if (UnhandledException == null)
                    throw;
                UnhandledException(this, new UnhandledExceptionEventArgs(ex));
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            try
            {
                // call through to the base
                base.OnSelectedIndexChanged(e);

                // save the selection so it can be restored
                this.SaveSelection();
            }
            catch (Exception ex)
            {
                if (UnhandledException == null)
                    throw;
                UnhandledException(this, new UnhandledExceptionEventArgs(ex));
            }
        }
        #endregion

        #region MultiDragListBox private methods

        private void RestoreSelection(int clickedItemIndex)
        {
            // A plain click in MultiExtended mode leaves only one item selected, so the saved
            // group is reapplied when the clicked item belonged to it.
            if (this.SelectionMode == SelectionMode.MultiExtended && Control.ModifierKeys == Keys.None)
            {
                // if the item is presently selected then restore the selection
                if (Array.IndexOf(_selectionSave, clickedItemIndex) >= 0)
                {
                    // restore the selection and flag it was restored so it won't get saved
                    _restoringSelection = true;
                    // The count is capped at the current item count.
                    int count = Math.Min(_selectionSave.Length, this.Items.Count);
                    for (int i = 0; i < count; i++)
                        this.SetSelected(_selectionSave[i], true);
                    this.SetSelected(clickedItemIndex, true);
                    _restoringSelection = false;
                }
            }
        }

        private void SaveSelection()
        {
            // save the selection if not restoring the selection already
            if (!_restoringSelection && this.SelectionMode == SelectionMode.MultiExtended)
            {
                SelectedIndexCollection selection = this.SelectedIndices;
                // The array is reallocated only when the selection size changes.
                if (_selectionSave.Length != selection.Count)
                    _selectionSave = new int[selection.Count];
                this.SelectedIndices.CopyTo(_selectionSave, 0);
            }
        }

        /// <summary>
        /// Calculates the index at which the given screen y-coordinate lands between items in the listbox.
        /// </summary>
        /// <param name="yScreen">Point on screen.</param>
        /// <returns>Index into the Items collection.</returns>
        private int DropIndex(int yScreen)
        {
            // convert point from screen to client coordinates
            Point clientPoint = this.PointToClient(new Point(0, yScreen));
            int yClient = clientPoint.Y;

            // gap between items does not have item in IndexFromY
            // so force point yClient to fall within bounds of an item
            if (yClient < 0)
                yClient = 0;
            else if (yClient > this.ClientRectangle.Bottom - 1)
                yClient = this.ClientRectangle.Bottom - 1;

            // calculate the item closest to that point
            int drop = this.IndexFromPoint(0, yClient);

            // if no item then drop after all other items
            if (drop == NoMatches)
                return this.Items.Count;

            // return the item

            Rectangle bounds = this.GetItemRectangle(drop);
            // A point below the item's midpoint drops after it. Example: ItemHeight 13 and item
            // top 26 give a midpoint of 32, so y = 33 gives drop + 1.
            if (yClient > bounds.Top + bounds.Height / 2)
                drop++;

            // The drop is capped at one past the last fully visible row. Example: TopIndex 10,
            // height 130 and ItemHeight 13 give 20.
            int maxDrop = this.TopIndex + (this.ClientRectangle.Height / this.ItemHeight);
            if (drop > maxDrop)
                return maxDrop;

            return drop;
        }

        /// <summary>
        /// Determines the effect the user can perform on a list.
        /// </summary>
        private DragDropEffects GetDragDropEffect(DragEventArgs drgevent)
        {
            DragDropEffects effect = DragDropEffects.None;
            IDragDropSource source = drgevent.Data.GetData("IDragDropSource") as IDragDropSource;
            // A source in a different group, or data that is not an IDragDropSource, gives None.
            if (source != null && _dragDropGroup == source.DragDropGroup)
            {
                if (source == this)
                {
                    // A reorder is refused in a sorted list because sorting would undo it.
                    if (_allowReorder && !Sorted)
                        effect = DragDropEffects.Move;
                }
                else if (_isDragDropTarget)
                {
                    // can't compare DragDropEffects Flag because of how the flag enum values are defined as 0, 1, 2, 4 = 7
                    // which makes things more difficult

                    // Copy
                    if (source.IsDragDropCopySource && (!source.IsDragDropMoveSource || drgevent.KeyState == 8 + 1))
                    {
                        effect = DragDropEffects.Copy;
                    }

                    // Move
                    else if (source.IsDragDropMoveSource)
                    {
                        effect = DragDropEffects.Move;
                    }
                }
            }
            return effect;
        }

        #endregion
    }
}
