/*
 * Wraps a kinematic machine and its services, and computes three values lazily on first access:
 * the position tracker count, the additional component names, and the properties root. Each value
 * is cached in a field after it is first computed. The component names come from a property that
 * is only accepted when it holds a string array.
 */
namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
    using System;
    using System.Collections.Generic;
    using Atoms;
    using Atoms.KinematicMachine;
    using Helpers;
    using Interfaces;
    using JetBrains.Annotations;

    internal class KinematicMachineInfo
    {
        private IPropertiesNode propertiesRoot;
        private int? positionTrackerCount;
        private string[] additionalComponents;

        public KinematicMachineInfo([NotNull] IKinematicMachine kinematicMachine, [NotNull] IMadaServices madaServices)
        {
            // Both dependencies are required, since every lazy value is derived from them.
            KinematicMachine = kinematicMachine ?? throw new ArgumentNullException(nameof(kinematicMachine));
            MadaServices = madaServices ?? throw new ArgumentNullException(nameof(madaServices));
        }

        public IKinematicMachine KinematicMachine { get; }

        public IMadaServices MadaServices { get; }

        public int PositionTrackerCount
        {
            get
            {
                // The count is cached after the first call, so later changes to the machine are
                // not picked up.
                if (!positionTrackerCount.HasValue)
                {
                    positionTrackerCount = PositionSensorHelper.GetPositionTrackerCount(KinematicMachine, MadaServices);
                }

                return positionTrackerCount.Value;
            }
        }

        public IList<string> AdditionalComponents
        {
            get
            {
                // An empty array is cached as well, so a missing property is looked up only once.
                if (additionalComponents == null)
                {
                    additionalComponents = CalculateAdditionalComponents();
                }

                return additionalComponents;
            }
        }

        private IPropertiesNode PropertiesRoot
        {
            get
            {
                // A null PropertiesRoot is not cached, so it is read again on each access.
                if (propertiesRoot == null)
                {
                    propertiesRoot = KinematicMachine.PropertiesRoot;
                }

                return propertiesRoot;
            }
        }

        /// <summary>
        /// The property value is used only when it is a string[]. A missing property or a value of
        /// any other type yields an empty array.
        /// </summary>
        private string[] CalculateAdditionalComponents()
        {
            if (PropertiesRoot.GetProperty("AdditionalComponents")?.Value is string[] value)
            {
                return value;
            }

            return Array.Empty<string>();
        }
    }
}
