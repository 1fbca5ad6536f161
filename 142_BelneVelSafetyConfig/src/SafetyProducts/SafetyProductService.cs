/*
 * Reports which safety options the connected controller has installed, and at which version, by
 * matching a product's identifier against the controller's option list. It also supplies fixed
 * per-product lists of parameter name entries. Every query goes through GetOption. GetOption first
 * rejects unsupported products, then resolves the product's identifier and searches the device
 * controller's options case-insensitively. A null or empty identifier counts as not installed. The
 * version queries build on this lookup, and the parameterless one tries products in a fixed order.
 * The parameter id class is independent of the service and keeps no state.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.SafetyProducts
{
    /// <summary>
    /// Safety product service
    /// </summary>
    public class SafetyProductService : ISafetyProductService, IDisposable
    {
        /// <summary>
        /// Source of the option list that every lookup searches; it is assigned once in the
        /// constructor, which rejects null.
        /// </summary>
        [NotNull]
        protected readonly IDeviceController DeviceController;

        public SafetyProductService([NotNull] IDeviceController deviceController)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            DeviceController = deviceController;
        }

        /// <summary>
        /// Dispose 
        /// </summary>
        public void Dispose()
        {
            // Runs the overridable cleanup hook with disposing set to true so subclasses can
            // release their resources, then suppresses finalization for this instance.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Tries SafeOperation, SafeRangeMonitoring and SafeSingleBrake in that order and returns
        /// the first non-null version, or null if none of the three yields one. For example, if
        /// only SafeSingleBrake is installed, the first two lookups return null and the third
        /// result is returned.
        /// </summary>
        public Version GetSafetyOptionVersion()
        {
            Version version = this.GetSafetyOptionVersion(SafetyProductEnum.SafeOperation);
            if (version != null)
            {
                return version;
            }

            version = this.GetSafetyOptionVersion(SafetyProductEnum.SafeRangeMonitoring);
            if (version != null)
            {
                return version;
            }

            version = this.GetSafetyOptionVersion(SafetyProductEnum.SafeSingleBrake);
            if (version != null)
            {
                return version;
            }

            return null;
        }

        public Version GetSafetyOptionVersion(SafetyProductEnum safetyProduct)
        {
            var option = this.GetOption(safetyProduct);
            if (option == null)
            {
                return null;
            }
            // Prefers the installed Version and falls back to MinVersion when it is null; for
            // example, Version null and MinVersion 2.1 yields 2.1. If both are null the result is
            // null, the same as for a product that is not installed.
            return option.Version ?? option.MinVersion;
        }

        public bool IsOptionInstalled(SafetyProductEnum safetyProduct)
        {
            // Installed only means a matching option exists, whatever its version; an unsupported
            // product throws instead of returning false.
            return this.GetOption(safetyProduct) != null;
        }

        /// <summary>
        /// Accepts exactly the four listed products; any other enum value, including an undefined
        /// numeric one, throws InvalidOperationException.
        /// </summary>
        protected static void AssertSupportedProduct(SafetyProductEnum safetyProduct)
        {
            if (safetyProduct != SafetyProductEnum.SafeOperation
                && safetyProduct != SafetyProductEnum.SafeRangeMonitoring
                && safetyProduct != SafetyProductEnum.SafeSingleBrake
                && safetyProduct != SafetyProductEnum.SafeVelocityMonitoring)
            {
                throw new InvalidOperationException(string.Format("Safety product '{0}' not supported!", safetyProduct));
            }
        }

        /// <summary>
        /// Dispose function
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        private IOptionDescription GetOption(SafetyProductEnum safetyProduct)
        {
            AssertSupportedProduct(safetyProduct);

            // A null or empty identifier returns null, so the product is reported as not installed
            // and no option search runs.
            var identifier = SafetyProduct.GetIdentifier(safetyProduct);
            if (string.IsNullOrEmpty(identifier))
            {
                return null;
            }

            // Takes the first option whose identifier matches under invariant culture ignoring
            // case, so "abc" matches "ABC"; later options with the same identifier are never seen.
            return DeviceController.Options.FirstOrDefault(option => string.Compare(identifier, option.Identifier, StringComparison.InvariantCultureIgnoreCase) == 0);
        }
    }

    /// <summary>
    /// Each property builds a new list on every get, so callers can change the returned list
    /// without affecting later calls. None and SafeSingleBrake hold the same three SoftwareOptions
    /// entries, and the other two lists include them as well.
    /// </summary>
    [ExcludeFromAutomaticTest]
    public class SafetyProductParameterIds82 : ISafetyProductParameterIds
    {
        public SafetyProductParameterIds82()
        {
        }

        /// <summary>
        /// The longest list: besides the three shared entries it names range monitoring, adjustment
        /// monitoring and reduced velocity parameters.
        /// </summary>
        public System.Collections.Generic.IList<string> SafeRangeMonitoring
        {
            get
            {
                return new System.Collections.Generic.List<string>
                {
                    "SOPGlobal[\\\\]safeOperationEnabled",
                    "SOPGlobal[\\\\]MasteringInput",
                    "SoftwareOptions[\\\\]CustomerInterface",
                    "SoftwareOptions[\\\\]US2ContactorUsage",
                    "SoftwareOptions[\\\\]operatorSafetyAck",
                    "MonitoringSpaceNames",
                    "RangeMonitoring[0-9]*[\\\\]Axis[0-9]*_enabled",
                    "RangeMonitoring[0-9]*[\\\\]Name",
                    "RangeMonitoring[0-9]*[\\\\]IsProtectedSpace",
                    "RangeMonitoring[0-9]*[\\\\]Activation",
                    "RangeMonitoring[0-9]*[\\\\]RobotStops",
                    "RangeMonitoring[0-9]*[\\\\]MonitoringStop",
                    "RangeMonitoring[0-9]*[\\\\]Axis[0-9]*_LowerBound",
                    "RangeMonitoring[0-9]*[\\\\]Axis[0-9]*_UpperBound",
                    "RangeMonitoring[0-9]*[\\\\]Axis[0-9]*_LowerBound_rot",
                    "RangeMonitoring[0-9]*[\\\\]Axis[0-9]*_UpperBound_rot",
                    "RangeMonitoring[0-9]*[\\\\]Axis[0-9]*_LowerBound_lin",
                    "RangeMonitoring[0-9]*[\\\\]Axis[0-9]*_UpperBound_lin",
                    "AdjustmentMonitoring[\\\\]Axis[0-9]*_ReferenceAdjustmentPosition_lin",
                    "AdjustmentMonitoring[\\\\]Axis[0-9]*_ReferenceAdjustmentPosition_rot",
                    "AdjustmentMonitoring[\\\\]ReferenceCartesianPositionX",
                    "AdjustmentMonitoring[\\\\]ReferenceCartesianPositionY",
                    "AdjustmentMonitoring[\\\\]ReferenceCartesianPositionZ",
                    "ReducedVelocity[\\\\]globalAxisVel_rot",
                    "ReducedVelocity[\\\\]globalAxisVel_lin"
                };
            }
        }

        public System.Collections.Generic.IList<string> None
        {
            get
            {
                return new System.Collections.Generic.List<string>
                {
                    "SoftwareOptions[\\\\]CustomerInterface",
                    "SoftwareOptions[\\\\]US2ContactorUsage",
                    "SoftwareOptions[\\\\]operatorSafetyAck"
                };
            }
        }

        public System.Collections.Generic.IList<string> SafeSingleBrake
        {
            get
            {
                return new System.Collections.Generic.List<string>
                {
                    "SoftwareOptions[\\\\]CustomerInterface",
                    "SoftwareOptions[\\\\]US2ContactorUsage",
                    "SoftwareOptions[\\\\]operatorSafetyAck"
                };
            }
        }

        /// <summary>
        /// Unlike the other lists, SOPGlobal and ReducedVelocity appear here as bare group names
        /// with no subentry part.
        /// </summary>
        public System.Collections.Generic.IList<string> SafeVelocityMonitoring
        {
            get
            {
                return new System.Collections.Generic.List<string>
                {
                    "SOPGlobal",
                    "ReducedVelocity",
                    "SoftwareOptions[\\\\]CustomerInterface",
                    "SoftwareOptions[\\\\]US2ContactorUsage",
                    "SoftwareOptions[\\\\]operatorSafetyAck"
                };
            }
        }
    }
}
