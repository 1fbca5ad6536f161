/*
 * Exposes all messages and the selected ones, with a Changed event carrying ChangedEventArgs.
 */
using BelneVel.KRCModel.Messages;

namespace BelneVel.PlugIn.MessageSink
{
	public delegate void ChangedEventHandler( object sender, ChangedEventArgs e );

	public interface IMessageSink
	{
		event ChangedEventHandler Changed;

		MessageData[] Messages { get; }
		MessageData[] SelectedMessages { get; }
	}
}
