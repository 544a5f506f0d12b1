using System;

namespace IxneMex.General
{
    /// <summary>
    /// Details of a selection event, passed to SelectionChangedEventHandler.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
    }
}
