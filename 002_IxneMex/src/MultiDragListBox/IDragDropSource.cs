using System;

namespace IxneMex.MultiDragListBox
{
    /// <summary>
    /// Reorder stays within the originating control; the other values move or copy the selection to
    /// or from it.
    /// </summary>
    public enum DropOperation
    {
        /// <summary>
        /// Enum value to specify that the operation is to reorder rows in the row that started the drag
        /// </summary>
        Reorder,

        /// <summary>
        /// Enum value to specify that the operation is to move the currently selected item(s) to the row that started the drag
        /// </summary>
        MoveToHere,

        /// <summary>
        /// Enum value to specify that the operation is to copy the currently selected item(s) to the row that started the drag
        /// </summary>
        CopyToHere,

        /// <summary>
        /// Enum value to specify that the operation is to move the currently selected item(s) away from the control that started the drag
        /// </summary>
        MoveFromHere,

        /// <summary>
        /// Enum value to specify that the operation is to copy the currently selected item(s) away from to the control that started the drag
        /// </summary>
        CopyFromHere
    }

    /// <summary>Implement this interface on the control from which drags originate</summary>
    public interface IDragDropSource
    {
        /// <summary>
        /// Gets the drag/drop group that allows drag/drop
        /// </summary>
        String DragDropGroup
        {
            get;
        }

        /// <summary>
        /// Gets whether this source allows copy drag operations
        /// </summary>
        bool IsDragDropCopySource
        {
            // The copy and move flags are independent, so a source may allow both, one or neither.
            get;
        }

        /// <summary>
        /// Gets whether this source allows move drag operations
        /// </summary>
        bool IsDragDropMoveSource
        {
            get;
        }

        /// <summary>
        /// Returns an array of the selected Tags.
        /// </summary>
        object[] GetSelectedItems();

        /// <summary>
        /// Passed by ref so the implementation can update the caller's row index after removing
        /// rows.
        /// </summary>
        void RemoveSelectedItems(ref int itemIndexToAdjust);
        void OnDropped(DroppedEventArgs e);
    }
}
