/*
 * Finds the sim component that the "Selection vs World" detector measures against the rest of the
 * world. It first resolves a component name from one of three sources in turn, then looks that
 * name up among the world's components. Both failure points post the same warning and return null.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Shared.MenuCommands.CollisionDetection;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator
{
    [Export(typeof(ISelectionVsWorldDetectorService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class SelectionVsWorldDetectorService : ISelectionVsWorldDetectorService
    {
        private readonly IApplication _application;
        private readonly IDetectorManager _detectorManager;
        private readonly IMessageService _messageService;
        private readonly IRobotSelectionService _robotSelectionService;
        private readonly ISelectionManager _selectionManager;

        [ImportingConstructor]
        public SelectionVsWorldDetectorService([Import] ISelectionManager selectionManager,
            [Import] IDetectorManager detectorManager, [Import] IRobotSelectionService robotSelectionService,
            [Import] IApplication application, [Import] IMessageService messageService)
        {
            _selectionManager = selectionManager;
            _detectorManager = detectorManager;
            _robotSelectionService = robotSelectionService;
            _application = application;
            _messageService = messageService;
        }

        /// <summary>
        /// Resolves the component name in priority order: current selection, then the detector's
        /// SelectedSimComponent property, then the active robot controller's node. Returns null
        /// with a warning when all three are absent or no world component carries the name.
        /// </summary>
        public ISimComponent GetSelectedSimComponent()
        {
            var selectedSimComponentName = "";
            if (_selectionManager.GetSelected<ISimComponent>() != null)
                selectedSimComponentName = _selectionManager.GetSelected<ISimComponent>().Name;
            else if (_detectorManager.SelectionDetector.Properties
                         .FirstOrDefault(x => x.Name == "SelectedSimComponent") != null)
                selectedSimComponentName = (string) _detectorManager.SelectionDetector.Properties
                    .First(x => x.Name == "SelectedSimComponent").Value;
            else if (_robotSelectionService.ActiveController != null)
                selectedSimComponentName = Caliburn.Micro.IoC.Get<IRobotSelectionService>().ActiveController.Node.Name;
            else
            {
                _messageService.AppendMessage(
                    "There is no sim component selected for the active \"Selection vs World\" detector.",
                    MessageLevel.Warning);
                return null;
            }

            // No world component may carry the resolved name, for example when the
            // stored property names a removed component.
            var selectedSimComponent = _application.World.Components
                .FirstOrDefault(x => x.Name == selectedSimComponentName);
            if (selectedSimComponent == null)
                _messageService.AppendMessage(
                    "There is no sim component selected for the active \"Selection vs World\" detector.",
                    MessageLevel.Warning);
            // The result may be null; KLibDistanceCalculatorService turns a null result into an
            // empty pair set.
            return selectedSimComponent;
        }
    }
}
