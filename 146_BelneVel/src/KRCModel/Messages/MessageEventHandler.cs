/*
 * Declares the handler signature through which message subscribers receive MessageEventArgs.
 */
namespace BelneVel.KRCModel.Messages
{
    public delegate void MessageEventHandler( object sender, MessageEventArgs args );
}
