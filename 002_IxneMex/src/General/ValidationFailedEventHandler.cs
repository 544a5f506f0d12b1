/*
 * Declares the delegate signature for handlers receiving ValidationFailedEventArgs notifications.
 */
namespace IxneMex.General
{
    public delegate void ValidationFailedEventHandler(object sender, ValidationFailedEventArgs e);
}
