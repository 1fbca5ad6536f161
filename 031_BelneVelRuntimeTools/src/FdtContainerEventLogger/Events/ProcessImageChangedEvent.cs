/*
 * Log entry for a process-image change; it keeps the sender tag and parameter enumerator privately
 * and has no sender object.
 */
using System.Collections;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger.Events
{
	public class ProcessImageChangedEvent : AEvent
	{
		private string senderSystemTag;
		private IEnumerator parameterId;
		public ProcessImageChangedEvent(string senderSystemTag, IEnumerator parameterId)
			: base("ProcessImageChangedEvent")
		{
			this.senderSystemTag = senderSystemTag;
			this.parameterId = parameterId;
		}
	}
}
