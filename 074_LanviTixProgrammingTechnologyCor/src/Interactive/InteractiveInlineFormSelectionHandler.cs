/*
 * Registers, through MEF, a selection handler for interactive inline forms that uses the shared
 * selection behaviour of SelectionHandlerBase unchanged.
 */
using System.ComponentModel.Composition;

using Caliburn.Micro;

using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Interactive
{
    [Export(typeof(ISelectionHandler))]
    internal class InteractiveInlineFormSelectionHandler : SelectionHandlerBase<IInteractiveInlineForm>
    {
        [ImportingConstructor]
        public InteractiveInlineFormSelectionHandler(
        [Import] IEventAggregator eventAggregator,
        [Import] ITranslationRotationService translationRotationService) : base(eventAggregator, translationRotationService)
        {
        }
    }
}
