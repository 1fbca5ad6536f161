/*
 * Empty message published when a position frame's reference flag is edited.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyExtender
{
	public class IsReferencePropertyChangedMessage { } 
}
