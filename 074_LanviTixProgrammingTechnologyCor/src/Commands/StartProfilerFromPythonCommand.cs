/*
 * Exposes a shared MEF action item named StartProfiler. Running it starts data collection in the
 * JetBrains measure profiler and ignores the passed arguments.
 */
using System.ComponentModel.Composition;
using TelveVo.UX.Shared;
using TelveVo.Create3D;
using JetBrains.Profiler.Api;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	[Export(typeof(IActionItem))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class StartProfilerFromPythonCommand : ActionItem
	{
		[ImportingConstructor]
		public StartProfilerFromPythonCommand()
			: base("StartProfiler")
		{
		}

		public override void Execute(PropertyCollection args)
		{
			MeasureProfiler.StartCollectingData();
		}
	}
}
