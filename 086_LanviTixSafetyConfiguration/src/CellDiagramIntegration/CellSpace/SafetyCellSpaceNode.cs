/*
 * Cell diagram node for the cell space, which owns a CellSpaceComponentAdapter and shows its 3D
 * visual only while SafeOperation applies. The constructor sets the lock, subscribes to option
 * changes and then builds the initial adapter state from the proxy's current evaluation. Later
 * events for this controller recreate the adapter or drop it. The lock pad and remove icons are
 * hidden. Dispose unsubscribes first and then disposes the adapter.
 */
using Caliburn.Micro;
using LanviTix.SafetyConfiguration._3D.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Properties;
using LanviTix.Utils.LockConditions;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.CellSpace
{
    public sealed class SafetyCellSpaceNode : SafetyNodeBase, ISafetyCellSpaceDesignator
    {
        private const string IconFileName = @"cell";

        private readonly ICellSpaceAppServiceOptionProxy appService;

        private CellSpaceComponentAdapter cellSpaceComponentAdapter;

        public SafetyCellSpaceNode(string controllerId)
        {
            ControllerId = controllerId;

            appService = IoC.Get<ICellSpaceAppServiceOptionProxy>();

            // Evaluated on each query, so the lock reflects the options installed at that moment.
            LockCondition = new LockCondition(lc => !appService.EvaluateOption(ControllerId), Resources.LockSafeOperation);

            appService.SafetyOptionsChanged += AppService_OnSafetyOptionsChanged;

            // The initial state comes from the proxy's option evaluation, and later changes use
            // the event's new option instead.
            HandleOptionSpecificAdapterState(appService.EvaluateOption(ControllerId));
        }

        public string ControllerId { get; }

        public override bool IsLockPadIconVisible => false;

        public override bool IsRemoveIconVisible => false;

        public override ILockCondition LockCondition { get; }

        public override string Name => Resources.CellSpace;

        public override uint Order => SafetyNodeOrder.CellSpace.Value;

        public override string SvgIconName => $"{SvgIconNamespaceDesignation}/{IconFileName}";

        protected override void Dispose(bool disposing)
        {
            appService.SafetyOptionsChanged -= AppService_OnSafetyOptionsChanged;

            // The adapter is null if SafeOperation never applied, so the null-conditional is
            // needed.
            cellSpaceComponentAdapter?.Dispose();

            base.Dispose(disposing);
        }

        private void AppService_OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // Events for other controllers are ignored.
            if (e.ControllerId == ControllerId)
            {
                // True only when the new option is exactly SafeOperation, and any other value
                // takes the dispose branch.
                HandleOptionSpecificAdapterState(e.NewSafetyOption == SafetyOptionType.SafeOperation);
            }
        }

        private void HandleOptionSpecificAdapterState(bool sopInstalled)
        {
            if (sopInstalled)
            {
                // A repeated SafeOperation event disposes the previous adapter before creating
                // a new one.
                cellSpaceComponentAdapter?.Dispose();
                cellSpaceComponentAdapter = new CellSpaceComponentAdapter(ControllerId);
                // The node's VisualObject points at the new adapter's component, so the diagram
                // shows the current adapter's visual.
                VisualObject = cellSpaceComponentAdapter.CellComponent.VisualObject;
            }
            else
            {
                cellSpaceComponentAdapter?.Dispose();
                // It is cleared after disposal so the node no longer exposes the disposed
                // adapter's visual.
                VisualObject = null;
            }
        }
    }
}
