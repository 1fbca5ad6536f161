using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using System;
using System.Globalization;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;

namespace BelneVel.MadaConfiguration.Parameters
{
    /// <summary>
    /// One workspace range entry, read relative to its list child node with an empty root, giving
    /// paths like "/Positive".
    /// </summary>
    public class AxisWorkspaceRange : NodeParameters, IAxisWorkspaceRange
    {
        private IProperty<double> positive;

        private IProperty<double> negative;

        private IProperty<int> workspaceNumber;


        /// <summary>
        /// Initializes a new instance of the <see cref="AxisWorkspaceRange"/> class.
        /// </summary>
        /// <param name="propertiesAccessor">The properties accessor.</param>
        /// <param name="accessRightsManager">Access rights manager</param>
        /// <param name="context">The environment context.</param>
        public AxisWorkspaceRange(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
            : base(propertiesAccessor, accessRightsManager, context)
        {
        }

        /// <summary>
        /// Gets the positive.
        /// </summary>
        public IProperty<double> Positive
        {
            get 
            {
                return this.positive
                    ?? (this.positive = this.GetPropertyDescription<Double>(string.Empty, "Positive"));
            }
        }

        /// <summary>
        /// Gets the negative.
        /// </summary>
        public IProperty<double> Negative
        {
            get 
            {
                return this.negative
                    ?? (this.negative = this.GetPropertyDescription<Double>(string.Empty, "Negative"));
            }
        }

        /// <summary>
        /// Gets the workspace number.
        /// </summary>
        /// <value>The workspace number property.</value>
        public  IProperty<int> WorkspaceNumber
        {
            get
            {
                return this.workspaceNumber
                    ?? (this.workspaceNumber = this.GetPropertyDescription<int>(string.Empty, "WorkspaceNumber"));
            }
        }

        /// <summary>
        /// Represents this instance as <see cref="string"/>.
        /// </summary>
        /// <returns>A <see cref="string"/>.</returns>
        public override string ToString()
        {
            // Absent values print "[NotExists]" instead of reading Value. Numbers use the
            // invariant culture, so 1.5 always prints as "1.5" whatever the current culture.
            return string.Format("Positive: {0}, Negative: {1}, WorkspaceNumber: {2}"
                , this.Positive.Exists ? this.Positive.Value.ToString(CultureInfo.InvariantCulture) : "[NotExists]"
                , this.Negative.Exists ? this.Negative.Value.ToString(CultureInfo.InvariantCulture) : "[NotExists]"
                , this.WorkspaceNumber.Exists ? this.WorkspaceNumber.Value.ToString(CultureInfo.InvariantCulture) : "[NotExists]");
        }

    }
}
