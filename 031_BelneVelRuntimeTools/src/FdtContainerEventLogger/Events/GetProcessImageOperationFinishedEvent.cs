/*
 * Log entry for a finished process-image read. It keeps the tag, the success flag and the image
 * privately, exposes none of them, and has no sender.
 */
using Syritia.Fdt.Container.XmlWrapper.FdtFa;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger.Events
{
	public class GetProcessImageOperationFinishedEvent : AEvent
	{
		private string senderSystemTag;
		private bool success;
		private IFdtFaProcessImage processImage;
		public GetProcessImageOperationFinishedEvent(string senderSystemTag, bool success, IFdtFaProcessImage processImage)
			: base("GetProcessImageOperationFinished")
		{
			this.senderSystemTag = senderSystemTag;
			this.success = success;
			this.processImage = processImage;
		}
	}
}
