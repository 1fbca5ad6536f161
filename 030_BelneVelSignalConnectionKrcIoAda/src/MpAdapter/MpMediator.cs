using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
	/// <summary>
	/// Access of the PLC adapter's classes to the mediator's log: the signal connection output window.
	/// </summary>
	public static class MpMediator
	{
		/// <summary>
		/// The logger of the PLC adapter (the output window of the signal connection).
		/// </summary>
		public static IOutputWindow GetLogger()
		{
			return ApplicationHelper.GetLogger();
		}
	}
}
