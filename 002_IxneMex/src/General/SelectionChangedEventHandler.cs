/*
 * Declares the delegate signature for handlers receiving SelectionChangedEventArgs from a sender.
 */
namespace IxneMex.General
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
