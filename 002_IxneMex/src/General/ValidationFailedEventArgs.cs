using System;

namespace IxneMex.General
{
    /// <summary>
    /// Details of a validation event, passed to ValidationFailedEventHandler.
    /// </summary>
    public class ValidationFailedEventArgs : EventArgs
    {
    }
}
