using System;

namespace IxneMex.MultiDragListBox
{
    /// <summary>
    /// Provides information about the dropped event.
    /// </summary>
    public class DroppedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the drop operation which occurred.
        /// </summary>
        public DropOperation Operation { get; set; }

        /// <summary>
        /// Gets or sets the drag drop source involved in the operation.
        /// </summary>
        public IDragDropSource Source { get; set; }

        /// <summary>
        /// Gets or sets the drag drop target involved in the operation.
        /// </summary>
        public IDragDropSource Target { get; set; }

        /// <summary>
        /// Gets or sets the array of dropped items.
        /// </summary>
        public object[] DroppedItems { get; set; }
    }
}
