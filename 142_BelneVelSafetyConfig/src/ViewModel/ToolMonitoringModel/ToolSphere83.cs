using System;

using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.ViewModel.ToolMonitoringModel
{
    /// <summary>
    /// Class for safe tool spheres.
    /// </summary>
    internal class ToolSphere83 : ParameterDataObject, INamedObject, ISafetyToolSphere
    {
        /// <summary>
        /// Initializes a new instance of class ToolSphere83.
        /// </summary>
        /// <param name="viewModel">Meant to be the SafetyConfig ViewModel base class itself.</param>
        /// <param name="parentTool">The parent space object of this instance.</param>
        /// <param name="sphereNumber">This sphere number.</param>
        internal ToolSphere83(ISafetyConfigBaseVM viewModel, ISafetyTool parentTool, uint sphereNumber)
            : base(viewModel)
        {
            // verify access protocols
            if (parentTool == null)
            {
                throw new ArgumentNullException("parentTool");
            }

            this.ParentTool = parentTool;

            // create parameter objects according to class SafeSphereParameter
            this.MonitoringEnabled = new EnumValueData(this, toolSphereParam.GetEnabledId(parentTool.ToolNumber, sphereNumber), false, this.OnSphereParameterChanged);
            // Like MonitoringEnabled, the centre coordinates and the radius all report through
            // OnSphereParameterChanged, so a change to any of the five raises SphereChanged. Each
            // ID is derived from the parent tool number and this sphere number.
            this.CenterX = new DoubleValueData(this, toolSphereParam.GetCenterXId(parentTool.ToolNumber, sphereNumber), false, this.OnSphereParameterChanged);
            this.CenterY = new DoubleValueData(this, toolSphereParam.GetCenterYId(parentTool.ToolNumber, sphereNumber), false, this.OnSphereParameterChanged);
            this.CenterZ = new DoubleValueData(this, toolSphereParam.GetCenterZId(parentTool.ToolNumber, sphereNumber), false, this.OnSphereParameterChanged);

            this.Radius = new DoubleValueData(this, toolSphereParam.GetRadiusId(parentTool.ToolNumber, sphereNumber), false, this.OnSphereParameterChanged);
            // The uint sphere number is cast to int. Values above Int32.MaxValue would become
            // negative.
            this.Number = (int)sphereNumber;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this object is ready when the
        /// constructor builds the parameter IDs.
        /// </summary>
        private readonly IToolSphereParameter toolSphereParam = new ToolSphereParameter83(null);

        /// <summary>
        /// Occurs when a Sphere setting has changed.
        /// </summary>
        public event EventHandler SphereChanged;

        /// <summary>
        /// Gets the name of this object.
        /// </summary>
        /// <value>The name corresponds to the name of parent space object.</value>
        public string Name
        {
            get
            {
                // Every sphere of a tool returns the same Name. SphereName is what tells the
                // spheres apart.
                return this.ParentTool.Name;
            }
        }

        /// <summary>
        /// Gets the value data according to CenterX safety parameter ID.
        /// </summary>
        public IDoubleValueData CenterX { get; internal set; }

        /// <summary>
        /// Gets the value data according to CenterY safety parameter ID.
        /// </summary>
        public IDoubleValueData CenterY { get; internal set; }

        /// <summary>
        /// Gets the value data according to CenterZ safety parameter ID.
        /// </summary>
        public IDoubleValueData CenterZ { get; internal set; }

        /// <summary>
        /// Gets the value data according to MonitoringEnabled safety parameter ID.
        /// </summary>
        public IEnumValueData MonitoringEnabled { get; internal set; }

        /// <summary>
        /// Gets the parent tool of this sphere.
        /// </summary>
        public ISafetyTool ParentTool { get; }

        /// <summary>
        /// Gets the value data according to Radius safety parameter ID.
        /// </summary>
        public IDoubleValueData Radius { get; internal set; }

        /// <summary>
        /// Gets the sphere name.
        /// </summary>
        public string SphereName
        {
            get
            {
                // The resource string is looked up on every get, with Number as its only argument.
                // For example, Number 2 fills the first placeholder with "2".
                return this.ViewModel.Resources.GetString(this, "ToolSphereDefaultName", new object[1] { this.Number });
            }
        }

        public int Number { get; internal set; }


        /// <summary>
        /// Raises the sphere changed event.
        /// </summary>
        /// <param name="senderObject">The sender object.</param>
        /// <param name="args">The event-arguments.</param>
        private void OnSphereParameterChanged(object senderObject, EventArgs args)
        {
            // The sphere itself is passed as the sender, not the value data that changed. The
            // original event arguments are passed on unchanged.
            this.SphereChanged?.Invoke(this, args);
        }
    }
}
