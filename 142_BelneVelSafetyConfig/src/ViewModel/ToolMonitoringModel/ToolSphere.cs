/*
 * Holds one tool monitoring sphere: its centre coordinates, radius and monitoring switch as
 * value-data objects, plus its pool number, local sphere number and tool number. The sphere is
 * exposed through the dynamic interface with sphere-specific value types and through
 * ISafetyToolSphere with the base value types. Changing the pool number pushes the new number into
 * all five value-data objects and raises a property change. The display name joins the owning
 * tool's name with a resource-based sphere name.
 */
using System;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.ToolMonitoringModel
{
    internal class ToolSphere : ParameterDataObject, INamedObject, IDynamicSafetyToolSphere, ISafetyToolSphere
    {
        private uint localSphereNumber;
        private uint poolNumber;

        /// <summary>
        /// A pool number of 0 is rejected here and in the PoolNumber setter, so a sphere never
        /// holds 0.
        /// </summary>
        internal ToolSphere(ISafetyConfigBaseVM viewModel, uint poolNumber)
            : base(viewModel)
        {
            if (poolNumber == 0)
            {
                throw new ArgumentException("The parameter poolNumber must not be 0");
            }

            this.poolNumber = poolNumber;
        }

        public ISphereDoubleValueData CenterX { get; internal set; }

        public ISphereDoubleValueData CenterY { get; internal set; }

        public ISphereDoubleValueData CenterZ { get; internal set; }

        public ISphereEnumValueData MonitoringEnabled { get; internal set; }

        [Obsolete("Dynamic assignment since using the spherepool")]
        public ISafetyTool ParentTool => null;

        public ISphereDoubleValueData Radius { get; internal set; }

        public uint PoolNumber
        {
            get
            {
                return poolNumber;
            }

            // Unlike LocalSphereNumber, this setter does not skip equal values: it refreshes the
            // value objects and notifies on every assignment. All five value-data properties must
            // be assigned first, since RefreshPoolNumbers calls each one.
            set
            {
                if (value == 0)
                {
                    throw new ArgumentException("The value for PoolNumber must not be 0");
                }

                poolNumber = value;
                RefreshPoolNumbers(poolNumber);
                FirePropertyChanged();
            }
        }

        public uint LocalSphereNumber
        {
            get
            {
                return localSphereNumber;
            }

            // A property change is raised only when the number actually changes.
            set
            {
                if (localSphereNumber == value)
                {
                    return;
                }

                localSphereNumber = value;
                FirePropertyChanged();
            }
        }

        public uint ToolNumber { get; set; }

        /// <summary>
        /// The explicit ISafetyToolSphere members return the same objects as the public properties,
        /// typed as the base value-data interfaces.
        /// </summary>
        IDoubleValueData ISafetyToolSphere.CenterY
        {
            get
            {
                return CenterY;
            }
        }

        IDoubleValueData ISafetyToolSphere.CenterZ
        {
            get
            {
                return CenterZ;
            }
        }

        IDoubleValueData ISafetyToolSphere.CenterX
        {
            get
            {
                return CenterX;
            }
        }

        IEnumValueData ISafetyToolSphere.MonitoringEnabled
        {
            get
            {
                return MonitoringEnabled;
            }
        }

        IDoubleValueData ISafetyToolSphere.Radius
        {
            get
            {
                return Radius;
            }
        }

        /// <summary>
        /// LocalSphereNumber is passed as the argument for the ToolSphereDefaultName resource
        /// string.
        /// </summary>
        public string SphereName => ViewModel.Resources.GetString(this, "ToolSphereDefaultName", LocalSphereNumber);

        /// <summary>
        /// ToolNumber is used as a 1-based index: ToolNumber 3 reads Tools[2], giving that tool's
        /// name, a slash, then the sphere name.
        /// </summary>
        public string Name => ViewModel.DynamicToolData.Tools[(int)ToolNumber - 1].Name + "/" + SphereName;

        private void RefreshPoolNumbers(uint newPoolNumber)
        {
            CenterX.RefreshPoolNumber(newPoolNumber);
            CenterY.RefreshPoolNumber(newPoolNumber);
            CenterZ.RefreshPoolNumber(newPoolNumber);
            Radius.RefreshPoolNumber(newPoolNumber);
            MonitoringEnabled.RefreshPoolNumber(newPoolNumber);
        }
    }
}
