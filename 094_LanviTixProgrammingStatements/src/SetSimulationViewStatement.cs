using System;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Transformation;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using Properties = LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// LanviTix.Programming.LanviTixStatement that represents a LANDALIA.SIM instruction of changing 
    /// the simulation view.
    /// </summary>
    [PythonIdentifier("SetSimulationView")]
    public class SetSimulationViewStatement : LanviTixStatement, ISimulationViewStatementConfig, ICustomIcon, IPropertyBoxProvider
    {
        #region Implementation of ICustomIcon

        /// <see cref="ICustomIcon.IconName" />
        public string IconName => IconNames.SetSimulationViewStatementIcon;

        #endregion

        #region Implementation of IPropertyBoxProvider

        public IPropertyBox GetProperties()
        {
            return new SetSimulationViewStatementProperties(this);
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether a predefined view is used or a custom view.
        /// </summary>
        public bool UsePredefinedView
        {
            // The fallback is true, so by default the predefined view named in ViewExpression is
            // used.
            get => this.GetPropertyValue("UsePredefinedView", true);
            set => this.SetPropertyValue("UsePredefinedView", value);
        }

        /// <summary>
        /// Gets or sets the remote point expression containing the view to transit to.
        /// </summary>
        public string ViewExpression
        {
            // The getter falls back to "1.0", but OnCreated stores an empty string. A newly
            // created statement therefore reads as empty, and the fallback only applies when the
            // property is absent.
            get => this.GetPropertyValue("ViewExpression", "1.0");
            set => this.SetPropertyValue("ViewExpression", value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the transition to the new view is animated.
        /// </summary>
        public bool Animate
        {
            get => this.GetPropertyValue("Animate", true);
            set => this.SetPropertyValue("Animate", value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the change of the simulation view is motion-related or interpreter-related.
        /// </summary>
        public bool MotionRelated
        {
            get => this.GetPropertyValue("MotionRelated", true);
            set => this.SetPropertyValue("MotionRelated", value);
        }

        /// <summary>
        /// Gets or sets a value indicating the point data of the camera (X, Y, Z, A, B, C)
        /// </summary>
        public string CameraPosition
        {
            // The camera values are kept as strings and start empty; this file does not parse
            // them.
            get => this.GetPropertyValue("CameraPosition", String.Empty);
            set => this.SetPropertyValue("CameraPosition", value);
        }

        /// <summary>
        /// Gets or sets a value indicating the camera's near plane distance.
        /// </summary>
        public string CameraNearPlane
        {
            get => this.GetPropertyValue("CameraNearPlane", String.Empty);
            set => this.SetPropertyValue("CameraNearPlane", value);
        }

        /// <summary>
        /// Gets or sets a value indicating the camera's far plane distance.
        /// </summary>
        public string CameraFarPlane
        {
            get => this.GetPropertyValue("CameraFarPlane", String.Empty);
            set => this.SetPropertyValue("CameraFarPlane", value);
        }

        /// <summary>
        /// Gets or sets a value indicating the camera's vertical field of view.
        /// </summary>
        public string CameraFieldOfViewY
        {
            get => this.GetPropertyValue("CameraFieldOfViewY", String.Empty);
            set => this.SetPropertyValue("CameraFieldOfViewY", value);
        }

        /// <see cref="Statement.ToString" />
        public override string ToString()
        {
            // Only the predefined-view form shows ViewExpression, inside quotes. A custom view is
            // listed by its name alone, without camera data.
            if (UsePredefinedView)
            {
                return $"{Properties.Resources.SetSimulationViewDisplayName} \"{this.ViewExpression}\"" +
                       $"{(MotionRelated ? $" ({Properties.Resources.MotionRelated})" : "")}";
            }

            return $"{Properties.Resources.SetSimulationViewDisplayName}" +
                    $"{(MotionRelated ? $" ({Properties.Resources.MotionRelated})" : "")}";
        }

        /// <see cref="Statement.OnCreated" />
        protected override void OnCreated()
        {
            // Every property is created here with a value. The getter fallbacks therefore only
            // apply to statements that lack a property, such as ones loaded without it.
            this.CreateProperty("UsePredefinedView", true);
            this.CreateProperty("ViewExpression", string.Empty);
            this.CreateProperty("CameraPosition", string.Empty);
            this.CreateProperty("CameraNearPlane", string.Empty);
            this.CreateProperty("CameraFarPlane", string.Empty);
            this.CreateProperty("CameraFieldOfViewY", string.Empty);
            this.CreateProperty("Animate", true);
            this.CreateProperty("MotionRelated", true);
            Name = Properties.Resources.SetSimulationViewDisplayName;
        }

        /// <see cref="Statement.OnLoaded" />
        protected override void OnLoaded()
        {
            // As in SetSimulationSpeedStatement, the name always comes from the resources on load.
            Name = Properties.Resources.SetSimulationViewDisplayName;
        }
    }
}
