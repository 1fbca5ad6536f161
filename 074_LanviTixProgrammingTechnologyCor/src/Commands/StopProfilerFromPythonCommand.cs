/*
 * Exposes a shared MEF action item named StopProfiler. Running it makes the JetBrains measure
 * profiler save the collected data and ignores the arguments.
 */
using System.ComponentModel.Composition;
using TelveVo.UX.Shared;
using TelveVo.Create3D;
using JetBrains.Profiler.Api;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	[Export(typeof(IActionItem))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class StopProfilerFromPythonCommand : ActionItem
	{
		[ImportingConstructor]
		public StopProfilerFromPythonCommand()
			: base("StopProfiler")
		{
		}

		public override void Execute(PropertyCollection args)
		{
			MeasureProfiler.SaveData();
		}
	}
}
