/*
 * Declares what an interactive inline form works on: the inline form, the Krl statements, the
 * programming environment, a text ISegment and the Krl module.
 */
using LanviTix.ProgrammingCore;
using Landalia.TechnologyCore;
using BelneVel.Krl2.Contracts;
using ICSharpCode.AvalonEdit.Document;

namespace LanviTix.Programming.TechnologyCore.Interactive
{
	internal interface IInteractiveInlineFormContext
	{
		IInlineForm InlineForm { get; }

		IKrlStatement[] Statements { get; }

		IProgrammingEnvironment ProgrammingEnvironment { get; }

		ISegment Segment { get; }

		IKrlModule Module { get; }
	}
}
