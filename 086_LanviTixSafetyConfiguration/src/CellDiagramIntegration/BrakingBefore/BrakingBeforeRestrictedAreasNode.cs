/*
 * Cell diagram node for braking before restricted areas that locks itself while its controller has
 * no qualifying option package. The lock predicate asks the option proxy, resolved through IoC,
 * each time it is evaluated. Option-change events only prompt a requery, so the lock follows
 * packages as they are installed and removed. Dispose unsubscribes from the proxy.
 */
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.BrakingBefore;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Properties;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.BrakingBefore
{
    public sealed class BrakingBeforeRestrictedAreasNode : SafetyNodeBase, IBrakingBeforeRestrictedAreasDesignator
    {
        private const string IconFileName = @"bbra";

        private readonly IBrakingBeforeRestrictedAreasAppServiceOptionProxy appService;

        public BrakingBeforeRestrictedAreasNode(string controllerId)
        {
            ControllerId = controllerId;

            appService = IoC.Get<IBrakingBeforeRestrictedAreasAppServiceOptionProxy>();

            // The predicate returns true, meaning locked, when EvaluateOption reports no
            // qualifying package for this controller.
            LockCondition = new LockCondition(lc => !appService.EvaluateOption(ControllerId), Resources.LockSafeOperationOrSafeRangeMonitoring);
            appService.SafetyOptionsChanged += OnSafetyOptionsChanged;
        }

        public string ControllerId { get; }

        public override ILockCondition LockCondition { get; }

        public override string Name => Resources.Bbra;

        public override uint Order => SafetyNodeOrder.BrakingBefore.Value;

        public override string SvgIconName => $"{SvgIconNamespaceDesignation}/{IconFileName}";

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing keeps the shared proxy from holding a reference to this disposed node
            // and calling it.
            appService.SafetyOptionsChanged -= OnSafetyOptionsChanged;

            base.Dispose(disposing);
        }

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // There is no controller filter, so an option change on any controller triggers a
            // requery of this node's lock.
            LockCondition?.RaiseRequerySuggested();
        }
    }
}
