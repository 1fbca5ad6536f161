/*
 * Declares an inline form that is also a property box and a named item, carrying a settable
 * ISelectionInfo.
 */
using Landalia.TechnologyCore;
using LanviTix.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Interactive
{
	internal interface IInteractiveInlineForm : IPropertyBox, INamed
	{
		ISelectionInfo SelectionInfo { get; set; }
	}
}
