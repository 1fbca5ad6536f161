/*
 * Keeps the view's copy of one cartesian monitoring space in step with the app service for one
 * controller id and space number. That copy covers origin position, origin orientation, reference
 * system and the minimum and maximum limits, each with a unit. The constructor reads the current
 * values through the service's getters and then subscribes to five service events. User edits
 * leave through the property setters, each of which sends its whole coupled triple or point.
 * Incoming events write through the same setters with a shared flag raised, so nothing is echoed
 * back. When the controller's option stops evaluating true, the object disposes itself: it
 * unsubscribes first and then calls RestoreValidValues.
 */
using System;
using System.Linq.Expressions;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceConfiguration
{
    /// <summary>
    /// Disposable because the service holds this object through five event subscriptions until
    /// Dispose removes them.
    /// </summary>
    public sealed class CartesianSpaceDataViewModel : InputErrorAware, IDisposable
    {
        /// <summary>
        /// Every outgoing write is also gated by EvaluateOption(controllerId), so no setter sends
        /// while that returns false.
        /// </summary>
        private readonly ISpaceMonitoringCartesianAppServiceOptionProxy appService;

        /// <summary>
        /// Together with spaceNumber this decides which service events belong to this instance; the
        /// handlers drop events where either differs.
        /// </summary>
        private readonly string controllerId;
        private readonly uint spaceNumber;

        /// <summary>
        /// True while LoadSelectedSpaceData or a service event handler copies the stored values in.
        /// It stops the position, orientation, reference and size setters from writing those same
        /// values straight back to the service.
        /// </summary>
        private bool initializingCoupledProperties;
        /// <summary>
        /// Each setter compares against its backing field before sending, so assigning an unchanged
        /// value neither calls the service nor raises a notification.
        /// </summary>
        private double originA;
        /// <summary>
        /// Each unit is a display-only string taken from the same DTO or validation result as its
        /// value, and no shown code ever sends a unit to the service.
        /// </summary>
        private string originAUnit;
        private double originB;
        private string originBUnit;
        private double originC;
        private string originCUnit;
        private double originX;
        private string originXUnit;
        private double originY;
        private string originYUnit;
        private double originZ;
        private string originZUnit;

        /// <summary>
        /// Holds the enum's default value until LoadSelectedSpaceData or a reference event assigns
        /// it.
        /// </summary>
        private SpaceReferenceSystem referenceSystem;
        private double xMax;
        private string xMaxUnit;
        private double xMin;
        private string xMinUnit;
        private double yMax;
        private string yMaxUnit;
        private double yMin;
        private string yMinUnit;
        private double zMax;
        private string zMaxUnit;
        private double zMin;
        private string zMinUnit;

        /// <summary>
        /// Values are loaded before the listeners are added, so the first values come only from the
        /// getters. If the option evaluates false, every field keeps its default, but the listeners
        /// are still attached.
        /// </summary>
        public CartesianSpaceDataViewModel(uint spaceNumber, string controllerId, ISpaceMonitoringCartesianAppServiceOptionProxy appService)
        {
            this.spaceNumber = spaceNumber;
            this.controllerId = controllerId;
            this.appService = appService;

            LoadSelectedSpaceData();
            AddListeners();
        }

        /// <summary>
        /// RemoveListeners runs before RestoreValidValues, so none of this object's handlers can
        /// change values during or after the restore. This method is also reached from
        /// AppService_SafetyOptionsChanged.
        /// </summary>
        public void Dispose()
        {
            RemoveListeners();
            RestoreValidValues();
        }

        /// <summary>
        /// Each orientation setter sends all three angles together. The service always receives a
        /// full A/B/C triple, even though only one angle changed. The initializing flag is checked
        /// here, so assignments made during loading are not sent.
        /// </summary>
        public double OriginA
        {
            get { return originA; }
            set
            {
                // Equals on the boxed doubles treats NaN as equal to NaN, unlike ==. For example,
                // setting 10.0 while originA is already 10.0 returns here with no send and no
                // notification.
                if (Equals(value, originA))
                    return;

                // The field is stored before the send, so the OriginA getter used in the call
                // already returns the new angle.
                originA = value;

                // EvaluateOption is queried on every user edit. If it returns false, the new value
                // still shows in the view, but the service keeps the old one.
                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetOriginOrientation(OriginA, OriginB, OriginC, spaceNumber, controllerId);

                // The notification is raised even when the send was skipped, so bound views also
                // refresh after loading and after service events.
                NotifyOfPropertyChange(() => OriginA);
            }
        }

        /// <summary>
        /// The setter is private, so only loading and the service handlers set units. String ==
        /// compares content, so an equal string raises no notification.
        /// </summary>
        public string OriginAUnit
        {
            get { return originAUnit; }
            private set
            {
                if (value == originAUnit) return;
                originAUnit = value;
                NotifyOfPropertyChange(() => OriginAUnit);
            }
        }

        public double OriginB
        {
            get { return originB; }
            set
            {
                if (Equals(value, originB))
                    return;

                originB = value;

                // Example: with A=10, B=0 and C=20 stored, setting B to 90 sends (10, 90, 20) to
                // SetOriginOrientation.
                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetOriginOrientation(OriginA, OriginB, OriginC, spaceNumber, controllerId);

                NotifyOfPropertyChange(() => OriginB);
            }
        }

        public string OriginBUnit

        {
            get { return originBUnit; }
            private set
            {
                if (value == originBUnit) return;
                originBUnit = value;
                NotifyOfPropertyChange(() => OriginBUnit);
            }
        }

        public double OriginC
        {
            get { return originC; }
            set
            {
                if (Equals(value, originC))
                    return;

                originC = value;
                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetOriginOrientation(OriginA, OriginB, OriginC, spaceNumber, controllerId);

                NotifyOfPropertyChange(() => OriginC);
            }
        }

        public string OriginCUnit
        {
            get { return originCUnit; }
            private set
            {
                if (value == originCUnit) return;
                originCUnit = value;
                NotifyOfPropertyChange(() => OriginCUnit);
            }
        }

        public double OriginX
        {
            get
            {
                return originX;
            }
            set
            {
                if (Equals(value, originX))
                    return;

                originX = value;
                // Position sends X, Y and Z the same way orientation sends A, B and C. For
                // example, X changing from 0 to 250 with Y=100 and Z=50 sends (250, 100, 50) to
                // SetOriginPosition.
                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetOriginPosition(OriginX, OriginY, OriginZ, spaceNumber, controllerId);

                NotifyOfPropertyChange(() => OriginX);
            }
        }

        public string OriginXUnit

        {
            get { return originXUnit; }
            private set
            {
                if (value == originXUnit) return;
                originXUnit = value;
                NotifyOfPropertyChange(() => OriginXUnit);
            }
        }

        public double OriginY
        {
            get { return originY; }
            set
            {
                if (Equals(value, originY))
                    return;

                originY = value;
                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetOriginPosition(OriginX, OriginY, OriginZ, spaceNumber, controllerId);

                NotifyOfPropertyChange(() => OriginY);
            }
        }

        public string OriginYUnit
        {
            get { return originYUnit; }
            private set
            {
                if (value == originYUnit) return;
                originYUnit = value;
                NotifyOfPropertyChange(() => OriginYUnit);
            }
        }

        public double OriginZ
        {
            get { return originZ; }
            set
            {
                if (Equals(value, originZ))
                    return;

                originZ = value;
                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetOriginPosition(OriginX, OriginY, OriginZ, spaceNumber, controllerId);

                NotifyOfPropertyChange(() => OriginZ);
            }
        }

        public string OriginZUnit

        {
            get { return originZUnit; }
            private set
            {
                if (value == originZUnit) return;
                originZUnit = value;
                NotifyOfPropertyChange(() => OriginZUnit);
            }
        }

        /// <summary>
        /// The reference system is not part of any triple and is sent on its own through
        /// SetWorkspaceReference.
        /// </summary>
        public SpaceReferenceSystem ReferenceSystem
        {
            get { return referenceSystem; }
            set
            {
                // Equals on the boxed enum values compares their underlying values.
                if (Equals(value, referenceSystem))
                    return;

                referenceSystem = value;

                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetWorkspaceReference(ReferenceSystem, spaceNumber, controllerId);

                NotifyOfPropertyChange(() => ReferenceSystem);
            }
        }

        /// <summary>
        /// Each maximum setter sends the whole maximum point. With YMax=200 and ZMax=300, setting
        /// XMax to 500 sends (500, 200, 300) to SetMaximumPoint.
        /// </summary>
        public double XMax
        {
            get { return xMax; }
            set
            {
                if (Equals(value, xMax))
                    return;

                xMax = value;
                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetMaximumPoint(XMax, YMax, ZMax, spaceNumber, controllerId);

                NotifyOfPropertyChange(() => XMax);
            }
        }

        public string XMaxUnit
        {
            get { return xMaxUnit; }
            private set
            {
                if (value == xMaxUnit) return;
                xMaxUnit = value;
                NotifyOfPropertyChange(() => XMaxUnit);
            }
        }

        /// <summary>
        /// Minima follow the same pattern through SetMinimumPoint. The setter does no range check
        /// against XMax; any validation result arrives later through AppService_SizeChanged.
        /// </summary>
        public double XMin
        {
            get { return xMin; }
            set
            {
                if (Equals(value, xMin))
                    return;

                xMin = value;
                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetMinimumPoint(XMin, YMin, ZMin, spaceNumber, controllerId);

                NotifyOfPropertyChange(() => XMin);
            }
        }

        public string XMinUnit
        {
            get { return xMinUnit; }
            private set
            {
                if (value == xMinUnit) return;
                xMinUnit = value;
                NotifyOfPropertyChange(() => XMinUnit);
            }
        }

        public double YMax
        {
            get { return yMax; }
            set
            {
                if (Equals(value, yMax))
                    return;

                yMax = value;
                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetMaximumPoint(XMax, YMax, ZMax, spaceNumber, controllerId);

                NotifyOfPropertyChange(() => YMax);
            }
        }

        public string YMaxUnit
        {
            get { return yMaxUnit; }
            private set
            {
                if (value == yMaxUnit) return;
                yMaxUnit = value;
                NotifyOfPropertyChange(() => YMaxUnit);
            }
        }

        public double YMin
        {
            get { return yMin; }
            set
            {
                if (Equals(value, yMin))
                    return;

                yMin = value;
                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetMinimumPoint(XMin, YMin, ZMin, spaceNumber, controllerId);

                NotifyOfPropertyChange(() => YMin);
            }
        }

        public string YMinUnit
        {
            get { return yMinUnit; }
            private set
            {
                if (value == yMinUnit) return;
                yMinUnit = value;
                NotifyOfPropertyChange(() => YMinUnit);
            }
        }

        public double ZMax
        {
            get { return zMax; }
            set
            {
                if (Equals(value, zMax))
                    return;

                zMax = value;
                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetMaximumPoint(XMax, YMax, ZMax, spaceNumber, controllerId);

                NotifyOfPropertyChange(() => ZMax);
            }
        }

        public string ZMaxUnit
        {
            get { return zMaxUnit; }
            private set
            {
                if (value == zMaxUnit) return;
                zMaxUnit = value;
                NotifyOfPropertyChange(() => ZMaxUnit);
            }
        }

        public double ZMin
        {
            get { return zMin; }
            set
            {
                if (Equals(value, zMin))
                    return;

                zMin = value;
                if (!initializingCoupledProperties && appService.EvaluateOption(controllerId))
                    appService.SetMinimumPoint(XMin, YMin, ZMin, spaceNumber, controllerId);

                NotifyOfPropertyChange(() => ZMin);
            }
        }

        public string ZMinUnit
        {
            get { return zMinUnit; }
            private set
            {
                if (value == zMinUnit) return;
                zMinUnit = value;
                NotifyOfPropertyChange(() => ZMinUnit);
            }
        }

        /// <summary>
        /// Five subscriptions, each matched by one removal in RemoveListeners. A handler added here
        /// must also be removed there, or the service keeps this object reachable after Dispose.
        /// </summary>
        private void AddListeners()
        {
            appService.WorkspaceReferenceChanged += AppService_WorkspaceReferenceChanged;
            appService.OriginPositionChanged += AppService_OriginPositionChanged;
            appService.OriginOrientationChanged += AppService_OriginOrientationChanged;
            appService.SizeChanged += AppService_SizeChanged;
            appService.SafetyOptionsChanged += AppService_SafetyOptionsChanged;
        }

        /// <summary>
        /// Handles two kinds of event. One is a plain value update, where the sender is the
        /// orientation DTO. The other carries a validation result in e.OriginValidationInfo.
        /// </summary>
        private void AppService_OriginOrientationChanged(object sender, CartesianSpaceEventArgs e)
        {
            // One service instance raises events for every controller and space, so events for any
            // other pair end here with no change.
            if (!(e.ControllerId.Equals(controllerId) && e.SpaceNumber == spaceNumber))
                return;

            if (e.OriginValidationInfo == null)
            {
                // In the plain update the new values come from the sender, not from the event
                // args. A sender of any other type is dropped without change.
                var spaceCartesianOriginOrientation = sender as ISafetySpaceCartesianOriginOrientationDto;
                if (spaceCartesianOriginOrientation is null)
                    return;

                // Example: with 10/20/30 stored and 11/21/31 arriving, setting A without the flag
                // would send (11, 20, 30) before B and C had arrived.
                initializingCoupledProperties = true;
                OriginA = spaceCartesianOriginOrientation.OriginA.Value;
                OriginB = spaceCartesianOriginOrientation.OriginB.Value;
                OriginC = spaceCartesianOriginOrientation.OriginC.Value;
                initializingCoupledProperties = false;
                // Units are assigned after the flag is lowered because their setters never consult
                // it.
                OriginAUnit = spaceCartesianOriginOrientation.OriginA.Unit;
                OriginBUnit = spaceCartesianOriginOrientation.OriginB.Unit;
                OriginCUnit = spaceCartesianOriginOrientation.OriginC.Unit;
                return;
            }

            // Each result goes to CheckValidationResult together with the name of the property it
            // concerns, before the values are replaced.
            CheckValidationResult(nameof(OriginA), e.OriginValidationInfo.OriginAValidation);
            CheckValidationResult(nameof(OriginB), e.OriginValidationInfo.OriginBValidation);
            CheckValidationResult(nameof(OriginC), e.OriginValidationInfo.OriginCValidation);
            // The flag keeps the setters from sending a partial triple back to the service.
            initializingCoupledProperties = true;
            // The properties take the ValidatedValue of each result rather than keeping the value
            // that was sent.
            OriginA = e.OriginValidationInfo.OriginAValidation.ValidatedValue;
            OriginB = e.OriginValidationInfo.OriginBValidation.ValidatedValue;
            OriginC = e.OriginValidationInfo.OriginCValidation.ValidatedValue;
            initializingCoupledProperties = false;
            OriginAUnit = e.OriginValidationInfo.OriginAValidation.Unit;
            OriginBUnit = e.OriginValidationInfo.OriginBValidation.Unit;
            OriginCUnit = e.OriginValidationInfo.OriginCValidation.Unit;
        }

        /// <summary>
        /// Mirrors the orientation handler for the X, Y and Z origin, with the same two branches
        /// and the same filter.
        /// </summary>
        private void AppService_OriginPositionChanged(object sender, CartesianSpaceEventArgs e)
        {
            if (!(e.ControllerId.Equals(controllerId) && e.SpaceNumber == spaceNumber))
                return;

            if (e.OriginValidationInfo == null)
            {
                var cartesianOriginPosition = sender as ISafetySpaceCartesianOriginPositionDto;
                if (cartesianOriginPosition is null)
                    return;
                // As for orientation, the flag turns three separate SetOriginPosition calls with
                // mixed old and new coordinates into none.
                initializingCoupledProperties = true;
                OriginX = cartesianOriginPosition.OriginX.Value;
                OriginY = cartesianOriginPosition.OriginY.Value;
                OriginZ = cartesianOriginPosition.OriginZ.Value;
                initializingCoupledProperties = false;
                OriginXUnit = cartesianOriginPosition.OriginX.Unit;
                OriginYUnit = cartesianOriginPosition.OriginY.Unit;
                OriginZUnit = cartesianOriginPosition.OriginZ.Unit;
                return;
            }

            // The flag keeps the setters from sending a partial triple back to the service.
            CheckValidationResult(nameof(OriginX), e.OriginValidationInfo.OriginXValidation);
            CheckValidationResult(nameof(OriginY), e.OriginValidationInfo.OriginYValidation);
            CheckValidationResult(nameof(OriginZ), e.OriginValidationInfo.OriginZValidation);
            initializingCoupledProperties = true;
            // The validated coordinates replace the shown ones, and units follow once the flag is
            // down.
            OriginX = e.OriginValidationInfo.OriginXValidation.ValidatedValue;
            OriginY = e.OriginValidationInfo.OriginYValidation.ValidatedValue;
            OriginZ = e.OriginValidationInfo.OriginZValidation.ValidatedValue;
            initializingCoupledProperties = false;
            OriginXUnit = e.OriginValidationInfo.OriginXValidation.Unit;
            OriginYUnit = e.OriginValidationInfo.OriginYValidation.Unit;
            OriginZUnit = e.OriginValidationInfo.OriginZValidation.Unit;
        }

        /// <summary>
        /// Filters by controller id only, because the event args here carry no space number.
        /// </summary>
        private void AppService_SafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId))
                return;

            // While the option still evaluates true, the object stays subscribed. Once it
            // evaluates false, the object detaches, and later service events no longer reach it.
            if (appService.EvaluateOption(controllerId))
                return;

            // Dispose runs from inside the service's own event raise, so this handler unsubscribes
            // itself while it is being invoked.
            Dispose();
        }

        /// <summary>
        /// The size event covers all six limits at once. Both branches assign the maxima and minima
        /// one by one, with the flag set so that no assignment resends its whole point.
        /// </summary>
        private void AppService_SizeChanged(object sender, CartesianSpaceEventArgs e)
        {
            // Uses the same controller and space filter as the origin handlers.
            if (!(e.ControllerId.Equals(controllerId) && e.SpaceNumber == spaceNumber))
                return;

            if (e.SizeValidationInfo == null)
            {
                // A plain update carries all six limits in one DTO sender. Any other sender is
                // ignored.
                var cartesianSpaceSize = sender as ISafetySpaceCartesianSizeDto;
                if (cartesianSpaceSize is null)
                    return;
                // With the flag down, the six assignments would make six sends, each mixing old
                // and new values into a maximum or minimum point.
                initializingCoupledProperties = true;
                XMax = cartesianSpaceSize.XMax.Value;
                XMin = cartesianSpaceSize.XMin.Value;
                YMax = cartesianSpaceSize.YMax.Value;
                YMin = cartesianSpaceSize.YMin.Value;
                ZMax = cartesianSpaceSize.ZMax.Value;
                ZMin = cartesianSpaceSize.ZMin.Value;
                initializingCoupledProperties = false;
                // Each unit is taken from the same DTO member as its value.
                XMaxUnit = cartesianSpaceSize.XMax.Unit;
                XMinUnit = cartesianSpaceSize.XMin.Unit;
                YMaxUnit = cartesianSpaceSize.YMax.Unit;
                YMinUnit = cartesianSpaceSize.YMin.Unit;
                ZMaxUnit = cartesianSpaceSize.ZMax.Unit;
                ZMinUnit = cartesianSpaceSize.ZMin.Unit;
                return;
            }

            // All six validations are recorded before any value changes.
            CheckValidationResult(nameof(XMax), e.SizeValidationInfo.XMaxValidation);
            CheckValidationResult(nameof(XMin), e.SizeValidationInfo.XMinValidation);
            CheckValidationResult(nameof(YMax), e.SizeValidationInfo.YMaxValidation);
            CheckValidationResult(nameof(YMin), e.SizeValidationInfo.YMinValidation);
            CheckValidationResult(nameof(ZMax), e.SizeValidationInfo.ZMaxValidation);
            CheckValidationResult(nameof(ZMin), e.SizeValidationInfo.ZMinValidation);
            initializingCoupledProperties = true;
            // Values are assigned in the same order as in the plain update: maximum then minimum,
            // for X, then Y, then Z.
            XMax = e.SizeValidationInfo.XMaxValidation.ValidatedValue;
            XMin = e.SizeValidationInfo.XMinValidation.ValidatedValue;
            YMax = e.SizeValidationInfo.YMaxValidation.ValidatedValue;
            YMin = e.SizeValidationInfo.YMinValidation.ValidatedValue;
            ZMax = e.SizeValidationInfo.ZMaxValidation.ValidatedValue;
            ZMin = e.SizeValidationInfo.ZMinValidation.ValidatedValue;
            initializingCoupledProperties = false;
            XMaxUnit = e.SizeValidationInfo.XMaxValidation.Unit;
            XMinUnit = e.SizeValidationInfo.XMinValidation.Unit;
            YMaxUnit = e.SizeValidationInfo.YMaxValidation.Unit;
            YMinUnit = e.SizeValidationInfo.YMinValidation.Unit;
            ZMaxUnit = e.SizeValidationInfo.ZMaxValidation.Unit;
            ZMinUnit = e.SizeValidationInfo.ZMinValidation.Unit;
        }

        /// <summary>
        /// Reference changes arrive with the origin position DTO as sender, since that DTO carries
        /// ReferenceSystem. This handler has no validation branch.
        /// </summary>
        private void AppService_WorkspaceReferenceChanged(object sender, CartesianSpaceEventArgs e)
        {
            if (!(e.ControllerId.Equals(controllerId) && e.SpaceNumber == spaceNumber))
                return;
            // The pattern match both checks the type and casts. Any other sender type leaves
            // ReferenceSystem unchanged.
            if (sender is ISafetySpaceCartesianOriginPositionDto spaceCartesianOriginPosition)
                ReferenceSystem = spaceCartesianOriginPosition.ReferenceSystem;
        }

        /// <summary>
        /// Returns at once when the option evaluates false, which leaves zeros, null units and the
        /// default reference system.
        /// </summary>
        private void LoadSelectedSpaceData()
        {
            if (!appService.EvaluateOption(controllerId))
                return;

            // All three DTOs are fetched before any property is assigned.
            var spaceCartesianSize = appService.GetCartesianSpaceSizeDto(spaceNumber, controllerId);
            var spaceCartesianOriginPosition = appService.GetCartesianSpaceOriginPositionDto(spaceNumber, controllerId);
            var spaceCartesianOriginOrientation = appService.GetCartesianSpaceOriginOrientationDto(spaceNumber, controllerId);
            // The reference system is read from the position DTO; no separate reference DTO is
            // fetched.
            ReferenceSystem = spaceCartesianOriginPosition.ReferenceSystem;

            // Position, orientation and size setters check this flag and do not send during
            // loading.
            initializingCoupledProperties = true;
            OriginX = spaceCartesianOriginPosition.OriginX.Value;
            OriginY = spaceCartesianOriginPosition.OriginY.Value;
            OriginZ = spaceCartesianOriginPosition.OriginZ.Value;

            OriginA = spaceCartesianOriginOrientation.OriginA.Value;
            OriginB = spaceCartesianOriginOrientation.OriginB.Value;
            OriginC = spaceCartesianOriginOrientation.OriginC.Value;

            XMax = spaceCartesianSize.XMax.Value;
            XMin = spaceCartesianSize.XMin.Value;
            YMax = spaceCartesianSize.YMax.Value;
            YMin = spaceCartesianSize.YMin.Value;
            ZMax = spaceCartesianSize.ZMax.Value;
            ZMin = spaceCartesianSize.ZMin.Value;
            initializingCoupledProperties = false;
            // Units follow once all values are in, in the same order as the values.
            OriginXUnit = spaceCartesianOriginPosition.OriginX.Unit;
            OriginYUnit = spaceCartesianOriginPosition.OriginY.Unit;
            OriginZUnit = spaceCartesianOriginPosition.OriginZ.Unit;
            OriginAUnit = spaceCartesianOriginOrientation.OriginA.Unit;
            OriginBUnit = spaceCartesianOriginOrientation.OriginB.Unit;
            OriginCUnit = spaceCartesianOriginOrientation.OriginC.Unit;
            XMaxUnit = spaceCartesianSize.XMax.Unit;
            XMinUnit = spaceCartesianSize.XMin.Unit;
            YMaxUnit = spaceCartesianSize.YMax.Unit;
            YMinUnit = spaceCartesianSize.YMin.Unit;
            ZMaxUnit = spaceCartesianSize.ZMax.Unit;
            ZMinUnit = spaceCartesianSize.ZMin.Unit;
        }

        /// <summary>
        /// Dispose can run both from AppService_SafetyOptionsChanged and from the owner, so this
        /// method may run more than once.
        /// </summary>
        private void RemoveListeners()
        {
            if (appService == null)
                return;
            appService.WorkspaceReferenceChanged -= AppService_WorkspaceReferenceChanged;
            appService.OriginPositionChanged -= AppService_OriginPositionChanged;
            appService.OriginOrientationChanged -= AppService_OriginOrientationChanged;
            appService.SizeChanged -= AppService_SizeChanged;
            appService.SafetyOptionsChanged -= AppService_SafetyOptionsChanged;
        }
    }
}
