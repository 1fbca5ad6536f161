/*
 * Registers a selection handler for IManagedProgram items; everything it does is inherited from
 * SelectionHandlerBase, which receives the imported services.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.Create3D;

namespace LanviTix.Programming.Selection
{
    [Export(typeof(ISelectionHandler))]
    internal class ManagedProgramSelectionHandler : SelectionHandlerBase<IManagedProgram>
    {
        /// <summary>
        /// Both imports go straight to the base constructor.
        /// </summary>
        [ImportingConstructor]
        public ManagedProgramSelectionHandler(
            [Import] IEventAggregator eventAggregator,
            [Import] ITranslationRotationService translationRotationService)
            : base(eventAggregator, translationRotationService)
        {
        }
    }
}
