/*
 * Exports through MEF a selection handler typed to IProcessSequenceElementWrapper objects; all of
 * its behavior comes from the generic base.
 */
using System.ComponentModel.Composition;
using LanviTix.Properties.Editors.ProcessSequence.Models.Wrappers;
using LanviTix.Utils.Ui;
using TelveVo.Create3D;

namespace LanviTix.Properties.Editors.ProcessSequence.SelectionHandlers
{
	[Export(typeof(ISelectionHandler))]
	internal class ProcessSequenceSelectionHandler : SelectionHandler<IProcessSequenceElementWrapper>
	{
	}
}
